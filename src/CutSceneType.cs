// Indexes Environment.generalCutScenes and World.cutScenes.
public enum CutSceneType
{
	START,
	FINAL_SCENE,
	BOSS_DEFEATED
}
