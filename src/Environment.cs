/*
 * Runs one play session on a celled terrain. It builds rows from a list of worlds, turns taps into
 * digging moves, drains and refills the player's energy, counts score and checkpoints, and handles
 * death, respawn, cut scenes and the boss sequence. Two world indexes move independently:
 * generatingWorldIndex advances when a world's generator reports it is finished, while
 * playerWorldIndex advances only when the player has consumed every checkpoint of its world, so
 * generation can run a world ahead. init must be called first, and currentState decides which
 * later calls take effect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Environment : MonoBehaviour {

    public static int PhysicalObjectLayer = 11;

    /// <summary>
    /// Replaced by createPlayer in init, setNewPlayer and spawnNewPlayer; most methods assume it is
    /// set.
    /// </summary>
    protected Player currentPlayer;

    public Cell patternCell;
    public CelledTerrain currentTerain;

    public LightsContainer lightsContainer;

    public Transform playerStartPosition;
    public Transform referencePosition;

    public World[] worlds;
    public World menuWorld;

    /// <summary>
    /// World that produces the next generated rows; wraps to 0 after the last world, bumping
    /// iterations.
    /// </summary>
    protected int generatingWorldIndex;
    /// <summary>
    /// World the player is in; used for progress, cut scenes and the boss, and advanced in
    /// handleCheckpointConsumed.
    /// </summary>
    protected int playerWorldIndex;
    protected int startingWorldIndex;
    protected int iterations;

    protected Transform topLeftCorner;
    protected Transform bottomRightCorner;

    protected float cellWidth = 1f;
    /// <summary>
    /// Overwritten in calculateCellsInRow with the visible cell count, so each side of a row gets
    /// one extra view's width of cells.
    /// </summary>
    protected int cellsMarginNumber = 3;
    protected int cellsInRow;
    protected int rowsMarginNumber = 1;

    protected Vector3 initialRowPosition;

    protected EnvironmentState currentState;
    protected GameEngine gameEngine;

    protected float cellZDelta = 0.1f;

    /// <summary>
    /// Obscured integer from the referenced anti-cheat library, read back with an int cast;
    /// incremented once per cell entered.
    /// </summary>
    protected ObscuredInt currentScore;

    /// <summary>
    /// Energy units drained per second while playing.
    /// </summary>
    protected float currentDecreaseSpeed = 1f; 

    protected Vector3 goldDelta = new Vector3 (0.7f, 0.7f, 0f);

    protected SoundEngine soundEngine;
    protected int consumedCheckpoints;

    protected Boss currentBoss;
    /// <summary>
    /// Rows are generated while the last row lies less than this many units below the bottom-right
    /// corner.
    /// </summary>
    protected float addNextDelta = 1f;
    /// <summary>
    /// Next row the boss avalanche destroys; set on landing and moved down one row by each
    /// destroyRow.
    /// </summary>
    protected TerrainRow rowToDestroy;
    protected TerrainRow prevDestroyedRow;

    /// <summary>
    /// Indexed by (int)CutSceneType, so the array order must match the enum.
    /// </summary>
    public CutScene[] generalCutScenes;
    protected CutSceneType cutSceneType;

    /// <summary>
    /// Remembers which kind of cut scene startCutScene opened so hideCutScene closes the same one.
    /// </summary>
    protected bool generalCutScene;

    protected float lastPressTime;
    /// <summary>
    /// Presses closer together than this many seconds are ignored.
    /// </summary>
    protected float pressTimeout = 0.1f;

    protected int rowsForMenu = 5;

    protected List<TerrainRow> menuRows;

    public Transform hittedPlayerPosition;

    protected bool hittedPlayer;
    /// <summary>
    /// Cell the player died on; spawnNewPlayer respawns there, so handleDied must have set it
    /// first.
    /// </summary>
    protected Cell diedCell;

    /// <summary>
    /// Time of the last low-battery warning, used to throttle showing and hiding it.
    /// </summary>
    protected float lastWarningTime;

    /// <summary>
    /// Cached for the dig, gold, death and energy sounds; other calls fetch the instance directly.
    /// </summary>
    void Start () {
        soundEngine = SoundEngine.getInstance ();
    }

    void Update () {

    }

    /// <summary>
    /// Uses the player's world, not the generating one.
    /// </summary>
    public float getSpeedEnemyFactor() {
        return worlds [getCurrentWorldIndex ()].enemySpeedMultiplier;
    }

    /// <summary>
    /// Adds four rows ahead, enters BOSS_SCENE and spawns the boss eight cell widths straight below
    /// the player's cell. Unless the game was already finished, the terrain's removal point follows
    /// the boss. Active killing stones are then cleared.
    /// </summary>
    public void placeBossAndFall(Player pl) {
        Debug.Log ("Placing boss " + Time.time);
        int rowAdd = 4;
        float distance = 8f;
        addRows (rowAdd);
        currentState = EnvironmentState.BOSS_SCENE;
        Debug.Log ("Current state : " + this.currentState);
        Debug.Log ("Player world index: " + playerWorldIndex);
        currentBoss = initBossScene (pl.getCurrentCell().transform.position 
            - distance * pl.getCurrentCell ().getWidth () * Vector3.up, this.worlds [playerWorldIndex]);
        currentBoss.transform.parent = transform;
        if (!GameEngine.instance.playerVals.wasGameFinished ()) {
            currentTerain.setRemoveTransform (currentBoss.removeTransform);
        }
        gameEngine.setCutSceneFocus ();
        clearKillingStones ();
    }

    /// <summary>
    /// Destroys every CaveEnemy under this object.
    /// </summary>
    protected void clearEnemies() {
        var enemies = GetComponentsInChildren<CaveEnemy> ();
        Debug.Log ("Clearing stones: " + enemies.Length + " " + Time.time);
        for (int i = 0; i < enemies.Length; i++) {
            Destroy (enemies[i].gameObject);
        }
    }

    /// <summary>
    /// Searches the shared Items pool and calls handleDestroyed only on items still active.
    /// </summary>
    protected void clearKillingStones() {
        var items = PathologicalGames.PoolManager.Pools["Items"].transform.GetComponentsInChildren<AnimatedKillingItem>();
        Debug.Log ("Clearing stones: " + items.Length + " " + Time.time);
        for (int i = 0; i < items.Length; i++) {
            if (items[i].isActive()) {
                Debug.Log ("Destroyoing: " + items [i].gameObject.name);
                items [i].handleDestroyed ();
            }
        }
    }

    /// <summary>
    /// Only for a living player: energy is refilled and the row the player landed on becomes the
    /// first row the avalanche destroys; the shake, hit sound and world boss scene follow after 0.1
    /// seconds.
    /// </summary>
    public void handlePlayerBossLanded(Player pl) {
        if (pl.isAlive ()) {
            pl.setWatchLeft (false);
            fillEnergy ();
            this.rowToDestroy = pl.getCurrentCell ().getRow ();
            StartCoroutine (scheduledHit (0.1f));
        }
    }

    protected IEnumerator scheduledHit(float time) {
        yield return new WaitForSeconds (time);
        gameEngine.followCamera.playShake ();
        SoundEngine.getInstance().playPlayerEffect (PlayerEffect.GROUND_HIT);
        getPlayersWorld ().startBossScene (this.currentPlayer, this);
    }

    public bool hasCutScene(CutSceneType type) {
        return getPlayersWorld().hasCutScene (type);
    }

    public void lockRemoving() {
        currentTerain.setLocked (true);
    }

    /// <summary>
    /// Enters CUT_SCENE and locks terrain removal. General scenes come from generalCutScenes and
    /// are started with the stored engine's follow camera; other scenes are delegated to the
    /// player's world with the given camera and engine.
    /// </summary>
    public void startCutScene(CutSceneType type, bool general, FollowCamera cam, GameEngine game, OnBoolActionDone ondone) {
        this.currentState = EnvironmentState.CUT_SCENE;
        currentTerain.setLocked (true);
        this.generalCutScene = general;
        if (general) {
            this.cutSceneType = type;
            generalCutScenes [(int)this.cutSceneType].gameObject.SetActive (true);
            generalCutScenes [(int)this.cutSceneType].startScene (gameEngine.followCamera, gameEngine, ondone);
        } else {
            getPlayersWorld ().showCutScene (type, cam, game, ondone);
        }
    }

    /// <summary>
    /// Converts the world's cut scene of that type to bool through Unity's object check, so it is
    /// true when one exists.
    /// </summary>
    public bool hasCutSceneDarkenIn(CutSceneType type) {
        return getPlayersWorld ().getCutScene (type);
    }

    /// <summary>
    /// Returns to WAIT_FOR_TAP and closes the scene kind and type recorded by startCutScene.
    /// </summary>
    public void hideCutScene() {
        this.currentState = EnvironmentState.WAIT_FOR_TAP;
        if (generalCutScene) {
            this.generalCutScenes [(int)this.cutSceneType].onCutSceneHidden ();
            generalCutScenes [(int)this.cutSceneType].gameObject.SetActive(false);
        } else {
            getPlayersWorld ().hideCutScene ();
        }
    }

    /// <summary>
    /// One avalanche step: the previous row's level marker is hidden, this row is destroyed and
    /// marked, the boss follows, and a player standing in it dies. The next row is read through the
    /// bottom-right neighbour of cell 0 before this row is marked destroyed, and then becomes
    /// rowToDestroy.
    /// </summary>
    public void destroyRow () {
        if (prevDestroyedRow != null) {
            prevDestroyedRow.hideEquelLevel ();
        }
        TerrainRow newRow = rowToDestroy.getCell (0).getNeightbour(CellDirection.BOTTOM_RIGHT).getRow();
        rowToDestroy.setDestroyed (currentPlayer, this);
        rowToDestroy.showEquelLevel ();
        currentBoss.followPlayer(this.currentPlayer, rowToDestroy);
        SoundEngine.getInstance ().playEnvironmentEffect (EnvironmentEffect.AVALANCHE);
        if (this.rowToDestroy.containsCell (this.currentPlayer.getCurrentCell ())) {
            handleDied (this.currentPlayer);
        }
        this.prevDestroyedRow = this.rowToDestroy;
        this.rowToDestroy = newRow;
    }

    public World getCurrentWorld() {
        return worlds [getCurrentWorldIndex()];
    }

    /// <summary>
    /// Dynamite only hurts a living boss while the state is PLAYING or BOSS_ESCAPE.
    /// </summary>
    public void handleDynamiteExploded(DynamiteItem dynamite) {
        if (this.currentBoss != null && this.currentBoss.isAlive() && isPlaying()) {
            this.currentBoss.applyHit (dynamite);
        }
    }

    /// <summary>
    /// BOSS_DEAD makes handleDied ignore later kills; the player is also made immortal, stones are
    /// cleared and energy refilled.
    /// </summary>
    public void onBossDied(Boss bs) {
        getPlayersWorld ().stopScene ();
        this.currentState = EnvironmentState.BOSS_DEAD;
        currentPlayer.setImmortal ();
        clearKillingStones ();
        fillEnergy ();
    }

    public void showBossDiedAnimation() {
        GameObject explosion = getPlayersWorld().explosionPrefab;
        // Ten explosions within a radius of 3, placed slightly in front of the boss on z.
        createExplosionsAround (currentBoss.transform.position + new Vector3(0f, 0f, -0.1f), explosion, 10, 3f);
    }

    /// <summary>
    /// Schedules num explosions at random points in a circle of the given radius around pos, each
    /// 0.1 seconds after the previous: for num 10 the delays are 0, 0.1, up to 0.9. The camera
    /// shakes once, when scheduling, not per explosion.
    /// </summary>
    protected void createExplosionsAround(Vector3 pos, GameObject pref, int num, float radius) {
        float currentTime = 0f;
        for (int i = 0; i < num; i++) {
            Vector3 randP = (Vector3) UnityEngine.Random.insideUnitCircle * radius + pos;
            StartCoroutine(scheduledCreateObject (pref, randP, currentTime));
            currentTime += 0.1f;
        }
        gameEngine.followCamera.playShake ();
    }

    /// <summary>
    /// Each explosion plays its dynamite sound and particle system and is destroyed after one
    /// second; the prefab needs a ParticleSystem.
    /// </summary>
    protected IEnumerator scheduledCreateObject(GameObject obj, Vector3 pos, float t) {
        yield return new WaitForSeconds (t);
        SoundEngine.getInstance ().playEnvironmentEffect (EnvironmentEffect.DYNAMITE);
        GameObject exp = Instantiate (obj, pos, Quaternion.identity) as GameObject;
        ParticleSystem ps = exp.GetComponent<ParticleSystem> ();
        ps.Play ();
        Destroy (exp, 1f);
    }

    /// <summary>
    /// Refills the current player and pushes the new values to the engine's energy display.
    /// </summary>
    protected void fillEnergy() {
        this.currentPlayer.fillEnergy ();
        gameEngine.updateCurrentEnergy (this.currentPlayer.getEnergy(), this.currentPlayer.getMaxEnergy (), false);
    }

    protected Boss initBossScene(Vector3 pos, World wr) {
        return wr.initBossScene (pos);
    }

    /// <summary>
    /// Starts boss music. If the game was not finished before, the state waits for a tap to start
    /// the escape and a TNT hint appears after three seconds if the player lives; otherwise the
    /// boss reference is dropped and play returns to WAIT_FOR_TAP.
    /// </summary>
    public void resumeGameAfterBossTalk() {
        SoundEngine.getInstance().playMusic (MusicType.BOSS_FIGHT);
        if (!GameEngine.instance.playerVals.wasGameFinished ()) {
            currentState = EnvironmentState.BOSS_WAIT_FOR_TAP;
            getPlayersWorld ().handleBossTalkFinished (currentPlayer, this);
            StartCoroutine (scheduledShowActivate (3f));
        } else {
            currentBoss = null;
            currentState = EnvironmentState.WAIT_FOR_TAP;
        }
    }

    private IEnumerator scheduledShowActivate(float t) {
        yield return new WaitForSeconds (t);
        if (currentPlayer.isAlive()) {
            GameEngine.instance.guiController.showWarning (WarningType.ACTIVATE_TNT, 2f, true);
        }
    }

    private IEnumerator scheduledRemoveNormal(float t) {
        yield return new WaitForSeconds (t);
        currentTerain.setRemoveTransform (null);
    }

    protected World getPlayersWorld() {
        return this.worlds [getCurrentWorldIndex ()];
    }

    /// <summary>
    /// General scenes are looked up by enum value; others come from the player's world.
    /// </summary>
    public CutScene getCurrentCutScene(CutSceneType type, bool general) {
        if (general) {
            return this.generalCutScenes [(int)type];
        }
        return getPlayersWorld().getCutScene (type);
    }

    /// <summary>
    /// Generates num rows one at a time, alternating the side flag starting with left: for 4 rows
    /// the flags are true, false, true, false.
    /// </summary>
    protected void addRows(int num) {
        bool leftFirst = true;
        for (int i = 0; i < num; i++) {
            generateNewRows (1, leftFirst, currentTerain.getRows ());
            leftFirst = !leftFirst;
        }
    }

    /// <summary>
    /// Respawns after death: stones and enemies are cleared, gold carries over, and the new player
    /// is placed on diedCell, which is first marked destroyed. onPlayerMoved then lets it fall or
    /// move, and if the boss is attacking it receives the new player through setWillDestroy and the
    /// enemy bar is shown again.
    /// </summary>
    public void spawnNewPlayer(Player playerPrefab, ShopPlayer playerData) {
        clearKillingStones ();
        clearEnemies ();
        int gold = 0;
        if (currentPlayer != null) {
            gold = currentPlayer.getGold ();
            Destroy (currentPlayer.gameObject);
        }
        currentPlayer = createPlayer (playerPrefab.gameObject);
        currentPlayer.setGold (gold);
        diedCell.setDestroyed(currentPlayer, this, CellDirection.TOP_LEFT);
        currentPlayer.init (this, playerData);
        currentPlayer.setCurrentCell (diedCell);
        currentPlayer.transform.position = diedCell.getContent ().transform.position;
        onPlayerMoved (currentPlayer, diedCell);
        currentPlayer.setWatchLeft (false);
        currentState = EnvironmentState.WAIT_FOR_TAP;
        if (currentBoss != null && currentBoss.isBossAttacking ()) {
            currentBoss.setWillDestroy (currentPlayer);
            GameEngine.instance.guiController.inGameScreen.showEnemyBar ();
        }
    }

    /// <summary>
    /// Runs ten generation checks; each adds at most one row.
    /// </summary>
    public void checkNewRows() {
        for (int i = 0; i < 10; i++) {
            checkGenerateNext ();
        }
    }

    /// <summary>
    /// Swaps the player model without keeping gold or assigning a cell.
    /// </summary>
    public void setNewPlayer(Player playerPrefab, ShopPlayer playerData) {
        if (currentPlayer != null) {
            Destroy (currentPlayer.gameObject);
        }
        currentPlayer = createPlayer (playerPrefab.gameObject);
        currentPlayer.init (this, playerData);
        currentPlayer.setWatchLeft (false);
    }

    /// <summary>
    /// Must run before play. cellsInRow is computed before the world is initialised because the
    /// world needs it. The world reports a starting score, replaced by initScore when that is
    /// neither -1 nor 0.
    /// </summary>
    public void init (int currentWorldIndex, int startingCheckpoint, 
        Player playerPrefab, ShopPlayer playerData ,Transform topLeft, Transform bottomRight, GameEngine gameE, int initScore = -1) {
        gameEngine = gameE;
        startingWorldIndex = currentWorldIndex;
        generatingWorldIndex = currentWorldIndex;
        playerWorldIndex = currentWorldIndex;
        topLeftCorner = topLeft;
        bottomRightCorner = bottomRight;
        cellsInRow = calculateCellsInRow ();
        int rowsInited = 11;
        currentPlayer = createPlayer (playerPrefab.gameObject);
        currentPlayer.init (this, playerData);
        currentPlayer.setWatchLeft (false);
        int score = 0;
        worlds [generatingWorldIndex].init (cellsInRow, startingCheckpoint, out score);
        if (initScore != -1 && initScore != 0) {
            score = initScore;
        }
        currentScore = score;
        Debug.Log ("Has current score: " + currentScore + " " + Time.time);
        initialRowPosition = getInitialRowPosition (cellsInRow, referencePosition.position);
        currentTerain.init (topLeftCorner, bottomRightCorner);
        // A nonzero score means a resumed run: the start is raised by 6 rows (3 past checkpoint
        // 0), twice that many empty rows and one top row are spawned, then 11 generated rows
        // alternating sides. A zero score spawns 11 rows directly.
        if (currentScore != 0) {
            int initialRows = startingCheckpoint == 0 ? 6 : 3;
            Vector3 currPos = modifyWithTopDelta (initialRows, initialRowPosition);
            Debug.Log ("Spawning initial " + initialRows + " " + currPos);
            spawnEmptyRows (initialRows * 2, true, currPos);
            bool leftV = true;
            this.spawnTopRows (1, leftV, currPos);
            leftV = !leftV;
            if (startingCheckpoint == 0) {
                worlds [generatingWorldIndex].skipRows (2);
            }
            for (int i = 0; i < rowsInited; i++) {
                generateNewRows (1, leftV, currentTerain.getRows ());
                leftV = !leftV;
            }
        } else {
            this.spawnRows (rowsInited, true, initialRowPosition);
        }
        // Play starts only after a tap; until then terrain removal is locked.
        this.currentState = EnvironmentState.WAIT_FOR_TAP;
        this.lockRemoving ();
        // Menu side rows exist only for a fresh start in the first world.
        if (currentWorldIndex == 0 && startingCheckpoint == 0) {
            this.spawnRowsForMenu ();
        }
    }

    public void setHittedPlayer() {
        this.currentPlayer.transform.position = hittedPlayerPosition.position;
        this.currentPlayer.transform.rotation = hittedPlayerPosition.rotation;
        hittedPlayer = true;
    }

    /// <summary>
    /// Tweens back to the start pose over 0.3 seconds, only after setHittedPlayer.
    /// </summary>
    public void setNormalPlayerPosition() {
        if (this.hittedPlayer) {
            LeanTween.move (this.currentPlayer.gameObject, playerStartPosition.position, 0.3f);
            LeanTween.rotate (this.currentPlayer.gameObject, playerStartPosition.rotation.eulerAngles, 0.3f);
            hittedPlayer = false;
        }
    }

    /// <summary>
    /// Builds two sets of five menu-world rows and places them one full row width (cell width times
    /// cellsInRow) left and right of the first five terrain rows, so the terrain must already hold
    /// at least rowsForMenu rows. Both sets are kept in menuRows so clearMenuRows removes them.
    /// </summary>
    protected void spawnRowsForMenu() {
        clearMenuRows ();
        int score = 0;
        menuWorld.init(cellsInRow, 0, out score);
        Vector3 pos = getInitialRowPosition(cellsInRow, referencePosition.position);
        this.menuRows = spawnMenuRows (this.rowsForMenu, true, pos);
        List<TerrainRow> rightMenuRows = spawnMenuRows(this.rowsForMenu, true, pos);
        List<TerrainRow> terrainRows = this.currentTerain.getRows ();
        for (int i = 0; i < this.menuRows.Count; i++) {
            this.menuRows [i].transform.position = terrainRows [i].transform.position - terrainRows[i].getCell(0).getWidth() * cellsInRow * Vector3.right;
            this.menuRows[i].transform.parent = transform;
        }
        for (int j = 0; j < rightMenuRows.Count; j++) {
            rightMenuRows [j].transform.position = terrainRows [j].transform.position + terrainRows[j].getCell(0).getWidth() * cellsInRow * Vector3.right;
            rightMenuRows [j].transform.parent = transform;
        }
        this.menuRows.AddRange (rightMenuRows);
    }

    protected void clearMenuRows() {
        if (this.menuRows != null) {
            for (int i = 0; i < menuRows.Count; i++) {
                menuRows [i].clear ();
            }
            menuRows.Clear ();
        }
    }

    public Player getCurrentPlayer() {
        return currentPlayer;
    }

    /// <summary>
    /// Share of the current world's score range reached. Example: world totals 100 and 150, player
    /// in world 1 with score 175: start 100, end 250, (175 - 100) / 150 = 0.5.
    /// </summary>
    public float getProgressFactor(out int startScore, out int endScore) {
        Debug.Log ("Get score for: " + this.startingWorldIndex + " " + playerWorldIndex);
        startScore = this.getScoreForStart(playerWorldIndex);
        endScore = getScoreForStart(playerWorldIndex + 1 );
        return ((int) currentScore - startScore) / ((float)(endScore - startScore));
    }

    /// <summary>
    /// Sum of totalToGenerate over all worlds before stWorldInd; 0 for the first world.
    /// </summary>
    protected int getScoreForStart(int stWorldInd) {
        int score = 0;
        for (int i =0; i < stWorldInd; i++) {
            score += worlds [i].terrainGenerator.totalToGenerate;
        }
        return score;
    }

	public int getStartingWorldIndex () {
		return this.startingWorldIndex;
	}

	public int getCurrentWorldIndex () {
		return this.playerWorldIndex;
	}

	protected void spawnRows(int rows, bool left, Vector3 pos) {
		List<TerrainRow> newRows = worlds [generatingWorldIndex].spawnRows (rows, left, pos);
		currentTerain.addRows (newRows);
	}

    protected List<TerrainRow> spawnMenuRows(int rows, bool left, Vector3 pos) {
        return menuWorld.spawnRows (rows, left, pos);
    }

	protected void spawnEmptyRows(int rows,bool left, Vector3 pos) {
		List<TerrainRow> newRows = worlds [generatingWorldIndex].spawnEmptyRows (rows, left, currentTerain.getRows (), pos);
		currentTerain.addRows (newRows);
	}


	protected void spawnTopRows(int rows,bool left, Vector3 pos) {
		List<TerrainRow> newRows = worlds [generatingWorldIndex].spawnTopRows (rows, left, currentTerain.getRows (), pos);
		currentTerain.addRows (newRows);	
	}

	/// <summary>
	/// Adds the generated rows to the terrain and switches the generating world once its generator
	/// reports it finished.
	/// </summary>
	protected void generateNewRows(int rows,bool left, List<TerrainRow> rws) {		
		bool finished = false;
		List<TerrainRow> newRows = worlds [generatingWorldIndex].generateNextRows (rows, left, rws,out finished);
		currentTerain.addRows (newRows);
		if (finished) {
			changeWorld ();
		}
	}

	/// <summary>
	/// Wraps to world 0 after the last one, counting a full pass in iterations, and initialises the
	/// new world from checkpoint 0.
	/// </summary>
	protected void changeWorld () {
		generatingWorldIndex = generatingWorldIndex + 1;
		if (generatingWorldIndex > worlds.Length - 1) {
			generatingWorldIndex = 0;
			iterations++;
		}
		int score;
        worlds[generatingWorldIndex].init(cellsInRow, 0, out score);
	}

	public void treasureConsumed(int treasureId) {
		Debug.Log ("Has new treasure: " + treasureId);
		gameEngine.handleTreasureConsumed (treasureId);
	}

	protected void updateRowsLight(CelledTerrain ter, Player pl) {
		ter.updateLighting(pl.transform);
	}

    /// <summary>
    /// Left edge of a row centred on plPos. Example: cell width 1 and 9 cells: 9 / 2 is 4 in
    /// integer division, leftOffset is 4.5, so x is plPos.x - 4.5, y is half a cell lower and z is
    /// cellZDelta further back.
    /// </summary>
    protected Vector3 getInitialRowPosition(int cellsInRow, Vector3 plPos) {
		float cellSize = patternCell.getWidth ();
        float halfCellWidth = cellSize / 2f;
        float leftOffset = cellSize * (cellsInRow / 2) + halfCellWidth;
		return new Vector3 (plPos.x - leftOffset, plPos.y - halfCellWidth, plPos.z + cellZDelta);
    }

	/// <summary>
	/// Moves pos up by num cell widths.
	/// </summary>
	protected Vector3 modifyWithTopDelta(int num, Vector3 pos) {
		return pos + patternCell.getWidth() * num * Vector3.up;
	}

	protected int calculateInitialRows () {
		float height = (playerStartPosition.position.y - bottomRightCorner.position.y);
        int rows = (int) Mathf.Ceil (height / patternCell.getWidth ());
        rows += rowsMarginNumber;
        return rows;
	}

	/// <summary>
	/// Example: a view 10 wide and 6 tall with cell width 1: the larger side gives 10 cells, the
	/// margin becomes 10, and rows get 30 cells, one full view on each side.
	/// </summary>
	protected int calculateCellsInRow () {
		cellWidth = patternCell.getWidth ();
		float viewWidth = bottomRightCorner.position.x - topLeftCorner.position.x;
		float viewHeight = topLeftCorner.position.y - bottomRightCorner.position.y;
		float max = Mathf.Max (viewWidth, viewHeight);
		int cellCount = (int) Mathf.Ceil (max / cellWidth);
		cellsMarginNumber = cellCount;
		cellCount += cellsMarginNumber * 2;
		Debug.Log ("Calculated: " + cellCount);
		return cellCount;
	}

	/// <summary>
	/// When the current world's checkpoints are already all consumed, the player moves to the next
	/// world (wrapping to 0) with a reset count before this checkpoint is counted. The count sent
	/// to the engine is one lower for every world after the first: entering world 1 resets,
	/// increments to 1 and reports 0.
	/// </summary>
	public void handleCheckpointConsumed() {
		if (worlds [getCurrentWorldIndex ()].allCheckpointsConsumed ()) {
			Debug.Log ("Switch player world from " + this.playerWorldIndex);
			this.playerWorldIndex++;
			if (this.playerWorldIndex > this.worlds.Length - 1) {
				this.playerWorldIndex = 0;
			}
			worlds [getCurrentWorldIndex ()].resetConsumedCheckpoints ();
		}
		worlds [getCurrentWorldIndex ()].increaseConsumedCheckpoints ();
		int consumed = worlds [getCurrentWorldIndex ()].getConsumedCheckpoints ();
		if (playerWorldIndex > 0) {
			consumed--;
		}
		gameEngine.handleCheckpointConsumed (getCurrentWorldIndex (), consumed, worlds [getCurrentWorldIndex ()].getCheckpointsNumber ());
		Debug.Log ("Consumed: " + worlds [getCurrentWorldIndex ()].getConsumedCheckpoints () + " " + Time.time);
		Debug.Log ("All: " + worlds [getCurrentWorldIndex ()].getCheckpointsNumber ());
	}

	public int getPlayerLastRowCellIndex() {
		return currentTerain.getNearestLastRowCellForX (currentPlayer.transform.position.x);
	}

	/// <summary>
	/// Uses the neighbour in dir, or the terrain's initial cell when the player has no cell yet.
	/// </summary>
	protected void handleMove(Player player, CellDirection dir) {
        Cell ccell = player.getCurrentCell();
        Cell next = null;
        if (ccell != null) {
            next = ccell.getNeightbour(dir);
        } else {
            next = currentTerain.getInitialCell(player.transform.position, dir);
        }
        makeDig(ccell, next, player, dir);
	}

    /// <summary>
    /// The player may leave when it has no cell or the current cell allows it; the dig sound plays
    /// even if digging then fails. On success the old cell is left, the player moves, slide state
    /// is set and the new cell is entered; on failure the current player digs in place.
    /// </summary>
    protected void makeDig(Cell ccell, Cell next, Player player, CellDirection dir) {
        if (ccell == null || ccell.tryLeave (player, this, dir)) {
            soundEngine.playPlayerEffect (PlayerEffect.DIG);
            if (next != null && next.tryDig (dir, player, this)) {
                if (ccell != null) {
                    ccell.handleLeft (player, this, dir);
                }
                player.moveToCell (next, dir);
                checkPlayerWillFall (player, next);
                handleNextCellForPlayer (player, dir, next);
            } else {
                currentPlayer.digInPlace(dir);
			}
		}
	}

	/// <summary>
	/// Each cell entered, by digging or falling, adds one to the score after the cell is consumed.
	/// </summary>
	protected void handleNextCellForPlayer(Player pl, CellDirection dir, Cell next) {
		pl.setCurrentCell (next);
		gameEngine.onMove (next.transform);
		next.consume (pl, this, dir);	
		currentScore++;
		gameEngine.onScore ();
	}

	/// <summary>
	/// Adds a row while the last row is less than addNextDelta below the bottom-right corner. The
	/// side is the end of the last row nearer the player: player x 2 with end cells at -10 and 10
	/// gives 12 against 8, so BOTTOM_RIGHT and left is false.
	/// </summary>
	protected void checkGenerateNext () {
		TerrainRow row = currentTerain.getLastRow ();
		if (bottomRightCorner.position.y - row.transform.position.y < addNextDelta) {
			float distToFirstCell = Mathf.Abs (currentPlayer.transform.position.x - row.getCell (0).transform.position.x );
			float distToLastCell = Mathf.Abs (currentPlayer.transform.position.x - row.getCell (row.getCellsNumber() - 1).transform.position.x );
			CellDirection dir = distToFirstCell <= distToLastCell ? CellDirection.BOTTOM_LEFT : CellDirection.BOTTOM_RIGHT;
			generateNewRows (1, dir == CellDirection.BOTTOM_LEFT, currentTerain.getRows ());
		}
	}

	/// <summary>
	/// Movement is re-enabled only for a living player who does not fall from cl.
	/// </summary>
	public void onPlayerMoved (Player pl, Cell cl) {
        List<CellDirection> fallDirs = cl.getFallDirections ();
		if (pl.isAlive() && !checkPlayerFall (pl, fallDirs, cl)) {
            pl.setCanMove();
        }
    }

	/// <summary>
	/// Only sets slide state: two fall directions mean sliding, one means a slide toward that
	/// direction.
	/// </summary>
	protected bool checkPlayerWillFall(Player player, Cell next) {
		List<CellDirection> fallDirs = next.getFallDirections ();
		if (fallDirs.Count == 2) {
			player.setState (PlayerState.SLIDING);
			return true;
		} else if (fallDirs.Count == 1) {
			player.setSlide (next, fallDirs [0]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// With two fall directions the player drops to the bottom cell when it is cleared, otherwise
	/// slides bottom-right; with one it slides that way; with none nothing happens and false is
	/// returned. On a fall the player leaves next and enters the target cell, which scores like a
	/// dig; a straight drop passes BOTTOM_LEFT as its direction.
	/// </summary>
	protected bool checkPlayerFall(Player player, List<CellDirection> dirs, Cell next) {
		Cell fallCell = null;
		CellDirection fallDir = CellDirection.BOTTOM_LEFT;
		if (dirs.Count == 2) {
			fallCell = next.getBottomCell ();
			if (fallCell.isCleared()) {
				player.setFallingDown (fallCell);
			} else {
				fallDir = CellDirection.BOTTOM_RIGHT;
				fallCell = next.getNeightbour(fallDir);
				player.setSlide (fallCell, fallDir);
			}
		} else if (dirs.Count == 1) {
			fallCell = next.getNeightbour (dirs[0]);
			player.setSlide (fallCell, dirs[0]);
            fallDir = dirs[0];
        }
        if (fallCell != null) {
            next.handleLeft(player, this, fallDir);
            handleNextCellForPlayer(player, fallDir, fallCell);
            return true;
        }
        return false;
    }

	/// <summary>
	/// Energy drains only while playing, but row generation is checked on every call.
	/// </summary>
	public void handleEnvironment () {
        if (isPlaying ()) {
            handleStripe ();
        }
        checkGenerateNext ();
    }

	/// <summary>
	/// Plays the collect sound, adds the gold and shows the amount offset by goldDelta from the
	/// player's cell.
	/// </summary>
	public void increaseGold(Player pl, int val) {
        soundEngine.playEffectClip(GameplayEffect.GOLD_COLLECT);
        pl.increaseGold (val);
		gameEngine.updateCurrentGold (pl.getGold ());
        gameEngine.showGold (pl.getCurrentCell().transform.position + goldDelta, val);
	}

    /// <summary>
    /// Drains currentDecreaseSpeed energy per second. Death is triggered only when energy reads
    /// exactly 0; below 3 a low-battery warning is shown at most once every 7 seconds.
    /// </summary>
    protected void handleStripe() {
        currentPlayer.decreaseEnergy(Time.deltaTime * currentDecreaseSpeed);
        gameEngine.updateCurrentEnergy (currentPlayer.getEnergy(), currentPlayer.getMaxEnergy (), false);
        if (this.currentPlayer.getEnergy () == 0f) {
            handleDied(currentPlayer);
		} else if (currentPlayer.getEnergy () < 3 && Time.time - lastWarningTime > 7f) {
            lastWarningTime = Time.time;
            SoundEngine.getInstance().playUIClip(UIClipType.WARNING);
            GameEngine.instance.guiController.showWarning (WarningType.LOW_BATTERY, 2f, true);
        }
	}

    public void handleImprisoned (Player player, CellDirection dir) {
        player.playImprisoned (dir);
    }

    /// <summary>
    /// Ignored when the current player is already dead or the boss is dead, so repeated kills count
    /// once. Acts on currentPlayer, records its cell for respawn, resets time scale, stops the
    /// world scene and hides the player after one second.
    /// </summary>
    public void handleDied(Player pl, InnerItem item = null) {
        if (this.currentPlayer.isAlive () && currentState != EnvironmentState.BOSS_DEAD) {
            this.diedCell = currentPlayer.getCurrentCell ();
            gameEngine.setTimeScale (1f);
            Debug.Log ("PLAYER KILLED + " + Time.time);
            currentState = EnvironmentState.DEAD;
            currentPlayer.setDead ();
            gameEngine.handleDied ();
            soundEngine.playEffectClip (GameplayEffect.DIE);
            getPlayersWorld().stopScene ();
            StartCoroutine (scheduledPlayerHide (1f));
        }
	}

    private IEnumerator scheduledPlayerHide(float time) {
        yield return new WaitForSeconds (time);
        currentPlayer.hide ();
    }

	/// <summary>
	/// Clears the terrain, the menu rows and the shared items of ItemedBackedCell.
	/// </summary>
	public void clear() {
        currentTerain.clear ();
        clearMenuRows ();
        ItemedBackedCell.clearItems ();
	}

	public int getCoins () {
		return currentPlayer.getGold ();
	}
	
	/// <summary>
	/// Hides the low-battery warning once energy rises above 3, if it is the visible warning and at
	/// least 1.5 seconds passed since it was shown.
	/// </summary>
	public void increaseEnergy(Player pl, float val) {
		soundEngine.playUIClip(UIClipType.ENERGY_COLLECT);
		pl.increaseEnergy (val);
		if (pl.getEnergy () > 3 && Time.time - lastWarningTime > 1.5f && GameEngine.instance.guiController.warningScreen.isVisible()
            && GameEngine.instance.guiController.getCurrentWarning() == WarningType.LOW_BATTERY) {
			GameEngine.instance.guiController.hideWarning ();
		}
		gameEngine.updateCurrentEnergy (pl.getEnergy (), pl.getMaxEnergy(), true);
	}

	public int getCurrentScore() {
		return (int) currentScore;
	}

    /// <summary>
    /// Instantiates at the start position under this object; the prefab must carry a Player.
    /// </summary>
    protected Player createPlayer (GameObject player) {
        GameObject gop = Instantiate(player, playerStartPosition.transform.position, Quaternion.identity) as GameObject;
        gop.transform.parent = transform;
        return gop.GetComponent<Player>();
    }

    public void hide () {
        currentPlayer.hide ();
    }

	/// <summary>
	/// Escaping the boss counts as playing, so energy drains and moves work then.
	/// </summary>
	protected bool isPlaying () {
        return currentState == EnvironmentState.PLAYING || currentState == EnvironmentState.BOSS_ESCAPE; 
	}

	public EnvironmentState getCurrentState () {
		return currentState;
	}

	/// <summary>
	/// Presses within pressTimeout of the previous one are dropped. The first tap starts play (or
	/// the boss escape) and is also used as a move; LEFT maps to BOTTOM_LEFT, anything else to
	/// BOTTOM_RIGHT. During the boss scene a press tries to skip it.
	/// </summary>
	public void handlePress(Direction dir) {
		if (Time.time - lastPressTime < pressTimeout) {
			return;
		}
		lastPressTime = Time.time;
        if (currentState == EnvironmentState.WAIT_FOR_TAP) {
            currentTerain.setLocked(false);
			currentState = EnvironmentState.PLAYING;
        } else if (currentState == EnvironmentState.BOSS_WAIT_FOR_TAP) {
            currentState = EnvironmentState.BOSS_ESCAPE;
            gameEngine.startBossEscape ();
        }
        if (isPlaying ()) {
            if (currentPlayer.canMove()) {
				handleMove (this.currentPlayer, (dir == Direction.LEFT ? CellDirection.BOTTOM_LEFT : CellDirection.BOTTOM_RIGHT));
            }
        } else if (isBossScene ()) {
            skipScene ();
        }
	}

    /// <summary>
    /// Skips only when the world's boss scene allows it.
    /// </summary>
    protected void skipScene() {
        Debug.Log ("Check skip scene " + Time.time);
        if (getPlayersWorld().bossScene.canBeSkipped()) {
            Debug.Log ("skipping scene " + Time.time);
            getPlayersWorld ().bossScene.skip ();
        }
    }

    protected bool isBossScene() {
        return currentState == EnvironmentState.BOSS_SCENE;
    }

	public void handleHold(Direction dir) {

	}
}
