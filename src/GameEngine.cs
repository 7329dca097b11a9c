/*
 * Runs a digging game from one scene controller. At startup it picks a GUI layout, then builds and
 * rebuilds the play environment and moves the player between the main menu, map, intro, gameplay,
 * end screen and cut scenes. Player actions become coin, treasure, upgrade and purchase changes,
 * which are stored through playerVals. Most screen changes are chained through short coroutines,
 * usually a black fade and then a 0.3 s wait, so the timing between calls matters. currentState
 * decides whether Update handles gameplay input and steps the environment, and other components
 * call back through the static instance for scores, deaths, treasures, bosses, ads and purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GameToolkit.Localization;
using VoxelBusters.NativePlugins;
using PathologicalGames;

/// <summary>
/// instance is assigned only in Awake, so GameEngine.instance can be used by other scripts only
/// after this object has awakened. The two interfaces deliver the rate-dialog and in-app purchase
/// callbacks handled near the end of the class.
/// </summary>
public class GameEngine : MonoBehaviour, IRateMyAppDelegate, InAppsListener
{
    public Player playerPrefab;
    public GameObject envPrefab;
    public Transform envPosition;
    protected Environment currentEnvironment;
	/// <summary>
	/// Awake removes one entry by index, so this inspector list needs at least three handlers in a
	/// fixed order. handleInput ORs together whatever remains.
	/// </summary>
	public List<InputHandler> inputHandlers ;
	public FollowCamera followCamera;
	public TimeScaller timeScaller;
	public PlayerVals playerVals;
	/// <summary>
	/// setGUI keeps one entry by index and destroys the others: 0 when the screen is portrait or
	/// square, 1 when it is landscape. guiController then points at the kept one.
	/// </summary>
	public GUIController[] controllers;
	public GUIController guiController;
	public Park park;

	protected GameState currentState;
	public static GameEngine instance;

	public TopScene topScene;

	/// <summary>
	/// Owned-count thresholds for treasure buildings: level 1 from 3 owned and level 2 from 10.
	/// From 10 owned, handleTreasureConsumed also always turns a found treasure into money.
	/// </summary>
	public static int firstLevelUpgrade = 3;
	public static int secondLevelUpgrade = 10;
	protected int currentLevel;
	public UpgradesManager upgradesManager;
	/// <summary>
	/// Treasure ids found during the current run, with -1 for money chests. handleFinalEnd hands
	/// them to playerVals as chests, recreateEnv clears them, and shouldPlaceTreasure consumes
	/// entries one at a time.
	/// </summary>
	protected List<int> foundTreasures;
	protected List<int> houseFeatures;
	/// <summary>
	/// Id of a building to focus on the next return to the park, or -1 for none.
	/// handleTreasureAchieved sets it, and it goes back to -1 once openTreasures focuses it or
	/// recreateEnv runs.
	/// </summary>
	protected int newBuildingId = -1;
	public List<ShopPlayer> playerPrefabs;

	protected bool incomeAvailable;

	/// <summary>
	/// showLift is passed as the cut-scene flag when a level starts from the map. liftShowns counts
	/// restarts since the last showMain, so that a restart asks for the lift only once.
	/// </summary>
	protected bool showLift;
	protected int liftShowns;
	protected bool wasIntro;
	protected bool introSkipped;

	public GameObject bagPrefab;
	/// <summary>
	/// Base chance that an already owned treasure is turned into money; handleTreasureConsumed adds
	/// a part that grows with the owned count.
	/// </summary>
	protected float moneyInChestProbability = 0.2f;
	/// <summary>
	/// Only bit 26 is set, so handleTap's raycast can hit only colliders on layer 26.
	/// </summary>
	protected int bagsMask = 1 << 26;
	/// <summary>
	/// Treasure id granted by the final chest after the boss; handleTreasureAchieved counts it like
	/// any other id.
	/// </summary>
	protected int bossTreasureId = 14;

	/// <summary>
	/// lastCheckpoint and diedWorld decide where showMap scrolls after a run. recreateEnv seeds
	/// both from the starting level, handleCheckpointConsumed updates lastCheckpoint during play,
	/// and handleFinalEnd sets diedWorld.
	/// </summary>
	protected int lastCheckpoint;
	protected int diedWorld;

	/// <summary>
	/// Set when a run ends and cleared by backToMain. While it is set, backFromShop returns to the
	/// end screen and showFirstIncome goes through openTreasures.
	/// </summary>
	protected bool needRecreateHouse;
	/// <summary>
	/// The building the park view last focused on. updateViewToFocusedBuilding skips its UI refresh
	/// while the nearest building is still this one.
	/// </summary>
	protected Transform prevNearest;

	protected int sessionPlays;
	protected float baseCameraSize = 3.25f;
	/// <summary>
	/// The score above which the next princess hint fires. It is -1 right after recreateEnv, so the
	/// first check passes at any score from 0.
	/// </summary>
	protected int nextPrincessScore;
	/// <summary>
	/// Counts map visits that qualified for the cheaper hint; the hint shows only on even counts,
	/// so on every other such visit.
	/// </summary>
	protected int shows;
    /// <summary>
    /// Allows one continue per run. startGame and restartGame set it, and handleDied reads it
    /// through canContinue and then clears it.
    /// </summary>
    protected bool canCont;
	public AdvertsManager adsManager;
	public Purchaser purchaser;
	protected int screenNumber;
	public Light directLight;
	protected int howToPlays;

	/// <summary>
	/// Records why the last rewarded video was shown, so that onVideoWatched either continues the
	/// run or pays moneyForVideo coins.
	/// </summary>
	protected VideoType videoType;
	protected int moneyForVideo = 50;

	public LocalizedText checkpointMessLocalized;
	public LocalizedText worldMessLocalized;
	public ShopPlayer playerToUnlock;
	public bool unlockFacebook;
	protected string facebookUrl = "https://www.facebook.com/ExampleGamePage/";
	protected string facebookApp = "fb://profile/000000000000000";
	protected ILeaderboard friendsBoard;

	public MultitouchSwipeInputHandler multiSwpie;
	protected GuiType currentGuiType;
	public Color ambientCl;
	public GameObject guiTVController;
	protected int coinsCollected;

	public GameObject pools;
	public GameObject poolsPrefab;
	/// <summary>
	/// Set by OnApplicationPause; OpenFacebookPage reads and resets it to tell whether opening the
	/// app link took focus away from this app.
	/// </summary>
	private bool leftApp;

	private void Awake() 
	{
		// Set first, so that the code called below, and any script that awakens later, can reach
		// this object through the static field.
		instance = this;

        this.foundTreasures = new List<int>();
		// The GUI controller must be chosen before checkIPhoneX and the later startup code read
		// guiController.
		this.setGUI();
		this.playerVals.loadPrefs();
		// Prefs must be loaded before the current level is read, and upgradesManager.load below
		// needs that level.
		this.playerVals.getCurrentProgress(out this.currentLevel);

		SoundEngine.getInstance().init(this.playerVals);
		Debug.Log("Has current lev: "+this.currentLevel);
		
		upgradesManager.load(playerVals, this.currentLevel);

		// With multitouch the handler at index 1 is dropped, otherwise the handler at index 2;
		// this depends on the inspector order of inputHandlers.
		if (Input.multiTouchEnabled)
		{
			this.inputHandlers.RemoveAt(1);
		}
		else
		{
			this.inputHandlers.RemoveAt(2);
		}

		this.followCamera.init();
		this.checkIPhoneX();

		// The scene's own ambient color is saved in ambientCl before the render setting is forced
		// to white.
		this.ambientCl = RenderSettings.ambientLight;
		RenderSettings.ambientLight = Color.white;
		NPBinding.Utility.RateMyApp.Delegate = this;
	}

	/// <summary>
	/// Picks the layout by aspect ratio. A height/width below 1 selects index 1, for example 1920
	/// wide by 1080 high gives 0.5625; any other ratio selects index 0. Every controller that is
	/// not chosen is deactivated and destroyed, so the other array entries refer to destroyed
	/// objects afterwards. The index is also cast to GuiType, which isTV compares against later.
	/// </summary>
	protected void setGUI()
	{
		int ind = 0;
		if ((float)Screen.height/ (float)Screen.width < 1f)
		{
			ind = 1;
		}
		for (int i = 0; i < this.controllers.Length; i++)
		{
			this.controllers[i].gameObject.SetActive( ind == i);
			if (ind != i)
			{
				Destroy(this.controllers[i].gameObject);
			}
		}
		this.guiController = this.controllers[ind];
		this.currentGuiType = (GuiType)ind;
	}

	/// <summary>
	/// Only screens with a height/width of at least 1.8888888 are changed. The game camera size is
	/// 3.25 times the ratio divided by 16:9, and the GUI cameras use 5 in the same way, set to 6
	/// from ratio 2 upward. Example: 1080x2040 gives ratio 1.889 and factor 1.0625, so the camera
	/// is 3.45 and the GUI 5.31. 1080x2340 gives ratio 2.167, a camera of 3.96, a GUI of 6, and
	/// positionElements(true).
	/// </summary>
	private void checkIPhoneX()
	{
		bool wasBigRatio = false;

		if ((float)Screen.height / (float)Screen.width >= 1.8888888f)
		{
			float newSize = this.baseCameraSize * ((float)Screen.height / (float)Screen.width / (16f / 9f));
			Debug.Log("New size is: "+newSize);

			if ((float)Screen.height/ (float)Screen.width >= 2f)
			{
				wasBigRatio = true;
			}

			this.followCamera.setSize(newSize);
			newSize = 5 * ((float)Screen.height / (float)Screen.width / (16f / 9f));
			Debug.Log("Setting for size : "+newSize);

			if ((float)Screen.height / (float)Screen.width >= 2f)
			{
				newSize = 6;
			}
			for (int i = 0; i < this.guiController.guiCameras.Length; i++)
			{
				this.guiController.guiCameras[i].orthographicSize = newSize;
			}
			this.guiController.positionElements(wasBigRatio);
		}
	}

	/// <summary>
	/// Passing true to GetComponentsInChildren includes inactive children and the root itself, so
	/// the whole hierarchy gets the layer. A null object is ignored.
	/// </summary>
	public static void SetLayerRecursively(GameObject go, int layerNumber) {
		if (go == null) return;
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
			trans.gameObject.layer = layerNumber;
		}
	}

	/// <summary>
	/// Stores the choice, then swaps the waiting player in the current environment. Refreshing the
	/// park heroes takes the newly selected hero out of the park and puts the previous one back in.
	/// currentEnvironment must already exist; Start creates it.
	/// </summary>
	public void selectPlayer(int id)
	{
		this.playerVals.setSelectedCharacter(id);
		ShopPlayer pl = this.getCurrentPlayerData();
		this.currentEnvironment.setNewPlayer(pl.playablePlayer, pl);

		this.updateParkHeroes();
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);

	}


	public int getOwnedTreasuresNumber(int treasureId)
	{
		return this.playerVals.getOwnedTreasures(treasureId);
	}

	/// <summary>
	/// Debug mode makes the trip free and also skips the unlock check. EMPTY locations do nothing
	/// here, and a locked checkpoint does nothing. Too few coins opens the more-coins screen
	/// instead. Only on success are the coins taken, the menu total refreshed and the level
	/// started.
	/// </summary>
	public void tryPlayingLocation(int destLevelId, int destCheckpointIndex, int price, LocationType type)
	{
		if ((bool)this.playerVals.debug)
		{
			price = 0;
		}
		if (type != LocationType.EMPTY)
		{
			if (this.isCheckpointUnlocked(destLevelId, destCheckpointIndex, type) || (bool)this.playerVals.debug)
			{
				if (this.playerVals.getTotalCoins() >= price)
				{
					this.playerVals.decreaseCoins(price);
					this.updateTotalGold(this.playerVals.getTotalCoins(), false);
					this.startLevel(destLevelId, destCheckpointIndex, type);
				}
				else
				{
					this.addCoins();
				}
			}
			
		}
	}

	/// <summary>
	/// Returns false without opening the more-coins screen when coins are short, unlike
	/// buyCharacter and upgradeBattery.
	/// </summary>
	public bool buyUpgrade(UnlockedItem it)
	{
		if (this.playerVals.getTotalCoins() >= it.getBuyPrice())
		{
			this.playerVals.decreaseCoins(it.getBuyPrice());
			this.updateTotalGold(this.playerVals.getTotalCoins(), false);
			this.upgradesManager.handleBuy(it);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear search over playerPrefabs by playerId. Returns null for an unknown id, and
	/// getCurrentPlayerData passes that null on to its callers.
	/// </summary>
	public ShopPlayer getPlayerById(int id)
	{
		for (int i = 0; i < this.playerPrefabs.Count; i++)
		{
			if (this.playerPrefabs[i].playerId == id)
				return this.playerPrefabs[i];
		}
		return null;
	}

	public void openLeaderboards()
	{
		LeaderboardsAccessor.instance.showLeaderboards();
	}

	public void openAchievements()
	{
		LeaderboardsAccessor.instance.showAchievements();
	}

	public void openShop()
	{
		guiController.showScreen(GUIScreen.SHOP);
        guiController.hideTreasureInfo();
		if (SoundEngine.getInstance().isMusicStopped())
		{
			SoundEngine.getInstance().playMusic(MusicType.DEFAULT);
		}
		// The shop badge shows only while fewer than three characters are unlocked and not all
		// are; showMap applies the same test to its hint.
		if (this.playerVals.getUnlockedCharactersNumber() < 3 && !this.playerVals.areAllCharactersUnlocked())
		{
			this.guiController.shop.showZnizka(0.5f);
		}

		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		this.allowExit(false);
   }

	public void showSettings()
	{
		if (this.guiController.startScreen.optionsButton != null)
		{
			this.guiController.startScreen.optionsButton.showFocus(false);
		}
		this.guiController.startScreen.focusDefault();

		this.guiController.options.show();

		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		this.allowExit(false);
	}

	public void selectUpgrade(UnlockedItem it)
	{
		this.upgradesManager.handleSelect(it);
		// The waiting miner takes the new selection, as selectPlayer does for a hero.
		ShopPlayer pl = this.getCurrentPlayerData();
		this.currentEnvironment.setNewPlayer(pl.playablePlayer, pl);
	}

	public void showHouseUpgrades()
	{
		guiController.showScreen(GUIScreen.HOUSE_UPGRADE);
	}

	/// <summary>
	/// A consumed index of 0 means entering a new world; any other index is a checkpoint inside the
	/// world. The unlocked check runs before playerVals records the checkpoint, so the message and
	/// the achievements follow the state from before this call. Worlds 1 to 4 have achievements and
	/// other indices have none.
	/// </summary>
	public void handleCheckpointConsumed(int lev, int checkPointsConsumed, int checkpointsNumber)
	{
		Debug.Log("Adding checkpoint! "+lev+" "+checkPointsConsumed+" "+Time.time);
		if (checkPointsConsumed == 0)
		{
			SoundEngine.getInstance().playUIClip(UIClipType.NEW_WORLD);
		}
		else
		{
			SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.CHECKPOINT);
		}
		if (!this.playerVals.isCheckpointUnlocked(lev, checkPointsConsumed))
		{
			if (checkPointsConsumed != 0)
			{
				guiController.showMessage(this.checkpointMessLocalized.Value, 2f);

			}
			else
			{
				guiController.showMessage(this.worldMessLocalized.Value, 2f);
				if (lev == 1)
				{
					LeaderboardsAccessor.instance.unlockAchievement(AchievementType.WORLD_1);
				}
				else
				if (lev == 2)
				{
					LeaderboardsAccessor.instance.unlockAchievement(AchievementType.WORLD_2);
				}
				else
				if (lev == 3)
				{
					LeaderboardsAccessor.instance.unlockAchievement(AchievementType.WORLD_3);
				}
				else
				if (lev == 4)
				{
					LeaderboardsAccessor.instance.unlockAchievement(AchievementType.WORLD_4);
				}
			}
		}
		this.playerVals.handleCheckpointConsumed(lev, checkPointsConsumed);
		this.lastCheckpoint = checkPointsConsumed;
	}

	public Environment getCurrentEnvironment()
	{
		return this.currentEnvironment;
	}

	/// <summary>
	/// Saves the chosen start, hides the current screen and starts scheduledReinit with no delay.
	/// showLift decides whether initEnv may play the start cut scene.
	/// </summary>
	protected void startLevel(int destLevelId, int checkpoint, LocationType type)
	{
		Debug.Log("Start level: "+destLevelId+" "+checkpoint+" "+Time.time);
		this.playerVals.setStartingLevel(destLevelId, checkpoint);
		this.playClick();

		this.guiController.hideCurrentScreen();

		this.StartCoroutine(this.scheduledReinit(0f, this.showLift));
	}

	public bool isCheckpointUnlocked(int destLevelId, int destCheckpointIndex, LocationType type)
	{
		// EMPTY locations always count as unlocked, without asking playerVals.
		if (type == LocationType.EMPTY)
		{
			return true;
		}
		return this.playerVals.isCheckpointUnlocked(destLevelId, destCheckpointIndex);
	}

	// Use this for initialization
	private void Start () 
	{
		// The environment must exist before showIntro uses it. Building timers are advanced by the
		// seconds since the last quit before any income is shown. A player with no digs gets the
		// intro, and leaderboards start only when the intro ends or is skipped; everyone else goes
		// straight to the main screen with leaderboards.
		this.initEnv();
		this.park.init();
		this.refreshTreasuresTimes();

        Application.targetFrameRate = 60;
		this.firstInitGUI();
		if (this.playerVals.getTotalDigs() == 0)
		{
			this.showIntro();
		}
		else
		{
			this.showMain();
			this.initLeaderboards();
		}
		this.playerVals.loadCloudData();

		this.initAds();
		this.initPurchases();

		this.setCullingPools(true);
	}

	protected void initPurchases()
	{
		Debug.Log("Initiating purchases");
		this.purchaser.init(this);
	}

	protected void initLeaderboards()
	{
		// Registers callbacks for the best score on the first leaderboard and for the friends
		// board, then authenticates. onFriendsLoaded runs when the friends board arrives.
		LeaderboardsAccessor.instance.initialize(
			LeaderboardsAccessor.instance.getLeaderboardName(0), 
			new LeaderboardsAccessor.OnBestScoreLoaded(this.onLoadedScores),
			new LeaderboardsAccessor.BoardLoadedEvent(this.onFriendsLoaded));
		LeaderboardsAccessor.instance.authenticate(true);
	}

	void onLoadedScores(string lead, long val)
	{
	}

	/// <summary>
	/// The local user's entry can raise the stored best score but never lower it. Every other entry
	/// becomes a FriendScore with the upper-cased name from LeaderboardsAccessor. The list is
	/// sorted by FriendScore's own ordering and then placed on the map in that order.
	/// </summary>
	protected void onFriendsLoaded(ILeaderboard board)
	{
		Debug.Log("Friends scores loaded!");
		friendsBoard = board;
		List<FriendScore> scs = new List<FriendScore>();
		for (int i = 0; i < board.scores.Length; i++)
		{
			if (friendsBoard.scores[i].userID == Social.localUser.id)
			{
				int myScore = (int)friendsBoard.scores[i].value;
				if (myScore > this.playerVals.getBestScore())
				{
					this.playerVals.setBestScore(myScore);
				}
			}
			else
			{
				string name = LeaderboardsAccessor.instance.getFriendForId(friendsBoard.scores[i].userID);
				FriendScore f = new FriendScore(name.ToUpper(), (int)friendsBoard.scores[i].value);
				scs.Add(f);
			}
		}

		scs.Sort();
		for (int i = 0; i < scs.Count; i++)
		{
			this.guiController.mapScreen.map.placeFriendScore(scs[i].score, scs[i].friendName);
		}
	}

	protected void testFriends()
	{
		this.guiController.mapScreen.map.placeFriendScore((int)(UnityEngine.Random.value*100), "FREINDS_RECJDKSKSK");

		for (int i = 0; i < 7; i++)
		{
			this.guiController.mapScreen.map.placeFriendScore((int)(UnityEngine.Random.value*1200), "FREINDS "+i);
		}
		this.guiController.mapScreen.map.placeFriendScore(1400, "FREINDS_RECJDKSKSK");
	}

	/// <summary>
	/// The ad network is initialized only while ads are not removed, but the rewarded-video
	/// callbacks are registered in either case.
	/// </summary>
	protected void initAds()
	{
		if (!(bool)this.playerVals.adsRemoved)
		{
			this.adsManager.initialize();
		}
		this.adsManager.setRewardedVideoCompleted(new OnMoneyPurchased(this.onVideoCompleted), new OnMoneyPurchased(this.onVideoFailed));
	}

	protected void onVideoCompleted(int net)
	{
		this.onVideoWatched();
	}

	/// <summary>
	/// A failed video hides the continue offer on the end screen, whichever videoType was
	/// requested.
	/// </summary>
	protected void onVideoFailed(int net)
	{
		this.guiController.endScreen.hideContinue();
	}

	/// <summary>
	/// Puts the player in its hit state for the intro; skipIntro or handleIntroDone later restore
	/// the normal position through scheduledShowNormalPlayer.
	/// </summary>
	protected void showIntro()
	{
		this.guiController.showScreen(GUIScreen.INTRO);
		this.wasIntro = true;
		this.currentEnvironment.setHittedPlayer();
		this.allowExit(false);
	}

	/// <summary>
	/// Shows the main screen now and the normal player after 1 s. Setting introSkipped keeps
	/// handleIntroDone from repeating these steps when the intro finishes later.
	/// </summary>
	public void skipIntro()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		this.StartCoroutine(this.scheduledShowMain(0f));
		this.StartCoroutine(this.scheduledShowNormalPlayer(1f));
		this.introSkipped = true;
		this.initLeaderboards();
	}

	protected void preparePark()
	{
		this.updateTreasuresBuildings();
		this.prepareHouse();
	}

	/// <summary>
	/// Rebuilds the feature list on each call. Features 1 and 2 are always present, and feature 3
	/// is added once more than five park buildings are unlocked, that is six or more.
	/// incomeAvailable is true whenever the park produces any daily income.
	/// </summary>
	protected void prepareHouse()
	{
		this.houseFeatures = new List<int>();
		int income = this.getDailyIncome();
		this.incomeAvailable = income > 0;
		Debug.Log("Daily "+income+" income "+this.incomeAvailable);
		this.houseFeatures.Add(1);
		this.houseFeatures.Add(2);
		if (this.park.getUnlockedBuildings() > 5)
		{
            this.houseFeatures.Add(3);
        }
		this.park.house.showHouseForFeatures(this.houseFeatures);
	}

	public string getTreasureName(int id)
	{
		return park.getTreasureName(id);
	}

	public TreasureBuilding getTreasureBuilding(int id)
	{
		return park.getTreasure(id);
	}

	/// <summary>
	/// The first map show scrolls to world 4, checkpoint 2, scrolls back to the start 2 s later and
	/// shows the cheaper hint after 3.5 s. Later shows scroll to where the last run ended. The hint
	/// then appears on every other qualifying visit: shows at 0, 2 and 4 display it, shows at 1 and
	/// 3 do not.
	/// </summary>
	public void showMap()
	{
		this.guiController.showScreen(GUIScreen.MAP);
		if (this.playerVals.isFirstMapShow())
		{
			this.guiController.mapScreen.scrollToLocation(4, 2, true);
			this.StartCoroutine(this.scheduledScrollToLast(2f));
			this.guiController.mapScreen.showCheaperHint(3.5f);
		}
		else
		{
			this.guiController.mapScreen.scrollToLocation(this.diedWorld, this.lastCheckpoint, true);
			if (this.playerVals.getUnlockedCharactersNumber() < 3 && !this.playerVals.areAllCharactersUnlocked())
			{
				if (this.shows % 2 == 0)
				{
					this.guiController.mapScreen.showCheaperHint(0.6f);
				}
				this.shows++;
			}
		}
	}

	private IEnumerator scheduledScrollToLast(float time)
	{
		yield return new WaitForSeconds(time);
		this.guiController.mapScreen.scrollToLocation(0, 0, false);
	}

	/// <summary>
	/// Saved sound settings are applied before any music can start. The camera, level bar, heroes
	/// and coin total are then set for the first screen.
	/// </summary>
	protected void firstInitGUI()
	{
		this.initOptions();

		this.followCamera.goTo(CameraPosition.INITIAL, 0f);
		this.updateLevelBar();
		this.guiController.init();
		this.updateParkHeroes();
		this.updateTotalGold(this.playerVals.getTotalCoins(), false);
	}

	public void showInHouseOptions()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		this.guiController.showScreen(GUIScreen.IN_HOUSE);
	}

	/// <summary>
	/// Leaving the in-house screen always returns to START; from any other screen, the previous
	/// screen is shown instead.
	/// </summary>
	public void backFromInHouse()
	{
		if (this.guiController.getCurrentScreen() == GUIScreen.IN_HOUSE)
		{
			this.guiController.showScreen(GUIScreen.START);
		}
		else
		{
			this.guiController.showPrevScreen();
		}
	}

	public void restorePurchases()
	{
		if (this.purchaser.IsInitialized())
		{
			this.purchaser.RestorePurchases();
		}
	}

	public void backFromOptions()
	{
		this.guiController.options.hide();
		SoundEngine.getInstance().playUIClip(UIClipType.BACK);
		this.allowExit(true);
	}

	protected void handlePlayerUnlocked(int playerId)
	{
		this.playerVals.unlockPlayer(playerId);
		this.updateParkHeroes();
		this.guiController.shop.updateLiftDiscount();
	}

	/// <summary>
	/// On success the coins are taken and handlePlayerUnlocked stores the unlock before refreshing
	/// the park heroes and the lift discount, both of which read it. The all-heroes achievement
	/// unlocks when the unlocked count equals the number of playerPrefabs. Short coins open the
	/// more-coins screen and return false.
	/// </summary>
	public bool buyCharacter(int playerId, int playerPrice)
	{
		if (this.playerVals.getTotalCoins() >= playerPrice)
		{
			this.guiController.shop.znizka.hide();

			this.playerVals.decreaseCoins(playerPrice);
			this.handlePlayerUnlocked(playerId);
			this.updateTotalGold(this.playerVals.getTotalCoins(), false);
			SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
			if (this.playerVals.getUnlockedCharactersNumber() == this.playerPrefabs.Count)
			{
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.ALL_HEROES);
			}
			AnalyticsManager.reportBuyCharacter(playerId, this.playerVals.getUnlockedCharactersNumber(), playerPrice);
			return true;
		}
		else
		{
			this.addCoins();
		}
		return false;
	}
	
	/// <summary>
	/// Focusing the nearest building happens only when the previous screen turns out to be START.
	/// </summary>
	public void backFromMap()
	{
		this.guiController.showPrevScreen();
		SoundEngine.getInstance().playUIClip(UIClipType.BACK);
		if (this.guiController.getCurrentScreen() == GUIScreen.START)
		{
			this.focusNearestBuilding();
		}
	}

	/// <summary>
	/// After a run the shop returns to the end screen; otherwise it returns to the start screen,
	/// focused on the nearest building.
	/// </summary>
	public void backFromShop()
	{
		if (this.needRecreateHouse)
		{
			this.guiController.showScreen(GUIScreen.END_GAME);
		}
		else
		{
			this.guiController.showScreen(GUIScreen.START);
			this.focusNearestBuilding();
			this.allowExit(true);
		}
		SoundEngine.getInstance().playUIClip(UIClipType.BACK);
	}

	/// <summary>
	/// Rebuilds the environment for the stored starting level before showing the main screen.
	/// </summary>
	public void backFromEnd()
	{
		this.followCamera.resetForMain();
		this.initEnv();
		this.showMain();
	}

	public void upgradeHouse()
	{
		Debug.Log("Upgrading house!");
		this.showHouseUpgrades();
	}

	public void switchSfxOff()
	{
		this.playerVals.setSound(false);
		SoundEngine.getInstance().setSound(false);
		this.guiController.options.soundButton.setTurned(false);
	}

	public void switchSfxOn()
	{
		this.playerVals.setSound(true);
		SoundEngine.getInstance().setSound(true);
		this.guiController.options.soundButton.setTurned(true);
	}

	public void switchMusicOff()
	{
		this.playerVals.setMusic(false);
		SoundEngine.getInstance().setMusic(false);
		this.guiController.options.musicButton.setTurned(false);
	}

	public void switchMusicOn()
	{
		this.playerVals.setMusic(true);
		SoundEngine.getInstance().setMusic(true);
		this.guiController.options.musicButton.setTurned(true);
		SoundEngine.getInstance().playMusic(MusicType.DEFAULT);
	}

	protected void initOptions()
	{
		SoundEngine.getInstance().setMusic(this.playerVals.getMusic());
		SoundEngine.getInstance().setSound(this.playerVals.getSound());
		this.guiController.options.musicButton.setTurned(this.playerVals.getMusic());
		this.guiController.options.soundButton.setTurned(this.playerVals.getSound());
	}

	/// <summary>
	/// With checkpoint 1 of world 0 unlocked, the player goes through the map. showLift is true
	/// only on the first restart after showMain resets liftShowns: 0 gives true and becomes 1, and
	/// later restarts give false. Without that checkpoint, the run restarts after 0.3 s with no cut
	/// scene.
	/// </summary>
	public void restartGame()
	{
		this.playClick();
		this.canCont = true;
		if (this.playerVals.isCheckpointUnlocked(0, 1))
		{
			this.showLift = liftShowns == 0;
			this.liftShowns++;
			this.showMap();
		}
		else
		{
			this.guiController.hideCurrentScreen();
			this.StartCoroutine(this.scheduledReinit(0.3f, false));
		}
	}

	protected void playClick()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
	}

	/// <summary>
	/// Fades to black, then 0.3 s later rebuilds the environment and lifts the black. Both
	/// coroutines start in the same frame with the same delay.
	/// </summary>
	protected IEnumerator scheduledReinit(float t, bool showCutScene)
	{
		yield return new WaitForSeconds(t);
		this.guiController.showBlack(true, true);
		this.StartCoroutine(this.scheduledInitEnv(0.3f, showCutScene));
		this.StartCoroutine(this.scheduledHideBlack(0.3f));
	}

	/// <summary>
	/// A false result from updateEnv means a start cut scene has taken over, and gameplay then
	/// begins from onCutScenePlayed instead of here.
	/// </summary>
	private IEnumerator scheduledInitEnv(float time, bool cutScene)
	{
		yield return new WaitForSeconds(time);
		if (this.updateEnv(cutScene))
		{
			this.followCamera.reset();
			this.innerStartGame();
		}
		else
		{
			this.guiController.hideCurrentScreen();
		}

	}

	/// <summary>
	/// Puts the camera at its initial position, lifts the black, resets the start to world 0,
	/// checkpoint 0, rebuilds without a cut scene and shows the start screen.
	/// </summary>
	private IEnumerator scheduledInitEnvWithoutStart(float time)
	{
		yield return new WaitForSeconds(time);
		this.followCamera.goTo(CameraPosition.INITIAL, 0f);
		this.guiController.showBlack(false, false);
		this.playerVals.setStartingLevel(0, 0);

		this.updateEnv(false);
		this.guiController.showScreen(GUIScreen.START);
	}

	/// <summary>
	/// Passes on initEnv's result: true when gameplay can begin at once, false when a start cut
	/// scene was launched. The score display is refreshed from the new environment in both cases.
	/// </summary>
	protected bool updateEnv(bool cutScene = false)
	{
		bool res = this.initEnv(cutScene);
		this.guiController.updateScore(this.currentEnvironment.getCurrentScore());
		return res;
	}

	private IEnumerator scheduledHideBlack(float time)
	{
		yield return new WaitForSeconds(time);
		this.guiController.showBlack(false, false);
	}

	public UnlockedItem getSelectedPickaxe()
	{
		return this.upgradesManager.getSelectedPickaxe();
	}

	public List<UnlockedItem> getSelectedSpecials()
	{
		return this.upgradesManager.getSelectedSpecials();
	}

	/// <summary>
	/// Clears and destroys any existing environment, then instantiates a new one at envPosition for
	/// the stored starting world and checkpoint. copyScore carries the old score into the new
	/// environment; otherwise -1 is passed. Per-run state is reset: no pending new building, no
	/// found treasures, and nextPrincessScore at -1. The shouldShowPrincess call then sets the
	/// first hint threshold and its result is discarded.
	/// </summary>
	protected void recreateEnv(bool copyScore = false)
	{
		int oldScore = -1;
		if (this.currentEnvironment != null)
		{
			if (copyScore)
			{
				oldScore = this.currentEnvironment.getCurrentScore();
			}
			this.currentEnvironment.clear();
			Destroy(this.currentEnvironment.gameObject);
		}
		Debug.Log("Destroying and initing POLLS");
	
		GameObject go = Instantiate(this.envPrefab, this.envPosition.position, Quaternion.identity) as GameObject;
		this.currentEnvironment = go.GetComponent<Environment>();
		ShopPlayer selected = this.getCurrentPlayerData();
		
		this.lastCheckpoint = this.playerVals.getStartingCheckpoint();
		this.diedWorld = this.playerVals.getStartWorldIndex();
		this.currentEnvironment.init(this.playerVals.getStartWorldIndex(), this.lastCheckpoint, this.playerPrefab, selected, this.followCamera.topLeft, this.followCamera.bottomRight, this, oldScore);
		this.newBuildingId = -1;
		this.foundTreasures.Clear();
		this.nextPrincessScore = -1;
		this.shouldShowPrincess();
	}

	/// <summary>
	/// The same flag is sent to five pools looked up by name, each with a fixed value. Start and
	/// scheduledSetCullPools both pass true.
	/// </summary>
	protected void setCullingPools(bool flag)
	{
		PoolManager.Pools["Outlines"].setCulling(flag, 10);
		PoolManager.Pools["GroundBacks"].setCulling(flag, 40);
		PoolManager.Pools["Visualizers"].setCulling(flag, 10);
		PoolManager.Pools["CellBacks"].setCulling(flag, 40);
		PoolManager.Pools["CellContents"].setCulling(flag, 10);
	}

	public int getNewBuildingId()
	{
		return this.newBuildingId;
	}

	public ShopPlayer getCurrentPlayerData()
	{
		return this.getPlayerById(this.playerVals.getSelectedCharacterId());
	}

	/// <summary>
	/// The top scene and the park are active only on the initial level. After the rebuild, the
	/// camera delta is measured from the new player. A start cut scene plays only when cutScene is
	/// set and the start is past world 0, checkpoint 0; in that case music stops and the result is
	/// false. For example, world 1 checkpoint 0 returns false, and world 0 checkpoint 0 returns
	/// true.
	/// </summary>
	protected bool initEnv(bool cutScene = false)
	{
		this.topScene.gameObject.SetActive(this.playerVals.isOnInitialLevel());
		this.park.setActive(this.playerVals.isOnInitialLevel());
		this.recreateEnv();

		followCamera.calculateDelta(currentEnvironment.getCurrentPlayer().transform.position);
	
		if (cutScene)
		{
			if (this.playerVals.getStartingCheckpoint() > 0 || this.playerVals.getStartWorldIndex() > 0)
			{
				this.showCutScene(CutSceneType.START, true, this.onCutScenePlayed);
				SoundEngine.getInstance().stopMusic();
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Lists every unlocked hero except the selected one. After 0.5 s they move only if the game is
	/// still on the main menu.
	/// </summary>
	protected void updateParkHeroes()
	{
		int selId = this.playerVals.getSelectedCharacterId();
		List<ShopPlayer> heroes = new List<ShopPlayer>();
		for (int i = 0; i < this.playerPrefabs.Count; i++)
		{
			if (this.playerPrefabs[i].playerId != selId && this.playerVals.isCharacterUnlocked(this.playerPrefabs[i].playerId))
			{
				heroes.Add(this.playerPrefabs[i]);
			}
		}
		this.park.setHeroes(this.playerPrefab, heroes);
		this.StartCoroutine(this.scheduledMove(0.5f));
	}

	private IEnumerator scheduledMove(float time)
	{
		yield return new WaitForSeconds(time);
		if (this.currentState == GameState.MAIN_MENU)
		{
			this.park.moveHeroes();
		}
	}

	/// <summary>
	/// Opens the more-coins screen only when purchases are ready; otherwise it plays the locked
	/// sound.
	/// </summary>
	public void addCoins()
	{
		if (this.purchaser.IsInitialized())
		{
			this.guiController.moreCoinsScreen.show();
			SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		}
		else
		{
			SoundEngine.getInstance().playUIClip(UIClipType.LOCKED);
		}
	}

	public void backFromMoreCoins()
	{
		this.guiController.moreCoinsScreen.hide();
	}

	public void deactivateTopScene()
	{
		Debug.Log("Deactivating TOP SCENE");
		this.topScene.gameObject.SetActive(false);
		this.park.setActive(false);
	}
	
	/// <summary>
	/// Locks removal in the environment before the cut scene. A scene that asks for a dark start
	/// fades to black and begins 0.3 s later; any other scene begins now. onCutSceneDone is passed
	/// through and decides what follows.
	/// </summary>
	protected void showCutScene(CutSceneType type, bool general, OnBoolActionDone onCutSceneDone)
	{
		this.currentEnvironment.lockRemoving();
		if (!this.currentEnvironment.getCurrentCutScene(type, general).showDarkenOnStart)
		{
			this.currentEnvironment.startCutScene(type, general, this.followCamera, this, onCutSceneDone);
		}
		else
		{
			this.guiController.showBlack(false, true);
			this.StartCoroutine(this.scheduledStartCutScene(type, general, 0.3f, onCutSceneDone));
		}
	}

	/// <summary>
	/// Restores the gameplay camera delta and position and plays the current world's music.
	/// </summary>
	public void handleWindaSceneEnd()
	{
		this.followCamera.setCameraDelta(CameraDeltas.GAMEPLAY, true);
		GameEngine.instance.followCamera.goTo(CameraPosition.PLAYING, 0f);
		SoundEngine.getInstance().playMusic(this.currentEnvironment.getCurrentWorld().levelMusic);
	}
	
	protected IEnumerator scheduledStartCutScene(CutSceneType type, bool general, float t, OnBoolActionDone onCutSceneDone)
	{
		yield return new WaitForSeconds(t);
		this.guiController.showBlack(false, false);
		this.currentEnvironment.startCutScene(type, general, this.followCamera, this, onCutSceneDone);
	}

	/// <summary>
	/// Fades to black and finishes the game 0.3 s later.
	/// </summary>
	protected void onBossDefeatedScenePlayed(bool darken)
	{
		this.guiController.showBlack(false, true);
		this.StartCoroutine(this.scheduledHandleGameFinished(0.3f));
	}

	private IEnumerator scheduledHandleGameFinished(float t)
	{
		yield return new WaitForSeconds(t);
		this.guiController.showBlack(false, false);
		this.handleGameFinished();
	}

	/// <summary>
	/// With showDarken, the switch to gameplay happens under a 0.3 s black fade; without it,
	/// gameplay starts at once.
	/// </summary>
	protected void onCutScenePlayed(bool showDarken)
	{
		Debug.Log("Cut scene finished "+Time.time);

		if (showDarken)
		{
			this.guiController.showBlack(false, true);
			this.StartCoroutine(this.scheduledShowGameplay(0.3f));
		}
		else
		{
			this.handleSceneEnded();
		}
	}

	protected IEnumerator scheduledShowGameplay(float t)
	{
		yield return new WaitForSeconds(t);
		this.guiController.showBlack(false, false);
		this.handleSceneEnded();
	}

	/// <summary>
	/// Sets up the in-game GUI and the gameplay state before the cut scene is hidden.
	/// </summary>
	protected void handleSceneEnded()
	{
		this.initGUI();
		this.handleGameplayStarted();
		this.currentEnvironment.hideCutScene();
	}

	/// <summary>
	/// Returns true at most three times per session, and only while the best score is under 60 and
	/// the run starts at world 0, checkpoint 0. Each true result uses up one of the three.
	/// howToPlays is not saved here, so the count starts over when the app restarts.
	/// </summary>
	protected bool shouldShowHowToPlay()
	{
		if (this.howToPlays < 3 && this.playerVals.getBestScore() < 60 && this.playerVals.getStartWorldIndex() == 0 && this.playerVals.getStartingCheckpoint() == 0)
		{
			this.howToPlays++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Either shows how-to-play with state HOW_TO_PLAY, or waits for the first tap with the
	/// tutorial hint in WAIT_FOR_TAP. handleInput moves on from either state.
	/// </summary>
	protected void handleGameplayStarted()
	{
		this.currentEnvironment.getCurrentPlayer().turnLight(true);
		if (this.shouldShowHowToPlay())
		{
			this.guiController.howToPlay.show();
			this.currentState = GameState.HOW_TO_PLAY;
		}
		else
		{
			this.currentState = GameState.WAIT_FOR_TAP;
			this.guiController.inGameScreen.showTutorial();
		}
	}

	public void recreateEnvAfterBossDefeated()
	{
	}

	/// <summary>
	/// Marks the current world's last checkpoint as consumed; a world with five checkpoints records
	/// index 4. The next start is set to checkpoint 0 of that world. The environment is then
	/// rebuilt with the score kept and the final cut scene plays. The end of that scene leads to
	/// the boss chest through onFinalSceneEnded.
	/// </summary>
	protected void handleGameFinished()
	{
		this.currentState = GameState.END;
		int checkpoint = this.currentEnvironment.getCurrentWorld().getCheckpointsNumber() - 1;
		Debug.Log("Setting checkpoint:"+ checkpoint);
		this.playerVals.handleCheckpointConsumed(this.currentEnvironment.getCurrentWorldIndex(), checkpoint);
		this.playerVals.setStartingLevel(this.currentEnvironment.getCurrentWorldIndex(), 0);

		this.recreateEnv(true);
		this.StartCoroutine(this.scheduledPlayClip(1f, UIClipType.KISS));

		this.showCutScene(CutSceneType.FINAL_SCENE, false, this.onFinalSceneEnded);
		this.followCamera.updateToPos(this.currentEnvironment.getCurrentPlayer().transform.position, true);

		this.playerVals.setGameFinished();

		this.guiController.coinsMenu.show();
	}

	protected void onFinalSceneEnded(bool fl)
	{
		this.guiController.showBlack(false, true);
		this.StartCoroutine(this.scheduledShowFinalChest(0.3f));
	}

	/// <summary>
	/// Grants the boss treasure first, so its building is updated before the chest screen opens
	/// with three amounts of 500.
	/// </summary>
	private IEnumerator scheduledShowFinalChest(float t)
	{
		yield return new WaitForSeconds(t);

		this.handleTreasureAchieved(this.bossTreasureId);
		int[] money = {500, 500, 500};
		this.guiController.endScreen.chestScreen.show(this.getTreasureBuilding(this.bossTreasureId), money, 0, true);
	}

	public void showFinalAnim()
	{
		this.guiController.showScreen(GUIScreen.OUTRO);
		this.StartCoroutine(this.scheduledShowFinalAnim(0.3f));
	}

	private IEnumerator scheduledShowFinalAnim(float t)
	{
		yield return new WaitForSeconds(t);

		SoundEngine.getInstance().playEffectClip(GameplayEffect.APPLAUSE);
		SoundEngine.getInstance().playUIClip(UIClipType.KISS);
        }

	/// <summary>
	/// Ten flying coins start now, and 500 coins are added 1 s later.
	/// </summary>
	public void applyFinalReward(Transform tr)
	{
		this.showFlyCoins(10, tr);
		this.StartCoroutine(this.scheduledIncreasePrize(1f, 500));
	}

	private IEnumerator scheduledIncreasePrize(float t, int val)
	{
		yield return new WaitForSeconds(t);
		this.increaseCoins(val);
	}

	/// <summary>
	/// True while the starting world comes before the last entry in worlds; with 4 worlds, indices
	/// 0 to 2 give true.
	/// </summary>
	protected bool hasMoreLevels()
	{
		return this.playerVals.getStartWorldIndex() < (this.currentEnvironment.worlds.Length - 1);
	}

	/// <summary>
	/// For the intro, only the first of skipIntro and this call runs the main-screen steps; here
	/// they use 1 s and 2 s delays. For the outro, it returns to the park with treasures focused
	/// and lifts the black after 0.5 s.
	/// </summary>
	public void handleIntroDone(bool outro)
	{
		if (!outro)
		{
			if (!this.introSkipped)
			{
				this.guiController.startScreen.showLogo();
				this.StartCoroutine(this.scheduledShowMain(1f));
				this.StartCoroutine(this.scheduledShowNormalPlayer(2f));
				this.introSkipped = true;
				this.initLeaderboards();
			}
		}
		else
		{
			this.followCamera.resetForMain();
			this.openTreasures();
			this.StartCoroutine(this.scheduledHideBlack(0.5f));
		}
	}

	private IEnumerator scheduledResetCamera(float t)
	{
		yield return new WaitForSeconds(t);
		this.followCamera.resetForMain();
	}

	protected IEnumerator scheduledShowNormalPlayer(float t)
	{
		yield return new WaitForSeconds(t);
		this.currentEnvironment.setNormalPlayerPosition();
	}

	private IEnumerator scheduledShowMain(float t)
	{
		yield return new WaitForSeconds(t);
		this.showMain();
	}

	/// <summary>
	/// The camera normally follows the target. In BOSS_ESCAPE only its destination x is updated,
	/// while the constant move from startBossEscape drives it.
	/// </summary>
	public void onMove(Transform target)
	{
		if (this.shouldFollowPlayer())
		{
			this.followCamera.updateToPos(target.position, false);
		}
		else
		{
			this.followCamera.setDestX(target.position.x);
		}
	}

	public void startBossEscape()
	{
		this.followCamera.constantMove(1.75f);
	}

	protected bool shouldFollowPlayer()
	{
		return !(this.currentEnvironment.getCurrentState() == EnvironmentState.BOSS_ESCAPE);
	}

	public void updateCurrentGold(int gold)
	{
		this.guiController.updateCoinsGame(gold, false);
	}

	/// <summary>
	/// Refreshes the menu coins together with the daily income, and pulses the daily label whenever
	/// income is not zero.
	/// </summary>
	public void updateTotalGold()
	{
		int inc = getDailyIncome();
		this.guiController.updateCoinsMenu(this.playerVals.getTotalCoins(), inc, false);
		if (inc != 0)
		{
			this.guiController.coinsMenu.punchDaily();
		}
	}

	/// <summary>
	/// The income arrows refresh while the start screen is visible. The coin total and the
	/// coins-ready sound apply only in the END and MAIN_MENU states, and the end screen shows the
	/// new income when it is open.
	/// </summary>
	public void handleTreasureBuildingWorkDone(TreasureBuilding tres)
	{
		if (this.guiController.startScreen.isVisible())
		{
			this.checkShowIncomes(this.guiController.startScreen.getCurrentTreasure());
		}

		if (this.currentState == GameState.END || this.currentState == GameState.MAIN_MENU)
		{
			GameEngine.instance.updateTotalGold();
			SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.COINS_READY);
		}
		if (this.guiController.getCurrentScreen() == GUIScreen.END_GAME)
		{
			this.guiController.endScreen.showNewIncome();
		}
	}

	public void updateTotalGold(int gold, bool bring = false)
	{
		this.guiController.updateCoinsMenu(gold, this.getDailyIncome(), bring);
	}

	/// <summary>
	/// The state switches to MAIN_MENU at once, but the environment is rebuilt 0.3 s later under a
	/// black fade. Clearing needRecreateHouse here ends the after-run routing in backFromShop and
	/// showFirstIncome.
	/// </summary>
	public void backToMain()
	{
		currentState = GameState.MAIN_MENU;
		this.guiController.showBlack(false, true);
		this.guiController.hideCurrentScreen();
		this.StartCoroutine(this.scheduledInitEnvWithoutStart(0.3f));
		this.needRecreateHouse = false;
		if (SoundEngine.getInstance().isMusicStopped())
		{
			SoundEngine.getInstance().playMusic(MusicType.DEFAULT);
		}
		this.allowExit(true);
	}

	public void openOutfit()
	{
		this.showMap();
	}

	public void openBook()
	{
		this.guiController.showScreen(GUIScreen.TREASURES);
	}

	/// <summary>
	/// Converts the world position to screen space with the first game camera before handing it to
	/// the GUI.
	/// </summary>
	public void showGold(Vector3 pos, int val)
	{
		pos = this.followCamera.cameras[0].WorldToScreenPoint(pos);
		guiController.showCoinsCollected(val, pos);
	}

	/// <summary>
	/// The bar shows energy as a fraction of the maximum; 30 of 120 gives 0.25.
	/// </summary>
	public void updateCurrentEnergy(float energy, float maxEnergy, bool punch = false)
	{
		this.guiController.updateBar(energy/maxEnergy, punch);
	}

	private void handlePausing()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
		}
	}

	/// <summary>
	/// Resets the bar, the score and the run gold. When a best score exists, the princess threshold
	/// is the current score plus 10 to 30; otherwise it is 0, so a first run starting at score 0
	/// waits until the score goes above 0. showFirstHelp fires only if the score already exceeds
	/// the threshold.
	/// </summary>
	protected void initGUI()
	{
		this.guiController.updateBar(1f);
		this.guiController.showScreen(GUIScreen.IN_GAME);
		this.guiController.updateScore(this.currentEnvironment.getCurrentScore());
		this.updateCurrentGold(0);
		this.nextPrincessScore = this.playerVals.getBestScore() > 0 ? this.currentEnvironment.getCurrentScore() + 10 + (int)(UnityEngine.Random.value*20) : 0;
		if (this.shouldShowPrincess())
		{
			guiController.inGameScreen.showFirstHelp();
		}
	}
	
	/// <summary>
	/// Every scoring event refreshes the score label and may show a princess hint, which moves the
	/// threshold.
	/// </summary>
	public void onScore()
	{
		this.guiController.updateScore(this.currentEnvironment.getCurrentScore());
		if (this.shouldShowPrincess())
		{
			guiController.inGameScreen.showPrincessHelp();
		}
	}

	/// <summary>
	/// Fires only while the score is above the threshold and below 1200, and then moves the
	/// threshold 10 to 30 past the current score. Example: threshold 25 and score 26 give true, and
	/// the new threshold falls between 36 and 56.
	/// </summary>
	protected bool shouldShowPrincess()
	{
		int score = this.currentEnvironment.getCurrentScore();
		bool res = false;
		if (score > this.nextPrincessScore && score < 1200)
		{
			res = true;
			this.nextPrincessScore = score + 10 + (int)(UnityEngine.Random.value * 20);
		}
		return res;
	}

	public void setCutSceneFocus()
	{
		GameEngine.instance.followCamera.setCameraDelta(CameraDeltas.CUT_SCENE, false);
	}

	public void onExplode(DynamiteItem item)
	{
		SoundEngine.getInstance().playEnvironmentEffect(item.explosionEffect);
		this.followCamera.playShake();
		this.currentEnvironment.handleDynamiteExploded(item);
	}

	/// <summary>
	/// Needs the per-run allowance, a ready video or ads removed, and a layout that is not TV.
	/// </summary>
	protected bool canContinue()
	{
		return this.canCont && (this.adsManager.hasVideo() || (bool)this.playerVals.adsRemoved) && !this.isTV();
	}

	/// <summary>
	/// Pauses the continue screen before the purchase flow starts.
	/// </summary>
	public void buyNoAds()
	{
		this.guiController.endScreen.continueScr.pause();
		if (this.purchaser.IsInitialized())
		{
			this.purchaser.buyNonConsumable(ProductsNonConsumable.REMOVE_ADS);
		}
	}


	/// <summary>
	/// offerContinue only controls whether the end screen offers a continue. When it is false, the run
	/// is final: the session count goes up and scores are saved and submitted.
	/// </summary>
	protected void handleFinalEnd(bool offerContinue)
	{
		// Setting needRecreateHouse sends later shop and income navigation back through the end
		// screen until backToMain clears it.
		this.needRecreateHouse = true;
		this.currentState = GameState.END;
		int curScore = this.currentEnvironment.getCurrentScore();
		if (curScore > this.playerVals.getBestScore())
		{
			this.playerVals.setBestScore(curScore);
		}

		int last;
		int next;
		float prog = this.currentEnvironment.getProgressFactor(out last, out next);
		// Found treasures become stored chests before the count is read. The list is cleared only
		// after the end screen and analytics, so this run's chests are counted exactly once.
		this.playerVals.addNewChests(this.foundTreasures);
		int countChests = this.playerVals.getChestsToOpen().Count;
		Debug.Log("End progress: "+prog+" "+last+" "+next);
		// The second-to-last argument is true only when no chests are waiting and no battery
		// upgrade has been bought.
		this.guiController.showEnd(curScore, this.playerVals.getBestScore(), 
			currentEnvironment.getCoins(), prog, this.currentEnvironment.getCurrentWorldIndex(), last, next,
			countChests,
			countChests == 0 && !this.playerVals.hasUpgradedBattery(),
			offerContinue);
		AnalyticsManager.reportGameOver(currentEnvironment.getStartingWorldIndex(), curScore, this.playerVals.getBestScore(), 
			currentEnvironment.getCoins(), this.playerVals.getTotalCoins(), sessionPlays, currentEnvironment.getCurrentWorldIndex(), this.getCurrentPlayerData().playerId,
			this.playerVals.getTreasuresNumber(), this.playerVals.getTotalDigs());

		
		this.foundTreasures.Clear();
		this.followCamera.stopTracking();	
		if (!offerContinue)
		{
			this.sessionPlays ++;
			this.submitScores(1f);
		}

		// diedWorld lets the next showMap scroll to where this run ended; culling is turned back
		// on 1.8 s later.
		this.diedWorld = this.currentEnvironment.getCurrentWorldIndex();
		this.StartCoroutine(this.scheduledSetCullPools(1.8f));
	}

	private IEnumerator scheduledSetCullPools(float t)
	{
		yield return new WaitForSeconds(t);
		this.setCullingPools(true);
	}

	/// <summary>
	/// With ads on, shows an interstitial if one is ready, and then caches the next one in either
	/// case.
	/// </summary>
	public void showInterstitialIfNeeded()
	{
		if (!(bool)this.playerVals.adsRemoved)
		{
		    if (this.adsManager.hasInterstitial())
		    {
		        this.adsManager.showInterstitialIfNeeded();
		    }
		    this.adsManager.cacheInterstitial();
		}
	}

	/// <summary>
	/// Adds the run to the totals first, so the level bar, the leaderboard totals and the delayed
	/// coin display all include it. The coin value is captured now and shown after
	/// updateCoinsTimeout seconds, but only if the state is MAIN_MENU or END by then.
	/// </summary>
	public void submitScores(float updateCoinsTimeout)
	{
		this.savePlayerVals();
		this.updateLevelBar();
		this.StartCoroutine(this.scheduledUpdateTotalCoins(this.playerVals.getTotalCoins(), updateCoinsTimeout));
		LeaderboardsAccessor.instance.submitScore(LeaderboardType.SCORE, (long)this.playerVals.getBestScore());
		LeaderboardsAccessor.instance.submitScore(LeaderboardType.TOTAL, (long)this.playerVals.getTotalDigs());
		int bestLev = this.playerVals.getBestLevel();
		Debug.Log("BEst level: "+bestLev);
		LeaderboardsAccessor.instance.submitScore(LeaderboardType.LEVEL, (long)bestLev);
	}

	/// <summary>
	/// canContinue is read before canCont is cleared, so this death may still offer a continue and
	/// a later death in the same run cannot. Without ads removed, a video is cached when none is
	/// ready.
	/// </summary>
	public void handleDied()
	{
		SoundEngine.getInstance().stopMusic();
		this.handleFinalEnd(this.canContinue());
		this.canCont = false;
        if (!(bool)this.playerVals.adsRemoved && !this.adsManager.hasVideo())
        {	
            this.adsManager.cacheVideo();
        }
    }

	/// <summary>
	/// With ads removed, the run continues at once. Otherwise the video plays with videoType
	/// CONTINUE, onVideoWatched continues the run, and the next video is cached right after the
	/// request.
	/// </summary>
	public void performContinue()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		if ((bool)this.playerVals.adsRemoved)
		{
			this.handleContinue();
		}
		else
		{
			this.guiController.endScreen.continueScr.pause();
			this.videoType = VideoType.CONTINUE;
			AnalyticsManager.reportVideo(0);
			this.adsManager.showVideo();
			this.adsManager.cacheVideo();
		}
		AnalyticsManager.reportContinue(this.currentEnvironment.getCurrentScore(), this.getCurrentPlayerData().playerId, (bool)this.playerVals.adsRemoved);
	}

	public void watchVideoForMoney()
	{
		if (this.adsManager.hasVideo())
		{
			AnalyticsManager.reportVideo(1);
			this.videoType = VideoType.MONEY;
			this.adsManager.showVideo();
			this.adsManager.cacheVideo();
		}
	}

	/// <summary>
	/// Any videoType other than CONTINUE pays moneyForVideo, that is 50 coins.
	/// </summary>
	protected void onVideoWatched()
	{
		Debug.Log("On video watched: "+this.videoType+" "+Time.time);
		if (this.videoType == VideoType.CONTINUE)
		{
			this.handleContinue();
		}
		else
		{
			this.onMoneyAdded(this.moneyForVideo);
		}
	}

	/// <summary>
	/// Keeps the current environment, score and run coins and spawns a fresh player, then waits for
	/// a tap as a normal start does. checkNewRows runs last, after the new player exists.
	/// </summary>
	protected void handleContinue()
	{
		this.guiController.updateBar(1f);
		this.guiController.showScreen(GUIScreen.IN_GAME);
		this.guiController.updateScore(this.currentEnvironment.getCurrentScore());
		this.updateCurrentGold(this.currentEnvironment.getCoins());

		ShopPlayer selected = this.getCurrentPlayerData();
		this.currentEnvironment.spawnNewPlayer(this.playerPrefab, selected);
		this.currentEnvironment.getCurrentPlayer().turnLight(true);
		this.followCamera.updateToPos(this.currentEnvironment.getCurrentPlayer().transform.position, true);
		this.currentState = GameState.WAIT_FOR_TAP;
		this.guiController.inGameScreen.showTutorial();
		this.guiController.showBlack(false, false);
		SoundEngine.getInstance().playMusic(this.currentEnvironment.getCurrentWorld().levelMusic);
		this.currentEnvironment.checkNewRows();
	}

	/// <summary>
	/// Adds the run's coins to total coins and the run's score to total digs. It then saves
	/// checkpoints and rebuilds the house features from the current income.
	/// </summary>
	protected void savePlayerVals()
	{
		this.playerVals.increaseTotalCoins(this.currentEnvironment.getCoins());
		this.playerVals.increaseTotalDigs(this.currentEnvironment.getCurrentScore());
		this.playerVals.saveUnlockedCheckpoints();
		this.prepareHouse();
	}

	/// <summary>
	/// Moves to the nearest building left of the camera, and sets each arrow by whether another
	/// building lies beyond the target. With no building on the left, the treasure info is cleared
	/// and the income arrows are checked from the origin. Park heroes move in both cases.
	/// </summary>
	public void scrollLeft()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		TreasureBuilding tb = null;
		Transform t = this.park.getNearestBuildingOnLeft(this.followCamera.transform.position.x);
		if (t != null)
		{
			this.followCamera.scrollToX(t.transform.position.x);
			Transform tt = this.park.getNearestBuildingOnLeft(t.transform.position.x);
			this.showLeftArrow(tt != null);
			tt = this.park.getNearestBuildingOnRight(t.transform.position.x);
			this.showRightArrow(tt != null);
			tb = t.GetComponent<TreasureBuilding>();
			this.guiController.updateForTreasure(tb);
		
		}
		else
		{
			this.guiController.updateForTreasure(null);
		}
		this.checkShowIncomes(tb);
		this.park.moveHeroes();
	}

	/// <summary>
	/// The building selected on the start screen is collected through getCoinFromTreasure. For any
	/// other building, handleCoinsGet runs before decreaseCoins, so its analytics report the amount
	/// from before collection.
	/// </summary>
	public void getCoinsFromTreasure(TreasureBuilding build)
	{
		if (build == this.guiController.startScreen.getCurrentTreasure())
		{
			this.getCoinFromTreasure();
		}
		else
		{
			int val = build.getCoinsToGet();
			this.showFlyCoins(val, build.getCurrentBag());
			this.handleCoinsGet(build);
			build.decreaseCoins(val);
			this.playerVals.increaseTotalCoins(val);
			SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
			this.updateTotalGold(this.playerVals.getTotalCoins(), true);
			this.guiController.startScreen.spawnCoin(build.dailyIncomePosition.position, val);
		}
	}

	/// <summary>
	/// coinsCollected rises only after the checks, so the first collection of a session never shows
	/// the upgrade info. Example: a second collection from treasure 0, with 2 owned and the info
	/// not yet shown, schedules the info after 0.7 s. Otherwise, owning more than one treasure
	/// schedules a review prompt.
	/// </summary>
	protected void handleCoinsGet(TreasureBuilding build)
	{
		AnalyticsManager.reportIncomeGet(build.treasureId, build.getCoinsToGet());
		if (build.treasureId == 0 && !this.playerVals.shownUpgradeInfo() && this.shouldShowUpgradeInfo())
		{
			this.StartCoroutine(this.scheduledShowUpgrade(0.7f));
		}
		else if (this.playerVals.getTreasuresNumber() > 1)
		{
			this.StartCoroutine(this.scheduledShowRate(0.7f));
		}
		this.coinsCollected ++;
	}

	/// <summary>
	/// The review prompt opens only if, after the delay, no daily income is waiting and the
	/// main-menu start screen is still shown.
	/// </summary>
	private IEnumerator scheduledShowRate(float time)
	{
		yield return new WaitForSeconds(time);
		if (this.getDailyIncome() == 0 && this.guiController.getCurrentScreen() == GUIScreen.START && this.currentState == GameState.MAIN_MENU)
		{
			NPBinding.Utility.RateMyApp.AskForReview();
		}
	}

	protected bool shouldShowUpgradeInfo()
	{
		return this.coinsCollected > 0 && this.playerVals.getOwnedTreasures(0) < firstLevelUpgrade;
	}

	private IEnumerator scheduledShowUpgrade(float time)
	{
		yield return new WaitForSeconds(time);
		Debug.Log("WILL SHOW INFO: "+Time.time+" "+this.currentState);
		// Checked again after the delay; the info is marked as shown only when it is actually
		// displayed.
		if (this.guiController.getCurrentScreen() == GUIScreen.START && this.currentState == GameState.MAIN_MENU)
		{
			this.playerVals.setShownUpgradeInfo();
			this.guiController.showUpgradeInfo();
			SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.CHECKPOINT);
		}
	}

	/// <summary>
	/// Uses the start screen's coin amount. handleCoinsGet reads the building before
	/// handleTreasureCoinsGet updates it.
	/// </summary>
	public void getCoinFromTreasure()
	{
		int val = this.guiController.startScreen.getCurrentCoins();
		this.playerVals.increaseTotalCoins(val);
		this.handleCoinsGet(this.guiController.startScreen.getCurrentTreasure());
		this.showFlyCoins(val, this.guiController.startScreen.getCurrentTreasure().getCurrentBag());

		this.guiController.startScreen.handleTreasureCoinsGet(val);
		SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
		this.updateTotalGold(this.playerVals.getTotalCoins(), true);
	}

	/// <summary>
	/// Limits the coin sprites to 1 to 10: 250 coins show 10 and 0 shows 1. Nothing happens without
	/// a bag.
	/// </summary>
	protected void showFlyCoins(int val, CoinsBag bag)
	{
		if (bag != null)
		{
			val = Mathf.Clamp(val, 1, 10);
			this.showFlyCoins(val, bag.transform, true);
		}
	}


	/// <summary>
	/// Starts one coin per unit, 0.05 s apart, so 10 coins span 0.45 s.
	/// </summary>
	public void showFlyCoins(int val, Transform tr, bool castToGui = true)
	{
		float delay = 0.05f;
		float time = 0f;
		for (int i = 0; i < val; i++)
		{
			this.StartCoroutine(this.scheduledFlyCoin(time, tr.position, castToGui));
			time += delay;
		}
	}

	/// <summary>
	/// startPos is copied when the coin is scheduled, so the source moving later does not change
	/// it. With castToGui, the world point is projected through the first game camera and back out
	/// through the GUI camera, which places the coin over the object on screen. Each coin flies for
	/// 0.5 s to a point just right of the coins label.
	/// </summary>
	private IEnumerator scheduledFlyCoin(float time, Vector3 startPos, bool castToGui = true)
	{
		yield return new WaitForSeconds(time);
		Vector3 pos = startPos;
		if (castToGui)
		{
			Vector3 screenPos = this.followCamera.cameras[0].WorldToScreenPoint(startPos);
			pos = this.guiController.guiCamera.ScreenToWorldPoint(screenPos);
		}
		GameObject go = Instantiate(this.guiController.flyingCoinPrefab, pos, Quaternion.identity) as GameObject;
		FlyingCoin fc = go.GetComponent("FlyingCoin") as FlyingCoin;
		fc.transform.localScale = this.guiController.flyingCoinPrefab.transform.localScale;
		fc.flyTo(this.guiController.coinsMenu.coinsLabel.transform.position + new Vector3(1f, 0, -0.1f), 0.5f);
	}

	public void increaseCoins(int val)
	{
		this.playerVals.increaseTotalCoins(val);
		this.updateTotalGold(this.playerVals.getTotalCoins(), true);
	}

	/// <summary>
	/// Updating prevNearest keeps updateViewToFocusedBuilding from repeating the same refresh.
	/// </summary>
	protected void focusTreasure(TreasureBuilding build)
	{
		this.followCamera.scrollToX(build.transform.position.x);
		Transform t = this.park.getNearestBuildingOnLeft(build.transform.position.x);
		this.showLeftArrow(t != null);
		t = this.park.getNearestBuildingOnRight(build.transform.position.x);
		this.showRightArrow(t != null);
		
		this.guiController.updateForTreasure(build);
		this.checkShowIncomes(build);
		this.prevNearest = build.transform;
	}

	/// <summary>
	/// Mirrors scrollLeft toward the right, starting from the camera's x.
	/// </summary>
	public void scrollRight()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		Transform t = this.park.getNearestBuildingOnRight(this.followCamera.transform.position.x);
		TreasureBuilding tb = null;
		if (t != null)
		{
			this.followCamera.scrollToX(t.transform.position.x);
			Transform tt = this.park.getNearestBuildingOnLeft(t.transform.position.x);
			this.showLeftArrow(tt != null);
			tt = this.park.getNearestBuildingOnRight(t.transform.position.x);
			this.showRightArrow(tt != null);
			tb = t.GetComponent<TreasureBuilding>();
			this.guiController.updateForTreasure(tb);
		}
		else
		{
			this.guiController.updateForTreasure(null);
		}
		this.checkShowIncomes(tb);
		this.park.moveHeroes();
	}

	/// <summary>
	/// A null building checks both sides from the origin.
	/// </summary>
	protected void checkShowIncomes(TreasureBuilding build)
	{
		Vector3 pos = build != null ? build.transform.position : Vector3.zero;

		bool hasIncome = this.checkIncomesOnLeft(pos);
		this.guiController.startScreen.showIncomeOnLeft(hasIncome);
		hasIncome = this.checkIncomesOnRight(pos);
		this.guiController.startScreen.showIncomeOnRight(hasIncome);
	}

	protected bool checkIncomesOnLeft(Vector3 p)
	{
		return this.park.checkIncomesAvailableOnLeft(p);
	}

	protected bool checkIncomesOnRight(Vector3 p)
	{
		return this.park.checkIncomesAvailableOnRight(p);
	}

	protected void showLeftArrow(bool flag)
	{
		this.guiController.startScreen.showLeft(flag);
	}

	protected void showRightArrow(bool flag)
	{
		this.guiController.startScreen.showRight(flag);
	}

	public bool hasTreasureOnLeft()
	{
		Transform t = this.park.getNearestBuildingOnLeft(this.followCamera.transform.position.x);
		return t != null;
	}

	public bool hasTreasureOnRight()
	{
		Transform t = this.park.getNearestBuildingOnRight(this.followCamera.transform.position.x);
		return t != null;
	}
		
	public int getDailyIncome()
	{
		return this.getParkIncome();
	}

	/// <summary>
	/// Sums playerDiscount over unlocked characters, or over all characters when the all-characters
	/// flag is set. Two unlocked characters with discounts of 5 and 10 give 15.
	/// </summary>
	public int getLiftDiscount()
	{
		List<int> ids = this.playerVals.getUnlockedCharactersIds();
		int res = 0;
		for (int i = 0; i < this.playerPrefabs.Count; i++)
		{
			if (ids.Contains(this.playerPrefabs[i].playerId) || (bool)this.playerVals.allCharsUnlocked)
			{
				res += this.playerPrefabs[i].playerDiscount;
			}
		}
		return res;
	}

	protected int getParkIncome()
	{
		return this.park.getBuildingsIncome();
	}

	/// <summary>
	/// Owned counts map to building levels: 0 to 2 is level 0, 3 to 9 is level 1, and 10 or more is
	/// level 2; 4 owned shows level 1. With allTreasures set, every building is shown first and the
	/// owned ones then get their levels.
	/// </summary>
	public void updateTreasuresBuildings()
	{
		Dictionary<int, int> data = playerVals.getTreasuresData();
		var enume = data.GetEnumerator();
		if ((bool) this.playerVals.allTreasures)
		{
			this.park.showAllBuildings();
		}
		while (enume.MoveNext())
		{
			int key = enume.Current.Key;
			int val = enume.Current.Value;
			int level = 0;
			if (val >= secondLevelUpgrade)
				level = 2;
			else
			if (val >= firstLevelUpgrade)
				level = 1;
			this.park.showBuilding(key, level, val);
		}
	}

	/// <summary>
	/// Null entries in the park list are skipped.
	/// </summary>
	public int getUnlockedBuildingsNumber()
	{
		int res = 0;
		for (int i = 0; i < this.park.buildings.Count; i++)
		{
			if (this.park.buildings[i] != null && this.park.buildings[i].isUnlocked())
			{
				res ++;
			}
		}
		return res;
	}

	public int getBuildingsNumber()
	{
		return this.park.buildings.Count;
	}

	public void showLeftIncome()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		TreasureBuilding build = this.park.getLeftIncomeBuilding();
		if (build != null)
		{
			this.focusTreasure(build);
		}
	}

	public void showRightIncome()
	{
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
		TreasureBuilding build = this.park.getRightIncomeBuilding();
		if (build != null)
		{
			this.focusTreasure(build);
		}
	}

	/// <summary>
	/// Does nothing while the more-coins or options overlay is open. After a run, openTreasures
	/// leads back to the park, and the income building is focused afterwards only when no new
	/// building is pending. Otherwise the main screen is shown if needed before the focus.
	/// </summary>
	public void showFirstIncome()
	{
		if (this.guiController.moreCoinsScreen.isVisible() || 
			this.guiController.options.isVisible())
			return;
		TreasureBuilding build = this.park.getFirstBuildingWithIncome();
		if (build != null)
		{
			if (this.needRecreateHouse)
			{
				bool focusIncomeBuilding = false;
				if (this.newBuildingId == -1)
				{
					focusIncomeBuilding = true;
				}
				this.openTreasures();
				if (focusIncomeBuilding)
				{
                    this.StartCoroutine(this.scheduledFocus(0.0f, build));
				}
			}
			else
			{
				if (this.guiController.getCurrentScreen() != GUIScreen.START)
				{
					this.showMain();
				}
				this.StartCoroutine(this.scheduledFocus(0.0f, build));
			}
		}
	}

	/// <summary>
	/// Focuses after 0.31 s, just after backToMain's 0.3 s rebuild, so the start screen is back
	/// first. The new building comes first, then the first building with income; if neither exists,
	/// the general info is shown.
	/// </summary>
	public void openTreasures()
	{
		this.backToMain();

		if (this.newBuildingId != -1)
		{
			TreasureBuilding tr = this.park.getBuilding(this.newBuildingId);
            this.StartCoroutine(this.scheduledFocus(0.31f, tr));
			this.newBuildingId = -1;
		}
		else
		{
			TreasureBuilding build = this.park.getFirstBuildingWithIncome();
			if (build != null)
			{
				this.StartCoroutine(this.scheduledFocus(0.31f, build));
			}
			else
			{
				this.StartCoroutine(this.scheduledShowMainInfo(0.31f));
			}
		}
	}

	protected IEnumerator scheduledShowMainInfo(float t)
	{
		yield return new WaitForSeconds(t);
		this.guiController.updateForTreasure(null);
	}

	private IEnumerator scheduledFocus(float time, TreasureBuilding tres)
	{
		yield return new WaitForSeconds(time);
		this.focusTreasure(tres);
	}

	/// <summary>
	/// Relies on the park returning a building near the camera, then focuses it the same way
	/// focusTreasure does and moves the heroes.
	/// </summary>
	public void focusNearestBuilding()
	{
		Transform p = this.park.getNearestBuilding(this.followCamera.transform.position.x);
		TreasureBuilding build = p.GetComponent<TreasureBuilding>();
		this.followCamera.scrollToX(p.position.x);
		Transform t = this.park.getNearestBuildingOnLeft(p.position.x);
		this.showLeftArrow(t != null);
		t = this.park.getNearestBuildingOnRight(p.position.x);
		this.showRightArrow(t != null);
		this.guiController.updateForTreasure(build);
		this.checkShowIncomes(build);
		this.prevNearest = p;
		this.park.moveHeroes();
	}

	/// <summary>
	/// With timeScale at 0, coroutines waiting on WaitForSeconds stop until resume restores it.
	/// </summary>
	public void handlePause()
	{
		Time.timeScale = 0f;
		this.guiController.pauseScreen.show();
	}

	/// <summary>
	/// resume must run before backToMain, because backToMain's 0.3 s WaitForSeconds does not
	/// advance while time is stopped.
	/// </summary>
	public void backFromPause()
	{
		this.followCamera.goTo(CameraPosition.INITIAL, 0f);
		this.followCamera.reset();
		this.currentState = GameState.MAIN_MENU;
		this.playerVals.setStartingLevel(0, 0);
		this.updateEnv(false);
		this.guiController.showScreen(GUIScreen.START);

		this.resume();
		this.backToMain();
		SoundEngine.getInstance().playMusic(MusicType.DEFAULT);
	}

	public void resume()
	{
		this.guiController.pauseScreen.hide();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Refreshes the arrows and info only when the building nearest the camera has changed since
	/// the last focus.
	/// </summary>
	public void updateViewToFocusedBuilding()
	{
		Transform p = this.park.getNearestBuilding(this.followCamera.transform.position.x);

		if (p != this.prevNearest)
		{
			TreasureBuilding build = p.GetComponent<TreasureBuilding>();
			Transform t = this.park.getNearestBuildingOnLeft(p.position.x);
			this.showLeftArrow(t != null);
			t = this.park.getNearestBuildingOnRight(p.position.x);
			this.showRightArrow(t != null);
			this.guiController.updateForTreasure(build);
			this.checkShowIncomes(build);
			this.prevNearest = p;
		}
	}

	public List<TreasureBuilding> getBuildingsList()
	{
		return this.park.buildings;
	}

	public Transform getFirstBuilding()
	{
		return this.park.getFirstBuilding();
	}

	public Transform getLastBuilding()
	{
		return this.park.getLastBuilding();
	}

	public void handleTreasureConsumed(int treasureId)
	{
		int ownedCount = this.getOwnedTreasuresNumber(treasureId);
		if (ownedCount > 0)
		{
			// When the treasure is already owned, it turns into a money chest (id -1). The chance
			// is 0.2 + ownedCount^0.3 / 15; for example, 1 owned gives about 0.27 and 5 owned about 0.30.
			// From 10 owned it always becomes money.
			if (UnityEngine.Random.value < this.moneyInChestProbability + Mathf.Pow(ownedCount, 0.3f) / 15f || ownedCount >= GameEngine.secondLevelUpgrade)
			{
				treasureId = -1;
			}
		}
		// The id after the money roll, possibly -1, is what gets stored for the run and shown in
		// the chest message.
		this.foundTreasures.Add(treasureId);
		this.guiController.showNewChestMessage(treasureId, this.playerVals.getOwnedTreasures(treasureId));

		SoundEngine.getInstance().playUIClip(UIClipType.TREASURE);
	}

	/// <summary>
	/// Money chests (-1) change nothing here. newBuildingId takes the id when
	/// increaseTreasuresNumber returns true, or, if it is still unset, when the new count reaches
	/// exactly 3 or 10. newLevel stays 0 unless the count equals one of those thresholds, and that
	/// value goes to showBuilding. Treasure-count achievements unlock at 1, 5 and 10, and at
	/// exactly 14.
	/// </summary>
	public void handleTreasureAchieved(int treasureId)
	{
		if (treasureId != -1 && this.playerVals.increaseTreasuresNumber(treasureId))
		{
			this.newBuildingId = treasureId;
		}
		if (treasureId != -1)
		{
			this.playerVals.saveTreasures();
			int newOwned = this.playerVals.getOwnedTreasures(treasureId);
			int newLevel = 0;
			if (newOwned == firstLevelUpgrade)
			{
				newLevel = 1;
				if (this.newBuildingId == -1)
				{
					this.newBuildingId = treasureId;
				}
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.TREASURE_LEVEL2);
			}
			if (newOwned == secondLevelUpgrade)
			{
				newLevel = 2;
				if (this.newBuildingId == -1)
				{
					this.newBuildingId = treasureId;
				}
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.TREASURE_LEVEL3);
			}
			if (this.newBuildingId != -1)
			{
				this.park.getBuilding(this.newBuildingId).setProduced();
			}
			this.park.showBuilding(treasureId, newLevel, newOwned);
			int treasCount = this.playerVals.getTreasuresNumber();
			LeaderboardsAccessor.instance.submitScore(LeaderboardType.TREASURES, (long)treasCount);
			if (treasCount >= 1)
			{
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.TREASURE_1);
			}
			if (treasCount >= 5)
			{
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.TREASURES_5);
			}
			if (treasCount >= 10)
			{
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.TREASURES_10);
			}
			if (treasCount == 14)
			{
				LeaderboardsAccessor.instance.unlockAchievement(AchievementType.ALL_TREASURES);
			}
			AnalyticsManager.reportTreasureAchieved(treasureId, newOwned);
		}
	}

	public void handleTreasuereTracking(Transform tr)
	{
		this.guiController.inGameScreen.showTrackTreasure(tr, this.currentEnvironment.getCurrentPlayer().transform);
	}

	/// <summary>
	/// Each call for a found id removes one copy and returns false. With [3, 3], the first two
	/// calls for 3 return false and the third returns true.
	/// </summary>
	public bool shouldPlaceTreasure(int treasureId)
	{
		if (!this.foundTreasures.Contains(treasureId))
		{
			return true;
		}
		else
		{
			this.foundTreasures.Remove(treasureId);
		}
		return false;
	}

	/// <summary>
	/// currentLevel is written through the out parameter, and both the GUI and upgradesManager
	/// follow it.
	/// </summary>
	protected void updateLevelBar()
	{
		float val = this.playerVals.getCurrentProgress(out currentLevel);
		Debug.Log("Has level and progress: "+currentLevel+" "+val+" "+Time.time);
		this.guiController.updateLevelBar(val, this.currentLevel);
		this.upgradesManager.updateToLevel(this.currentLevel);
	}

	public bool canBatteryUpgrade()
	{
		return this.upgradesManager.canBatteryUpgrade(this.currentLevel);
	}

	/// <summary>
	/// The price depends on the character's last battery upgrade, which starts from its
	/// initialBattery; debug mode makes it free. Short coins open the more-coins screen.
	/// </summary>
	public bool upgradeBattery(ShopPlayer pl)
	{
		int last = this.playerVals.getBatteryUpgradeForCharacter(pl.playerId, pl.initialBattery);
		int price = this.upgradesManager.getNextBatteryUpgradePrice(last);
		if ((bool) this.playerVals.debug)
		{
			price = 0;
		}
		Debug.Log("PRice: "+price+" "+pl.playerId);
		if (this.playerVals.getTotalCoins() >= price)
		{
			this.playerVals.decreaseCoins(price);
			this.updateTotalGold(this.playerVals.getTotalCoins(), false);
			this.playerVals.upgradeBattery(pl.playerId, pl.initialBattery);
			this.guiController.updateBattery();
			SoundEngine.getInstance().playUIClip(UIClipType.BATTERY_UPGRADE);
			return true;
		}
		else
		{
			this.addCoins();
		}
		return false;
	}
		
	public void onChestOpened()
	{
		AnalyticsManager.reportOpenChest(this.playerVals.getTotalDigs(), this.sessionPlays, this.playerVals.getTreasuresNumber(), this.playerVals.getTotalCoins());
	}

	protected IEnumerator scheduledPlayClip(float time, UIClipType clip)
	{
		yield return new WaitForSeconds(time);
		SoundEngine.getInstance().playUIClip(clip);
	}

	/// <summary>
	/// val is the total captured when the coroutine was scheduled, not the total when it fires.
	/// </summary>
	protected IEnumerator scheduledUpdateTotalCoins(int val, float time)
	{
		yield return new WaitForSeconds(time);
		if (this.currentState == GameState.MAIN_MENU || this.currentState == GameState.END)
		{
			this.updateTotalGold(val, false);
		}
	}

	/// <summary>
	/// Before the game has been finished, the boss energy bar appears; afterwards, only the
	/// gameplay camera delta is restored.
	/// </summary>
	public void handleTalkDone(WarningType wr)
	{
		this.guiController.showWarning(wr, 2f, false);
		if (!GameEngine.instance.playerVals.wasGameFinished())
        {
            this.guiController.inGameScreen.showEnemyBar();
		}
		else
		{
			GameEngine.instance.followCamera.setCameraDelta(CameraDeltas.GAMEPLAY, false);
		}
		this.currentEnvironment.resumeGameAfterBossTalk();
	}

	public void onSpecialTaken(Special special)
	{
		SoundEngine.getInstance().playEffectClip(GameplayEffect.FANFARE);
		this.guiController.showWarning(WarningType.NEW_OUTFIT, 2f, false);

		this.currentEnvironment.getCurrentPlayer().changeOutfit(Outfits.RABBIT);
	}

	public void setTimeScale(float f)
	{
		this.timeScaller.changeTimeScale(f, 0.05f);
	}

	public void onBossHurted(Boss bs)
	{
		this.guiController.inGameScreen.enemyBar.updateStripe(bs.getEnergyFactor());
	}

	/// <summary>
	/// Shows the defeat and slows time through timeScaller. 0.3 s later speed is restored and the
	/// death animation plays, and after a further 1 s the BOSS_DEFEATED cut scene starts. The end
	/// of that scene leads to handleGameFinished.
	/// </summary>
	public void onBossDied(Boss bs)
	{
		this.guiController.inGameScreen.enemyBar.updateStripe(bs.getEnergyFactor());
		this.guiController.inGameScreen.enemyBar.hide();
		this.currentEnvironment.onBossDied(bs);
		this.followCamera.focusPosition(bs.transform.position, CameraDeltas.BOSS_DEAD, false);
		this.timeScaller.changeTimeScale(0.1f, 0.05f);
		this.StartCoroutine(this.resumeGameAfterBossDied(0.3f));
		SoundEngine.getInstance().playEffectClip(GameplayEffect.APPLAUSE);
		SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.CHECKPOINT);
		this.guiController.hideCurrentScreen();
		this.guiController.showWarning(WarningType.BOSS_DEFEATED, 2f, false);
		SoundEngine.getInstance().stopMusic();
	}

	private IEnumerator resumeGameAfterBossDied(float t)
	{
		yield return new WaitForSeconds(t);
		this.timeScaller.changeTimeScale(1f, 0.05f);
		this.currentEnvironment.showBossDiedAnimation();
		this.StartCoroutine(this.scheduledShowCutScene(1f));
		this.deactivateTopScene();
		
	}

	private IEnumerator scheduledShowCutScene(float t)
	{
		yield return new WaitForSeconds(t);
		this.showCutScene(CutSceneType.BOSS_DEFEATED, false, this.onBossDefeatedScenePlayed);
	}

	/// <summary>
	/// In the gameplay states direction input is read, while the start screen checks taps on coin
	/// bags instead. The environment steps only in PLAYING or WAIT_FOR_TAP, so it holds still
	/// during how-to-play. Escape, the screenshot key and TV navigation are checked on every frame.
	/// </summary>
	void Update()
	{
		if (this.isPlaying() || this.isWaitingForTap() || this.isHowToPlay())
		{
			this.handleInput();
		}
		else
		if (this.guiController.getCurrentScreen() == GUIScreen.START)
		{
			this.handleTap();
		}
		this.handleEnvironment();
		this.handlePausing();
		this.handleExit();
		this.handleScr();
		if (this.isTV())
		{
			this.handleATVInput();
		}
	}

	public bool isTV()
	{
		return this.currentGuiType == GuiType.TV;
	}

	/// <summary>
	/// S saves Screenshot0.png, Screenshot1.png and so on at 3x size; the counter starts over when
	/// the app restarts.
	/// </summary>
	protected void handleScr()
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			Application.CaptureScreenshot("Screenshot" + this.screenNumber +".png", 3);
			this.screenNumber ++;
		}
	}

	/// <summary>
	/// Escape leaves the end screen or the map, and quits the app from the start screen; other
	/// screens ignore it.
	/// </summary>
	protected void handleExit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (this.guiController.getCurrentScreen() == GUIScreen.END_GAME)
			{
				this.backToMain();
			}
			else
			if (this.guiController.getCurrentScreen() == GUIScreen.MAP)
			{
				this.backFromMap();
			}
			else
			if (this.guiController.getCurrentScreen() == GUIScreen.START)
			{
				Application.Quit();
			}
		}
	}


	protected bool isWaitingForTap()
	{
		return this.currentState == GameState.WAIT_FOR_TAP;
	}

	protected bool isHowToPlay()
	{
		return this.currentState == GameState.HOW_TO_PLAY;
	}

	protected bool isPlaying()
	{
		return this.currentState == GameState.PLAYING;
	}

	protected void handleEnvironment()
	{
		if (this.isPlaying() || this.currentState == GameState.WAIT_FOR_TAP)
		{
			this.currentEnvironment.handleEnvironment();
		}
	}

	/// <summary>
	/// Resetting liftShowns lets the next restart show the lift again.
	/// </summary>
	public void showMain()
	{
		this.currentState = GameState.MAIN_MENU;
		this.guiController.showScreen(GUIScreen.START);
		this.guiController.updateBattery();
		this.preparePark();
		this.liftShowns = 0;
		this.updateTotalGold();
		this.checkShowIncomes(this.guiController.startScreen.getCurrentTreasure());
		if (SoundEngine.getInstance().isMusicStopped())
		{
			SoundEngine.getInstance().playMusic(MusicType.DEFAULT);
		}
		this.allowExit(true);
	}

	/// <summary>
	/// canCont is set again here. If checkpoint 1 of world 0 is unlocked, the map opens with
	/// showLift set; otherwise play begins at once in the current environment.
	/// </summary>
	public void startGame()
    {
		UnityEngine.Debug.Log("starting game");
		this.wasIntro = false;
        this.canCont = true;
		this.currentEnvironment.setNormalPlayerPosition();
		this.playClick();
		if (this.playerVals.isCheckpointUnlocked(0, 1))
		{
			this.showLift = true;
			this.showMap();
		}
		else
		{
			this.innerStartGame();
		}
		this.guiController.hideTreasureInfo();
		this.allowExit(false);
	}
	/// <summary>
	/// The shared start path once the environment is ready; the state is set before the camera move
	/// and the GUI setup.
	/// </summary>
	protected void innerStartGame()
	{
		this.handleGameplayStarted();
		this.followCamera.goTo(CameraPosition.PLAYING, 0.5f		);
		this.initGUI();
		SoundEngine.getInstance().playMusic(this.currentEnvironment.getCurrentWorld().levelMusic);
	}

	public void changeCamera()
	{
		this.followCamera.changeCamera();
	}

	public void skipHowToPlay()
	{
		this.guiController.howToPlay.hide();
		this.currentState = GameState.WAIT_FOR_TAP;
		this.guiController.inGameScreen.showTutorial();
	}

	/// <summary>
	/// ORs the input from all handlers. In WAIT_FOR_TAP the first press starts play and is also
	/// passed to the environment. In HOW_TO_PLAY a press may skip the screen, and the method
	/// returns before the other direction is read. If both directions fire in one waiting frame,
	/// left starts play and right goes straight to the environment.
	/// </summary>
	protected void handleInput()
	{
		bool left = false;
		bool right = false;
		bool leftHold = false;
		bool rightHold = false;
		for (int i = 0; i < this.inputHandlers.Count; i++)
		{
			left |= this.inputHandlers[i].leftPressed();
			right |= this.inputHandlers[i].rightPressed();
			leftHold |= this.inputHandlers[i].leftHold();
			rightHold |= this.inputHandlers[i].rightHold();
		}
		if (left)
		{
			if (this.isWaitingForTap())
			{
				this.currentState = GameState.PLAYING;
				this.guiController.inGameScreen.hideTutorial();
			}
			else
			if (this.isHowToPlay())
			{
				if (this.guiController.howToPlay.canBeSkipped())
				{
					this.skipHowToPlay();
				}
				return;
			}
			this.currentEnvironment.handlePress(Direction.LEFT);
		}
		if (right)
		{
			if (this.isWaitingForTap())
			{
				this.currentState = GameState.PLAYING;
				this.guiController.inGameScreen.hideTutorial();
			}
			else
			if (this.isHowToPlay())
			{
				if (this.guiController.howToPlay.canBeSkipped())
				{
					this.skipHowToPlay();
				}
				return;
			}
			this.currentEnvironment.handlePress(Direction.RIGHT);
		}
	}

	/// <summary>
	/// Casts a 100-unit ray from the first game camera through the mouse position, against layer 26
	/// only. The object hit is expected to carry a CoinsBag.
	/// </summary>
	protected void handleTap()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = GameEngine.instance.followCamera.cameras[0].ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray.origin, ray.direction, out hit, 100f, this.bagsMask))
			{
				CoinsBag bag = hit.collider.gameObject.GetComponent("CoinsBag") as CoinsBag;
				bag.handleClicked();
			}
		}
	}
	
	public void performBuyProduct(ProductsConsumable cons)
	{
		if (this.purchaser.IsInitialized())
		{
			AnalyticsManager.reportPurchase(cons.ToString());
			this.purchaser.buyConsumable(cons);
		}
	}

	public void onMoneyAdded(int val)
	{
		this.increaseCoins(val);
		SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
	}

	public bool shouldShowNowAds()
	{
		return !(bool)this.playerVals.adsRemoved && this.purchaser.IsInitialized() && this.playerVals.getBestScore() > 0;
	}

	/// <summary>
	/// REMOVE_ADS hides every no-ads prompt. ALL_CHARACTERS unlocks the roster and refreshes the
	/// shop, the heroes and the discount.
	/// </summary>
	public void onNonConsumablePurchased(ProductsNonConsumable product, int index, string ident = "")
	{
		AnalyticsManager.reportPurchase(product.ToString());
		if (product == ProductsNonConsumable.REMOVE_ADS)
		{
			this.playerVals.setAdsRemoved();
			this.guiController.startScreen.noAds.hide();
			this.guiController.endScreen.continueScr.setNoAds();
		}
		else if (product == ProductsNonConsumable.ALL_CHARACTERS)
        {
            this.playerVals.setAllCharactersUnlocked();
			this.guiController.shop.znizka.hide();
			this.guiController.shop.list.handleAllCharsUnlocked();
			this.updateParkHeroes();
			this.guiController.shop.updateLiftDiscount();
			SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
			LeaderboardsAccessor.instance.unlockAchievement(AchievementType.ALL_HEROES);
		}
	}

	public void onPurchaseFail(string mess)
	{
	}

	public void buyAllCharacters()
	{
		if (this.purchaser.IsInitialized())
		{
			this.purchaser.buyNonConsumable(ProductsNonConsumable.ALL_CHARACTERS);
		}
	}

	public void removeAds()
	{
		if (this.purchaser.IsInitialized())
		{
			this.purchaser.buyNonConsumable(ProductsNonConsumable.REMOVE_ADS);
		}
	}
		
	/// <summary>
	/// The no-ads button appears only when ads are not removed and the start screen is current; the
	/// all-characters price label is filled from the store.
	/// </summary>
	public void onInAppsInitialised()
	{
		this.guiController.moreCoinsScreen.init();
		this.guiController.options.showMoreCoins();
		if (!(bool)this.playerVals.adsRemoved && this.guiController.getCurrentScreen() == GUIScreen.START)
		{
			this.guiController.startScreen.showNoAds();
		}
		this.guiController.shop.allCharsPrice.Text = this.purchaser.getProductPrice(ProductsNonConsumable.ALL_CHARACTERS);
	}

	public void onPurchasesRestored()
	{
	}

	public void onPurchasesRestoredFailed()
	{
	}

	/// <summary>
	/// If the package checked is installed, the app link is tried through OpenFacebookPage;
	/// otherwise facebookUrl opens directly.
	/// </summary>
	public void showFacebook()
	{
		if (this.checkPackageAppIsPresent("com.facebook.katana"))
		{
			this.StartCoroutine(this.OpenFacebookPage());
		}
		else
		{
			Application.OpenURL(facebookUrl);
		}
	}

	/// <summary>
	/// Uses Android Java calls to get the package manager's installed packages, then compares each
	/// packageName with the given name.
	/// </summary>
	private bool checkPackageAppIsPresent(string package)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activityJO = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = activityJO.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", new object[]{0});
		int size = installedPackages.Call<int>("size");

		for (int i = 0; i < size; i++)
		{
			AndroidJavaObject packageInfo = installedPackages.Call<AndroidJavaObject>("get", new object[]{i});
			string installedName = packageInfo.Get<string>("packageName");
			if (installedName.CompareTo(package) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tries facebookApp first. After 1 s it falls back to facebookUrl if opening threw, or if the
	/// app did not pause in the meantime. If the app did pause, leftApp is reset instead.
	/// </summary>
	IEnumerator OpenFacebookPage()
	{
		bool hadException = false;
		try
		{
			Application.OpenURL(facebookApp);
		}
		catch(Exception)
		{
			hadException = true;
		}
		yield return new WaitForSeconds(1);
		if (hadException)
		{
			Application.OpenURL(facebookUrl);
		}
		else
		if (this.leftApp)
		{
			this.leftApp = false;
		}
		else
		{
			Application.OpenURL(facebookUrl); 
		}
	}

	void OnApplicationPause()
	{
		this.leftApp = true;
	}

	/// <summary>
	/// unlockFacebook makes the next regained focus unlock playerToUnlock.
	/// </summary>
	public void likeGame()
	{
		this.unlockFacebook = true;
		this.showFacebook();
	}

	/// <summary>
	/// Advances the building timers by the seconds elapsed since the stored quit time.
	/// </summary>
	protected void refreshTreasuresTimes()
	{
		float val = (float)playerVals.getTimeDiffFromLastQuit();
        Debug.Log("Seconds from last quit: " + val);
        this.park.updateTreasuresTimes(val);
	}

	/// <summary>
	/// Stores the building timers and the quit time so that refreshTreasuresTimes can advance them
	/// on the next launch.
	/// </summary>
	protected void OnApplicationQuit()
	{
		Debug.Log("Application QUIT");
		this.park.storeTreasuresTimes();
		this.playerVals.storeQuitTime();
		AnalyticsManager.reportQuit(Time.time, this.playerVals.getRunTime(), this.sessionPlays, 
			this.playerVals.getTotalDigs(), this.playerVals.getTotalCoins(), this.playerVals.getBestScore(), 
			this.playerVals.getTreasuresNumber());
	}

	/// <summary>
	/// Regaining focus first grants the pending unlock, if the character is not already unlocked,
	/// and then advances the building timers. Losing focus stores them together with the quit time,
	/// as OnApplicationQuit does.
	/// </summary>
	protected void OnApplicationFocus(bool flag)
	{
		if (flag)
		{
			if (this.unlockFacebook)
			{
				this.unlockFacebook = false;
				if (!this.playerVals.isCharacterUnlocked(this.playerToUnlock.playerId))
				{
					this.guiController.shop.znizka.hide();
					this.guiController.shop.list.refreshList();
					this.handlePlayerUnlocked(this.playerToUnlock.playerId);
					SoundEngine.getInstance().playUIClip(UIClipType.COINS_BAG);
					if (this.playerVals.getUnlockedCharactersNumber() == this.playerPrefabs.Count)
					{
						LeaderboardsAccessor.instance.unlockAchievement(AchievementType.ALL_HEROES);
					}
				}
			}
			this.refreshTreasuresTimes();
		}
		else
		{
			this.park.storeTreasuresTimes();
			this.playerVals.storeQuitTime();
		}
	}

	protected bool shouldHandleUISwipes()
	{
		return this.guiController.hasNavigableScreen();
	}

	/// <summary>
	/// Runs only when the GUI has a navigable screen. A swipe takes precedence over the arrow keys
	/// in the same frame, and at most one arrow key is read, in the order left, right, up, down.
	/// The joystick buttons are checked in either case.
	/// </summary>
	protected void handlingSwipe()
	{
		if (this.shouldHandleUISwipes())
		{
			MultiSwipeState st = this.multiSwpie.getSwipeState();
			if (st != MultiSwipeState.NONE)
			{
				Direction dir = this.mapSwipeState(st);
				this.handleDirectionMove(dir);
			}
			else
			{
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					this.handleDirectionMove(Direction.LEFT);
				}
				else
				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					this.handleDirectionMove(Direction.RIGHT);
				}
				else
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					this.handleDirectionMove(Direction.UP);
				}
				else
				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					this.handleDirectionMove(Direction.DOWN);
				}
			}
			this.handleJoystickInput();
		}	
	}

	protected void handleDirectionMove(Direction dir)
	{
		this.guiController.handleFocus(dir);
	}

	/// <summary>
	/// Any state not listed maps to LEFT; handlingSwipe calls this only when the state is not NONE.
	/// </summary>
	protected Direction mapSwipeState(MultiSwipeState st)
	{
		if (st == MultiSwipeState.LEFT)
		{
			return Direction.LEFT;
		}
		else
		if (st == MultiSwipeState.RIGHT)
		{
			return Direction.RIGHT;
		}
		else
		if (st == MultiSwipeState.UP)
		{
			return Direction.UP;
		}
		else
		if (st == MultiSwipeState.DOWN)
		{
			return Direction.DOWN;
		}
		return Direction.LEFT;
	}

	public void hideUpgradeInfo()
	{
		if (this.guiController.isUpgradeInfoVisible())
		{
			this.guiController.hideUpgradeInfo();
		}
	}

	protected void handleATVInput()
	{
		this.handlingSwipe();
		this.handleBack();
	}

	public void updateChars()
	{
		Debug.Log("Update chars!");
		this.guiController.shop.list.updateChars();
	}

	/// <summary>
	/// Pressing Jump activates the focused element, and both press and release block swipes for a
	/// short time so that the two inputs do not fire together.
	/// </summary>
	protected void handleJoystickInput()
	{
		if (Input.GetButtonDown("Jump"))
		{
			this.guiController.handlePress();
			this.multiSwpie.blockForTimeout();
		}
		else
		if (Input.GetButtonUp("Jump"))
		{
			this.multiSwpie.blockForTimeout();
		}
	}

	/// <summary>
	/// Cancel on the bare start screen, with no more-coins or options overlay open, is handled
	/// here; on any other screen it goes to the GUI's back handling.
	/// </summary>
	protected void handleBack()
	{
		if (Input.GetButtonDown("Cancel"))
		{
			Debug.Log("Handling cancel");
			if (this.guiController.startScreen.isVisible() && 
				!this.guiController.moreCoinsScreen.isVisible() && 
				!this.guiController.options.isVisible())
			{
				this.allowExit(true);
			}
			else
			{
				this.guiController.handleBack();
			}
		}
	}

	protected void allowExit(bool flag)
	{
	}

	private IEnumerator scheduledAllowExit(float time, bool flag)
	{
		yield return new WaitForSeconds(time);
	}

	public void addCoinsFromOptions()
	{
		this.guiController.options.hide();
		this.addCoins();
	}

	/// <summary>
	/// The rate dialog is always allowed; scheduledShowRate decides when to ask for it.
	/// </summary>
	public bool CanShowRateMyAppDialog() 
	{
		return true; 
	}

	public void OnBeforeShowingRateMyAppDialog() 
	{
		
	}
}
