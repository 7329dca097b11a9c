/// <summary>
/// Named camera positions; indexes FollowCamera.cameraPositions (INITIAL is the menu/park view).
/// </summary>
public enum CameraPosition
{
	INITIAL = 0,
	PLAYING = 1
}
