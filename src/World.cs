/*
 * Represents one game world. It loads its terrain generator prefab from Resources and forwards row
 * generation, checkpoint queries and row skipping to it. It also counts consumed checkpoints and
 * owns the boss scene and the cut scenes indexed by CutSceneType. init must run before the row
 * methods, because it creates the generator when none is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class World : MonoBehaviour 
{
	public string terrainGeneratorName;

	public int worldId;

	public TerrainGenerator terrainGenerator;

	protected int consumedCheckpoints;

	public BossScene bossScene;
	public CutScene[] cutScenes;

	protected CutSceneType currentScene;

	public GameObject explosionPrefab;

	// this is an offset from score perspective
	// world 2 starts from 100 for example ( worldStartScore = 100 world has score from 100 to 200 if checkpoint len is 100)
	public int worldStartScore;

	public float enemySpeedMultiplier = 1f;

	public MusicType levelMusic = MusicType.LEVEL1;


	protected void initTerrainGenerator()
	{
		// The prefab path is Worlds/ plus terrainGeneratorName, and the instance is placed at this
		// world's origin.
		GameObject tmp = Instantiate(Resources.Load("Worlds/" + terrainGeneratorName,typeof(GameObject))) as GameObject;
		tmp.transform.parent = this.transform;
		tmp.transform.localPosition = Vector3.zero;

		terrainGenerator = tmp.GetComponent<TerrainGenerator>();
	}

	public bool hasCutScene(CutSceneType type)
	{
		// Cut scenes are indexed by the enum's integer value; a short array or a null slot means
		// there is no such scene.
		return cutScenes.Length > (int)type && cutScenes[(int)type] != null;
	}

	public CutScene getCutScene(CutSceneType type)
	{
		return cutScenes[(int)type];
	}

	public void showCutScene(CutSceneType cutSceneType,FollowCamera camera,GameEngine gameEngine,OnBoolActionDone ondone)
	{
		// The type is remembered so hideCutScene closes the same scene.
		currentScene = cutSceneType;

		cutScenes[(int)cutSceneType].gameObject.SetActive(true);
		cutScenes[(int)cutSceneType].startScene(camera,gameEngine,ondone);
	}

	public void stopScene()
	{
		if(bossScene != null)
			bossScene.stop();
	}
		
	public Boss initBossScene(Vector3 pos)
	{
		return bossScene.init(pos);
	}

	public void startBossScene(Player pl,Environment env)
	{
		bossScene.start(pl,env);
	}



	/// <summary>
	/// Each enable starts with the boss scene and all cut scenes inactive.
	/// </summary>
	protected void OnEnable()
	{
		if(bossScene != null)
			bossScene.gameObject.SetActive(false);

		for(int i = 0 ; i < cutScenes.Length; i++)
		{
			if(cutScenes[i] != null)
				cutScenes[i].gameObject.SetActive(false);
		}
	}

	public void hideCutScene()
	{
		cutScenes[(int)currentScene].onCutSceneHidden();

		cutScenes[(int)currentScene].gameObject.SetActive(false);
	}

	public void init(int cellsNumber,int checkpoint,out int initialGenerated)
	{
		if(terrainGenerator == null)
		{
			initTerrainGenerator();
		}
		
		this.consumedCheckpoints = checkpoint;

		terrainGenerator.init(cellsNumber,consumedCheckpoints,out initialGenerated,worldId,0);

		// The generator gets the raw checkpoint. Worlds after the first then count one more, and a
		// negative count is raised to 0, so checkpoint 2 in world 1 becomes 3.
		if(worldId > 0)
		{
			consumedCheckpoints ++;
		}

		if(consumedCheckpoints < 0)
		{
			consumedCheckpoints = 0;
		}

		Debug.Log("Set consumed checkpoints: " + consumedCheckpoints);

		// The result is shifted into score terms, e.g. 10 rows in a world starting at 100 reports
		// 110.
		initialGenerated += worldStartScore;
	}
		
	public void resetConsumedCheckpoints()
	{
		consumedCheckpoints = 0;
	}

	public void increaseConsumedCheckpoints()
	{
		consumedCheckpoints ++;
	}

	public int getConsumedCheckpoints()
	{
		return consumedCheckpoints;
	}

	public void handleBossTalkFinished(Player pl,Environment env)
	{
		bossScene.handleBossTalkFinished(pl,env);
	}

	public bool allCheckpointsConsumed()
	{
		return (consumedCheckpoints == getCheckpointsNumber());
	}

	public int getCheckpointsNumber()
	{
		return terrainGenerator.getCheckpointsNumber();
	}

	public int skipRows(int num)
	{
		return terrainGenerator.skipRows(num);
	}

	public List<TerrainRow> generateNextRows(int minimalNumber,bool onLeft,List<TerrainRow> prevRows,out bool worldFinished)
	{
		List<TerrainRow> rows = terrainGenerator.getNextRows(minimalNumber,onLeft,prevRows);

		worldFinished = terrainGenerator.hasFinished();

		return rows;
	}

	public List<TerrainRow> spawnEmptyRows(int number,bool onLeft,List<TerrainRow> prevRows, Vector3 initialRowPosition)
	{
		List<TerrainRow> all = new List<TerrainRow>();

		// Requests one row at a time and alternates the side. The first request builds on
		// prevRows, and later ones build on the rows spawned so far.
		int i = 0;
		while(all.Count < number)
		{
			if(i == 0)
			{
				all.AddRange(terrainGenerator.getEmptyRows(1,onLeft,prevRows, initialRowPosition));
			}
			else
			{
				all.AddRange(terrainGenerator.getEmptyRows(1,onLeft,all, initialRowPosition));
			}

			onLeft = !onLeft;
			i++;
		}

		return all;
	}

	public List<TerrainRow> spawnTopRows(int number,bool onLeft,List<TerrainRow> prevRows, Vector3 initialRowPosition)
	{
		List<TerrainRow> all = new List<TerrainRow>();

		// Uses the same alternation as spawnEmptyRows, with the generator's top rows.
		int i = 0;
		while(all.Count < number)
		{
			if(i == 0)
			{
				all.AddRange(terrainGenerator.getTopRows(1,onLeft,prevRows, initialRowPosition));
			}
			else
			{
				all.AddRange(terrainGenerator.getTopRows(1,onLeft,all, initialRowPosition));
			}

			onLeft = !onLeft;
			i++;
		}

		return all;
	}

	public List<TerrainRow> spawnRows(int minimalNumber,bool onLeft, Vector3 initialRowPosition)
	{
		List<TerrainRow> all = new List<TerrainRow>();
		// Calls repeat with the same side until at least minimalNumber rows exist, each building
		// on the rows so far.
		while(all.Count < minimalNumber)
		{
			all.AddRange(terrainGenerator.getNextRows(minimalNumber,onLeft,all, initialRowPosition));
		}

		return all;
	}

}
