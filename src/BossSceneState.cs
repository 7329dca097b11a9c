/// <summary>
/// Boss scene phases in declaration order: inited, started, then ended.
/// </summary>
public enum BossSceneState
{
	INITED,
	STARTED,
	ENDED
}
