/*
 * Forwards game events to the individual UI parts: progress and score bars, warnings, coin bars,
 * the end screen and treasure panels. It also tracks which entry of `screens` is current.
 * showScreen hides the old screen and stores it in prevScreen, which lets showPrevScreen switch
 * back. Directional input from handleFocus, handlePress and handleBack goes to the first visible
 * overlay in a fixed order: the end screen's chest screen, then more-coins, then options, then the
 * current screen. init sets up the map, shop and treasure screens from GameEngine.instance data
 * and switches platform-specific objects on or off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using GameToolkit.Localization;

public class GUIController : MonoBehaviour {
	
	/// <summary>
	/// Static and not readonly, so a change made anywhere applies to every user of these layer
	/// numbers.
	/// </summary>
	public static int GUI_LAYER = 12;
	public static int GUI_MASKED = 19;
	public InGameScreen inGameScreen;
	public CoinsBar coinsMenu;
	public CoinsBar coinsGame;
	public EndScreen endScreen;
	public StartScreen startScreen;
	public MapScreen mapScreen;
	public WarningScreen warningScreen;
	public ShopScreen shop;
	public TreasureInfoScreen treasureInfo;
	public HowToPlayScreen howToPlay;
	public TreasuresScreen treasuresScreen;
	/// <summary>
	/// Indexed by (int)GUIScreen, so the array order must follow the enum. currentScreenType
	/// becomes NONE after hideCurrentScreen and is still used as an index by hasNavigableScreen and
	/// the input handlers, so the array needs a slot for NONE too. That slot may be null.
	/// </summary>
	public GameScreen[] screens;

	/// <summary>
	/// Holds the enum's zero value until showScreen first assigns it.
	/// </summary>
	protected GUIScreen currentScreenType;
	protected GUIScreen prevScreen;

	public Camera guiCamera;
	public Camera[] guiCameras;

	public UIPanel blackPanel;

	public GameObject dailyIncomePrefab;

	public Material grayScaleMaterial;
	public Material blackMaterial;

		public GameObject flyingCoinPrefab;

	/// <summary>
	/// Counts the game ends that met the hire-hint condition in showEnd. The hint shows only on
	/// even counts (0, 2, 4…), so it appears at every second qualifying end.
	/// </summary>
	public int hireShown;

	public GameObject[] toMoveDown;
	public GameObject[] toMoveUp;

		public MoreCoinsScreen moreCoinsScreen;
	public OptionsScreen options;
		public Transform noAdsBut;

		public LocalizedText newChestLocal;

		public GameScreen pauseScreen;

		public GameScreen upgradeInfo;

	/// <summary>
	/// World-space shifts that positionElements applies only when iphonex is true: topDelta moves
	/// toMoveDown items down and bottomDelta moves toMoveUp items up.
	/// </summary>
	public float topDelta = 0.4f;
	public float bottomDelta = 0.3f;

	public GameObject[] iosElements;
	public GameObject[] androidElements;

	/// <summary>
	/// Order matters only for setPlatformElements, which runs last. The shop starts on the
	/// character that PlayerVals reports as selected. The start screen starts with no treasure.
	/// </summary>
	public void init() {
		mapScreen.init();
		shop.init( PlayerVals.instance.getSelectedCharacterId(), GameEngine.instance.playerPrefabs );
		startScreen.updateForTreasure( null );	
		treasuresScreen.init( GameEngine.instance.park.buildings );

		setPlatformElements();
	}

	protected void setPlatformElements() {
		// The flag is fixed at true, so every iOS element is activated and every Android element
		// is deactivated.
		bool iphone = true;

		//ios set here
		for(int i = 0; i < iosElements.Length; i++) {
			iosElements[i].SetActive(iphone);
		}

		//android set here
		for(int i = 0; i < androidElements.Length; i++) {
			androidElements[i].SetActive(!iphone);
		}
	}

	public bool isUpgradeInfoVisible() {
		return upgradeInfo != null && upgradeInfo.isVisible();
	}

	public void hideUpgradeInfo() {
		if(upgradeInfo != null) {
			upgradeInfo.hide();
		}
	}

	public void showUpgradeInfo() {
		if(upgradeInfo != null) {
			upgradeInfo.show();
		}
	}

	/// <summary>
	/// Every EZScreenPlacement child first recomputes its position from the screen. The iphonex
	/// offsets are applied afterwards, so they add to those fresh positions. With the default
	/// deltas, top items move down 0.4 units and bottom items move up 0.3 units.
	/// </summary>
	public void positionElements( bool iphonex ) {
		//first position at screen epr ratio
		EZScreenPlacement[] comps = transform.GetComponentsInChildren<EZScreenPlacement>();
		for(int i = 0; i < comps.Length; i++) {
			comps[i].PositionOnScreen();
		}

		if(iphonex) {
			for(int i = 0; i < toMoveDown.Length; i++) {
				toMoveDown[i].transform.position += Vector3.down * topDelta;
			}


			for(int i = 0; i < toMoveUp.Length; i++) {
				toMoveUp[i].transform.position += Vector3.up * bottomDelta;
			}

			// This uses a fixed 1-unit downward shift, separate from topDelta.
			noAdsBut.transform.position -= Vector3.up * 1f;
		}
	}

	/// <summary>
	/// The panel is re-initialised with the new building even if it is already open. show() runs
	/// only when it is hidden.
	/// </summary>
	public void showTreasureInfo( TreasureBuilding build ) {
		treasureInfo.init( build );
		if(!treasureInfo.isVisible()) {
			treasureInfo.show();
		}

		startScreen.hideLogo();

	}

	public void hideTreasureInfo() {
		if(treasureInfo.isVisible()) {
			treasureInfo.hide();
		}
	}

	public void updateBar( float val, bool punch = false ) {
		inGameScreen.updateBar( val );
		//shake!
		if(punch) {
			inGameScreen.punchBar();
		}
	}

	public void showWarning( WarningType type, float time, bool red = false ) {
		warningScreen.showWarning( type, time, red );
	}

	public WarningType getCurrentWarning() {
		return warningScreen.currentType;
	}

	public void hideWarning() {
		warningScreen.hide();
	}

	public void showCoinsCollected( int coins, Vector3 screenSpace ) {
		inGameScreen.showCollected( coins, screenSpace, guiCamera );
	}

	/// <summary>
	/// Only the menu bar shows a daily value. updateCoinsGame always passes 0 for it.
	/// </summary>
	public void updateCoinsMenu( int g, int daily, bool bring ) {
		coinsMenu.updateValue( g, daily, bring );
	}

	public void updateCoinsGame( int g, bool bring = false ) {
		coinsGame.updateValue( g, 0, bring );
	}

	public void updateScore( int scr ) {
		inGameScreen.updateScore( scr );
	}

	/// <summary>
	/// The old screen is hidden and prevScreen recorded only when the type actually changes and the
	/// old type is not NONE, so prevScreen always names a screen. Asking for the current screen again
	/// just calls show() on it once more and leaves prevScreen alone.
	/// </summary>
	public void showScreen( GUIScreen screen ) {

		if(currentScreenType != screen) {
			if(currentScreenType != GUIScreen.NONE) {
				screens[(int)currentScreenType].hide();
				setPrevScreen();
			}
		}

		currentScreenType = screen;
		screens[(int)currentScreenType].show();

	}

	/// <summary>
	/// A null entry is skipped and prevScreen keeps its old value, but currentScreenType always
	/// ends as NONE.
	/// </summary>
	public void hideCurrentScreen() {
		if(screens[(int)currentScreenType] != null) {
			screens[(int)currentScreenType].hide();
			setPrevScreen();
		}

		currentScreenType = GUIScreen.NONE;
	}

	/// <summary>
	/// With immediatelly set, the panel's PackedSprite is also coloured black at once, on top of
	/// BringIn.
	/// </summary>
	public void showBlack( bool immediatelly, bool show ) {
		if(show) {
			blackPanel.BringIn();
			if(immediatelly) {
				blackPanel.GetComponent<PackedSprite>().SetColor( Color.black );
			}
		} else {
			blackPanel.Dismiss();
		}
	}

	protected void setPrevScreen() {
		prevScreen = currentScreenType;
	}

	public GUIScreen getCurrentScreen() {
		return currentScreenType;
	}

	/// <summary>
	/// showScreen overwrites prevScreen with the screen being left. Two calls in a row therefore
	/// toggle: with current A and prev B, the first call gives current B and prev A.
	/// </summary>
	public void showPrevScreen() {
		showScreen(prevScreen);
	}

	///////////////////////////////
	public void updateLevelBar( float levelPro, int level ) {
		startScreen.updateLevelBar(  levelPro, level );
	}

	///////////////////////////////
	public void showNewChestMessage( int treasureId, int number ) {
		// The text comes from the localized asset and is shown for 2 seconds through the warning
		// screen.
		showMessage( newChestLocal.Value, 2f );
	}

	public void showMessage( string message, float time ) {
		warningScreen.showText( message, time, false );
	}

	/// <summary>
	/// A non-null treasure opens the info panel, which hides the logo. null closes the panel and
	/// brings the logo back.
	/// </summary>
	public void updateForTreasure( TreasureBuilding tres ) {
		startScreen.updateForTreasure( tres );
		if(tres != null) {
			showTreasureInfo( tres );	
		} else {
			hideTreasureInfo();
			startScreen.showLogo();
		}
	}

	public void updateBattery() {
		shop.updateBattery();
		endScreen.updateBaterryForPlayer( GameEngine.instance.getCurrentPlayerData(), true, false );
	}

	/// <summary>
	/// The hire hint needs fewer than 2 unlocked characters and at least 30 total coins. When it
	/// shows, the upgrade hint is turned off for this call. The end screen appears 1.5 s later, and
	/// its checkpoint sound plays 0.2 s after that, about 1.7 s after the call.
	/// </summary>
	public void showEnd( int endScr, int bestScr, int coins, float progress, int startLevIndex, int startScr, int nextScr,
		int chests, bool showUpgradeHint, bool canContinue ) {
		endScreen.init( endScr, bestScr, coins, progress, startLevIndex, startScr, nextScr, chests, canContinue );

		ShopPlayer data = GameEngine.instance.getCurrentPlayerData();
		if(GameEngine.instance.playerVals.getUnlockedCharactersNumber() < 2 && GameEngine.instance.playerVals.getTotalCoins() >= 30) {
			Debug.Log("Check show hire: " + hireShown );
			if(hireShown % 2 == 0) {
				endScreen.showHireHint();
				showUpgradeHint = false;
			}
			hireShown++;
		}

		endScreen.updateBaterryForPlayer( data, true, showUpgradeHint );
		StartCoroutine( scheduledShowScreen(GUIScreen.END_GAME, 1.5f) );
	}

	protected IEnumerator scheduledShowScreen(GUIScreen type, float t ) {
		yield return new WaitForSeconds(t);
		showScreen(type);

		if(type == GUIScreen.END_GAME) {
			StartCoroutine( scheduledPlaySound(0.2f) );
		}
	}
		
	private IEnumerator scheduledPlaySound( float time ) {
		yield return new WaitForSeconds( time );
		SoundEngine.getInstance().playEnvironmentEffect( EnvironmentEffect.CHECKPOINT );
	}

	/// <summary>
	/// Unlike the input handlers, this does not look at the chest screen. Only the current screen
	/// must also report isNavigable.
	/// </summary>
	public bool hasNavigableScreen() {
		return (screens[(int)currentScreenType]!= null &&  screens[(int)currentScreenType].isVisible() && screens[(int)currentScreenType].isNavigable()) ||
			moreCoinsScreen.isVisible() || options.isVisible();
	}

	/// <summary>
	/// The chest screen is checked first, so it takes input even while the end screen is the
	/// current screen.
	/// </summary>
	public void handleFocus( Direction dir ) {
		if(endScreen.chestScreen.isVisible()) {
			endScreen.chestScreen.handleFocus( dir );
		} else  if(moreCoinsScreen.isVisible()) {
			moreCoinsScreen.handleFocus(dir);
		} else if(options.isVisible()) {
			options.handleFocus( dir );
		} else if(screens[(int)currentScreenType] != null && screens[(int)currentScreenType].isVisible()) {
			screens[(int)currentScreenType].handleFocus( dir );
		}
	}

	public void handlePress() {
		if(endScreen.chestScreen.isVisible()) {
			endScreen.chestScreen.handlePress();
		} else if(moreCoinsScreen.isVisible()) {
			moreCoinsScreen.handlePress();
		} else if(options.isVisible()) {
			options.handlePress();
		} else if(screens[(int)currentScreenType] != null && screens[(int)currentScreenType].isVisible()) {
			screens[(int)currentScreenType].handlePress();
		}
	}

	public void handleBack() {
		if(endScreen.chestScreen.isVisible()) {
			endScreen.chestScreen.handleBack();
		} else if(moreCoinsScreen.isVisible()) {
			moreCoinsScreen.handleBack();
		} else if(options.isVisible()) {
			options.handleBack();
		} else if(screens[(int)currentScreenType] != null && screens[(int)currentScreenType].isVisible()) {
			screens[(int)currentScreenType].handleBack();
		}
	}
													

}
