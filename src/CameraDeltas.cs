/// <summary>
/// Camera offset presets; indexes FollowCamera.deltas.
/// </summary>
public enum CameraDeltas
{
	GAMEPLAY = 0,
	CUT_SCENE = 1,
	BOSS_DEAD = 2
}
