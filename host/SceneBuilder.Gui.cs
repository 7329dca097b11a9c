/*
 * Builds the GUI scene graph: BuildGui creates a root and its GUIController, then every screen,
 * each through Scr or Sub, with buttons, labels and localized labels made by the helpers at the
 * end of the file. The screen builders are called in a fixed order because the screens array is
 * filled near the end of BuildGui from controller fields that BuildEnd, BuildShop and BuildMap
 * set, while BuildHouseScreens fills its two slots itself. Every panel made through Scr or Panel
 * is added to the shared hidden collection, and Scr also records the panel's owning screen in
 * owners unless EngineHost.PrefabMode is on. The prefab fields read here, such as coinObjPrefab,
 * shopElementPrefab and packPlayer, are set by the world part, so those prefabs must be built
 * before this runs. FillAll runs last, once every component under the root exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The two GUI controllers (0 portrait, 1 landscape/TV) with every screen. A screen is an object
/// with its GameScreen and a child UIPanel holding what it shows; panels start hidden. Buttons are
/// EZGUI UIButtons named after their role, wired to the script and method they call.
/// </summary>
public static partial class SceneBuilder
{
	/// <summary>
	/// Builds one controller under a new root object named after name, wires all of its screens,
	/// and returns the controller.
	/// </summary>
	static GUIController BuildGui(string name)
	{
		GameObject root = Root(name + "Root");
		GUIController g = Add<GUIController>(name, root.transform);
		Transform gt = g.transform;
		g.guiCamera = Add<Camera>("GUICamera", gt, 0, 0, -10);
		// An orthographic size is half the visible height, so this GUI camera sees 10 units from
		// top to bottom.
		g.guiCamera.orthographicSize = 5;
		g.guiCameras = new[] { g.guiCamera };
		// There is one slot per GUIScreen value, indexed by the enum cast to int. Any value not
		// assigned below or in BuildHouseScreens stays null.
		g.screens = new GameScreen[Enum.GetValues(typeof(GUIScreen)).Length];

		// START (the park menu)
		StartScreen st = g.startScreen = Scr<StartScreen>(gt, "Start");
		Transform sp = P(st);
		st.playButton = Btn(sp, "startGame", ge).gameObject;
		// The dig-now button is a second button that calls startGame on the engine, like
		// playButton does.
		st.digNowButton = Btn(sp, "digNow", ge, "startGame").gameObject;
		st.collectButton = Btn(sp, "getCoinFromTreasure", ge).gameObject;
		// The CoinsButton sits on the collect button's own object, and its remaining-coins label
		// is a child of that button.
		st.coinsButton = st.collectButton.AddComponent<CoinsButton>();
		st.coinsButton.remainingCoins = Lbl(st.collectButton.transform, "bagCoins");
		Btn(sp, "openShop", ge);
		Btn(sp, "showInHouseOptions", ge);
		Btn(sp, "openOutfit", ge);
		st.leaderboardsButton = Btn(sp, "openLeaderboards", ge).gameObject;
		Btn(sp, "openAchievements", ge);
		Btn(sp, "showFirstIncome", ge);
		Btn(sp, "showFacebook", ge);
		// GetComponent<FocusedButton> always finds one here, because Btn adds a FocusedButton to
		// every button it makes.
		st.optionsButton = Btn(sp, "showSettings", ge).GetComponent<FocusedButton>();
		// A Sub screen's panel is created inside the start panel, so the arrow, income and no-ads
		// buttons are also picked up by Focus(st) below.
		st.leftArrow = Sub<GameScreen>(st, "LeftArrow");
		Btn(P(st.leftArrow), "scrollLeft", ge);
		st.rightArrow = Sub<GameScreen>(st, "RightArrow");
		Btn(P(st.rightArrow), "scrollRight", ge);
		st.leftIncome = Sub<IncomeSign>(st, "LeftIncome");
		Btn(P(st.leftIncome), "showLeftIncome", ge);
		st.rightIncome = Sub<IncomeSign>(st, "RightIncome");
		Btn(P(st.rightIncome), "showRightIncome", ge);
		st.noAds = Sub<GameScreen>(st, "NoAds");
		Btn(P(st.noAds), "removeAds", ge);
		st.logoPanel = Sub<GameScreen>(st, "Logo");
		st.levelNum = Lbl(sp, "level");
		st.levelBar = Add<TimeBar>("LevelBar", sp, 0, 4);
		st.levelBar.fullBar = Add<PackedSprite>("fullBar", st.levelBar.transform);
		st.scrolled = Add<ScrolledArea>("ParkDrag", sp, 0, 0, 1);
		st.scrolled.scrolledTransform = cam.transform;
		// The drag surface gets layer 21 and a box collider from DragSurface, which gives touches
		// something to hit.
		DragSurface(st.scrolled.gameObject);
		st.coinObjPrefab = coinObjPrefab;
		// Focus must come after every button, including those in the sub-panels, has been created.
		// A button added to this screen later would not take focus.
		Focus(st);

		// The menu coins bar is made with Add, not Scr or Panel, so no panel of it is put in
		// hidden.
		CoinsBar cm = g.coinsMenu = Add<CoinsBar>("CoinsMenu", gt, 0, 4.5f);
		// The true flag makes Lbl add a UIPanel to the label object itself.
		cm.coinsLabel = Lbl(cm.transform, "totalCoins", "", true);
		cm.dailyIncome = Lbl(cm.transform, "dailyIncome");

		// INTRO and OUTRO
		IntroScreen intro = Scr<IntroScreen>(gt, "Intro");
		Btn(P(intro), "skipIntro", ge);
		// Each text becomes an IntroCard screen whose show and hide times are set by Cards.
		intro.cards = Cards(P(intro), new[] { L("LONG AGO A MINER LOVED A PRINCESS", "DAWNO TEMU GORNIK KOCHAL KSIEZNICZKE"),
			L("A MOLE KING STOLE HER AWAY", "KROL KRETOW JA PORWAL"), L("DIG DEEP TO SAVE HER!", "KOP GLEBOKO, BY JA URATOWAC!") });
		intro.storyLabel = Loc(P(intro), "story", null);
		Focus(intro);
		IntroScreen2 outro = Scr<IntroScreen2>(gt, "Outro");
		outro.isOutro = true;
		// The outro's cards are children of an inner container inside the panel, whereas the
		// intro's cards are direct children of its panel.
		outro.innerContainer = Go("Cards", P(outro)).gameObject;
		outro.cards = Cards(outro.innerContainer.transform, new[] { L("THE PRINCESS IS FREE", "KSIEZNICZKA JEST WOLNA"), L("THE END", "KONIEC") });
		outro.storyLabel = Loc(P(outro), "story", null);

		// IN_GAME
		InGameScreen ig = g.inGameScreen = Scr<InGameScreen>(gt, "InGame");
		Transform ip = P(ig);
		ig.scoreLabel = Lbl(ip, "score");
		// The in-game energy bar reuses TimeBar, the same type as the start screen's level bar,
		// and has its own fullBar child.
		ig.timeBar = Add<TimeBar>("EnergyBar", ip, 0, 4);
		ig.timeBar.fullBar = Add<PackedSprite>("fullBar", ig.timeBar.transform);
		Btn(ip, "handlePause", ge);
		ig.tutorialTapPanel = Sub<GameScreen>(ig, "TapPanel");
		Lbl(P(ig.tutorialTapPanel), "tapInfo", "TAP LEFT OR RIGHT TO DIG");
		ig.enemyBar = Sub<EnemyBar>(ig, "EnemyBar");
		// TrackSign is made with Scr under the in-game panel rather than with Sub. The screen
		// object itself therefore lives inside that panel, and its own panel is its child.
		ig.trackingSign = Scr<TrackSign>(ip, "TrackSign");
		Lbl(P(ig.trackingSign), "treasureSign", "TREASURE BELOW");
		PrincessHelp ph = Sub<PrincessHelp>(ig, "PrincessHelp");
		// The true gui flag is passed to every emots sequence, and each of the two lines gets its
		// own sequence.
		ph.talk = Talk(P(ph), "PrincessTalk", true, "DIG DOWN, MY HERO!", "BATTERIES KEEP YOUR LAMP ON");
		ig.princessHelp = ph;
		ig.coinsNotifPrefab = coinsNotifPrefab.transform;
		CoinsBar cg = g.coinsGame = Add<CoinsBar>("CoinsGame", ip, 0, 3.5f);
		cg.coinsLabel = Lbl(cg.transform, "runCoins", "", true);
		// The in-game bar's dailyIncome label is placed under its own child object, and that
		// object is deactivated next. The field is filled, but the label never shows.
		cg.dailyIncome = Lbl(Go("Unused", cg.transform).transform, "unused");
		cg.dailyIncome.transform.parent.gameObject.SetActive(false);
		GameScreen pause = g.pauseScreen = Scr<GameScreen>(gt, "Pause");
		Lbl(P(pause), "pauseTitle", "PAUSE");
		Btn(P(pause), "resume", ge);
		Btn(P(pause), "backFromPause", ge);
		// Pause has no backButton set, so Focus keeps both resume and backFromPause.
		Focus(pause);

		g.howToPlay = Scr<HowToPlayScreen>(gt, "HowToPlay");
		Lbl(P(g.howToPlay), "howToPlay", "TAP LEFT OR RIGHT SIDE TO DIG");
		g.howToPlay.finger = Sub<TapFinger>(g.howToPlay, "Finger");

		WarningScreen ws = g.warningScreen = Scr<WarningScreen>(gt, "Warning");
		// A null text makes Loc set setTextAuto to false, so the game writes the warning text
		// itself. The SpriteText on the same object is kept in label.
		ws.labelTxt = Loc(P(ws), "warning", null);
		ws.label = ws.labelTxt.GetComponent<SpriteText>();
		ws.redColor = Color.red;
		ws.warnings = new[] { L("USE THE DYNAMITE!", "UZYJ DYNAMITU!"), L("LOW BATTERY!", "SLABA BATERIA!"), L("NEW OUTFIT!", "NOWY STROJ!"), L("BOSS DEFEATED!", "BOSS POKONANY!") };

		// These calls set g.endScreen, g.shop and g.mapScreen, which are read when the screens
		// array is filled below.
		BuildEnd(g, gt);
		BuildShop(g, gt);
		BuildMap(g, gt);
		BuildHouseScreens(g, gt);

		// Options, more coins, treasure info, upgrade info, black panel
		OptionsScreen op = g.options = Scr<OptionsScreen>(gt, "Options");
		Transform opp = P(op);
		// With a text given, Loc sets setTextAuto to true. The three strings go to L in one order
		// for every label here.
		Loc(opp, "optionsTitle", L("OPTIONS", "OPCJE", "OPTIONEN"));
		Loc(opp, "language", L("ENGLISH", "POLSKI", "DEUTSCH"));
		// The object shown while music is on calls switchMusicOff, and the one shown while it is
		// off calls switchMusicOn.
		op.musicButton = OnOff(opp, "Music", "switchMusicOff", "switchMusicOn");
		op.soundButton = OnOff(opp, "Sound", "switchSfxOff", "switchSfxOn");
		Btn(opp, "prevLanguage", op);
		Btn(opp, "nextLanguage", op);
		Btn(opp, "restorePurchases", ge);
		op.moreCoins = Btn(opp, "addCoinsFromOptions", ge).gameObject;
		// The back button is kept separately, and Focus(op) then removes it from the focus list.
		op.backButton = Btn(opp, "backFromOptions", ge).GetComponent<FocusedButton>();
		Focus(op);

		MoreCoinsScreen mc = g.moreCoinsScreen = Scr<MoreCoinsScreen>(gt, "MoreCoins");
		// Casting (ProductsConsumable)i matches products[i] when the enum's values run from 0 to
		// n−1, since GetNames lists names in value order.
		string[] products = Enum.GetNames(typeof(ProductsConsumable));
		mc.buttons = new MoreCoinsButton[products.Length];
		for (int i = 0; i < products.Length; i++)
		{
			// The button is made with no script and then pointed at the MoreCoinsButton added on
			// the same object, which receives performBuy.
			UIButton b = Btn(P(mc), "buy" + products[i], null, "performBuy");
			mc.buttons[i] = b.gameObject.AddComponent<MoreCoinsButton>();
			b.scriptWithMethodToInvoke = mc.buttons[i];
			mc.buttons[i].product = (ProductsConsumable)i;
			mc.buttons[i].price = Lbl(b.transform, "price" + products[i]);
		}
		Btn(P(mc), "watchVideoForMoney", ge);
		mc.backButton = Btn(P(mc), "backFromMoreCoins", ge).GetComponent<FocusedButton>();
		Focus(mc);

		// The numbers are passed to both the screen object and, through Scr, nothing else, because
		// no panel parent is given.
		TreasureInfoScreen ti = g.treasureInfo = Scr<TreasureInfoScreen>(gt, "TreasureInfo", 0, 2);
		Transform tip = P(ti);
		ti.toLevelLabel = Lbl(tip, "toLevelProgress");
		ti.treasureName = Loc(tip, "treasureName", null);
		ti.levelLabel = Loc(tip, "treasureLevel", null);
		ti.toLev = Loc(tip, "toLevel", null);
		ti.income = Income(tip, "income");
		ti.income2 = Income(tip, "income2");
		// Three colors: white, pure green and a yellow with green 0.9.
		ti.levelColors = new[] { Color.white, new Color(0, 1, 0, 1), new Color(1, 0.9f, 0, 1) };
		ti.boxes = new TreasureLevelBox[3];
		ti.poses = new ElemsPoses[3];
		ti.backs = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			ti.boxes[i] = Add<TreasureLevelBox>("Box" + i, tip);
			ti.backs[i] = Go("Back" + i, tip);
			ti.poses[i] = Add<ElemsPoses>("Poses" + i, tip);
			ti.poses[i].positions = new Transform[3];
			// The value passed for slot k of box i is k − i·0.5. Box 0 gets 0, 1, 2; box 1 gets
			// −0.5, 0.5, 1.5; box 2 gets −1, 0, 1.
			for (int k = 0; k < 3; k++) ti.poses[i].positions[k] = Go("Pos" + k, ti.poses[i].transform, k - i * 0.5f).transform;
		}
		ti.toLevelLocalized = L("TO", "DO", "BIS");
		ti.levelLocalized = L("LEVEL", "POZIOM", "STUFE");

		g.upgradeInfo = Scr<GameScreen>(gt, "UpgradeInfo");
		Lbl(P(g.upgradeInfo), "upgradeInfo", "UPGRADE YOUR TREASURES WITH CHESTS");
		Btn(P(g.upgradeInfo), "hideUpgradeInfo", ge);

		// The black panel is made with Add rather than Panel, so it is given
		// deactivateAllOnDismiss, a sprite and a place in hidden by hand.
		g.blackPanel = Add<UIPanel>("Black", gt, 0, 0, -1);
		g.blackPanel.deactivateAllOnDismiss = true;
		Spr(g.blackPanel.gameObject);
		hidden.Add(g.blackPanel);
		g.flyingCoinPrefab = flyingCoinPrefab;
		g.newChestLocal = L("NEW CHEST!", "NOWA SKRZYNIA!", "NEUE TRUHE!");

		g.screens[(int)GUIScreen.START] = st;
		g.screens[(int)GUIScreen.INTRO] = intro;
		g.screens[(int)GUIScreen.OUTRO] = outro;
		g.screens[(int)GUIScreen.IN_GAME] = ig;
		g.screens[(int)GUIScreen.END_GAME] = g.endScreen;
		g.screens[(int)GUIScreen.SHOP] = g.shop;
		g.screens[(int)GUIScreen.MAP] = g.mapScreen;
		// BuildBook both sets the controller's treasuresScreen and fills the TREASURES slot.
		g.screens[(int)GUIScreen.TREASURES] = g.treasuresScreen = BuildBook(gt);
		// Filling happens after the whole tree exists, so every reference that Fill may look for
		// is already created.
		FillAll(root);
		return g;
	}

	/// <summary>
	/// Builds the end screen with its sub-screens and hint panels, then the separate chest screen,
	/// which is stored on the end screen.
	/// </summary>
	static void BuildEnd(GUIController g, Transform gt)
	{
		EndScreen es = g.endScreen = Scr<EndScreen>(gt, "End");
		Transform ep = P(es);
		es.scoreLabel = Lbl(ep, "score");
		es.bestLabel = Loc(ep, "best", null);
		// The three strings follow the same language order as the other L calls here, so BEST is
		// REKORD in the second and third languages.
		es.bestLocalizedText = L("BEST", "REKORD", "REKORD");
		es.coinsLabel = Lbl(ep, "runCoins");
		es.chestsCounter = Sub<ChestsCounter>(es, "ChestsCounter");
		es.chestsCounter.chests = Lbl(P(es.chestsCounter), "chests");
		// openChest is a method of the EndScreen, not of the engine.
		es.chestsFocused = Btn(P(es.chestsCounter), "openChest", es).GetComponent<FocusedButton>();
		es.chestSign = Go("ChestSign", P(es.chestsCounter));
		// LevelProgress is a child of the screen object rather than of its panel. Its start and
		// next destinations each get a level label and a meters label from Dest.
		es.levelProgress = Add<LevelProgress>("LevelProgress", es.transform);
		es.levelProgress.startDest = Dest(ep, "start");
		es.levelProgress.destDest = Dest(ep, "next");
		es.levelProgress.head = Add<UIPanel>("Head", ep).transform;
		// Three world back prefabs, in order, for LevelProgress.
		es.levelProgress.backPrefabs = new[] { Prefab("WorldBack0"), Prefab("WorldBack1"), Prefab("WorldBack2") };
		// These hint areas are plain panels, not screens: Panel only registers them in hidden and
		// has no owner entry.
		es.hireHint = Panel(ep, "HireHint");
		// The hire button calls openShop on the engine.
		Btn(es.hireHint.transform, "hireHero", ge, "openShop");
		es.batteryHint = Panel(ep, "BatteryHint");
		Btn(es.batteryHint.transform, "upgradeBattery", es);
		es.bottomButtons = Panel(ep, "BottomButtons");
		Btn(es.bottomButtons.transform, "restartGame", ge);
		Btn(es.bottomButtons.transform, "backToMain", ge);
		Btn(es.bottomButtons.transform, "openShop", ge);
		es.leadsPanel = Panel(ep, "Leaderboards");
		Btn(es.leadsPanel.transform, "openLeaderboards", ge);
		es.noAds = Sub<GameScreen>(es, "NoAds");
		Btn(P(es.noAds), "removeAds", ge);
		es.newIncome = Sub<IncomeSign>(es, "NewIncome");
		es.newSign = Panel(ep, "NewBuilding");
		Lbl(es.newSign.transform, "newBuilding", "NEW!");
		ContinueScreen cs = es.continueScr = Sub<ContinueScreen>(es, "Continue");
		Lbl(P(cs), "continueInfo", "CONTINUE?");
		Btn(P(cs), "performContinue", ge);
		Btn(P(cs), "buyNoAds", ge);
		Btn(P(cs), "hideContinue", es);
		cs.videoObj = new[] { Go("VideoIcon", P(cs)) };
		// The continue screen's focus list takes performContinue, buyNoAds and hideContinue.
		// Because its panel is inside the end panel, Focus(es) also collects these three.
		Focus(cs);
		// Transform.Find looks among the bottom panel's direct children by name, so this depends
		// on Btn naming the object backToMain.
		es.backButton = es.bottomButtons.transform.Find("backToMain").GetComponent<FocusedButton>();
		Focus(es);

		ChestScreen ch = es.chestScreen = Scr<ChestScreen>(gt, "Chest");
		Transform cp = P(ch);
		// The slots stay active beside the panel (the game fills them before it shows the screen);
		// what they show is in a panel of their own, shown and hidden with the screen's.
		ch.items = new ChestItem[3];
		for (int i = 0; i < 3; i++)
		{
			// The three slots are children of the chest screen object, not of its panel, and get
			// the values −1, 0 and 1.
			ChestItem it = ch.items[i] = Add<ChestItem>("ChestItem" + i, ch.transform, i - 1);
			it.panel = Panel(it.transform, "Panel");
			it.coinsValue = Lbl(it.panel.transform, "chestCoins" + i);
			it.progressLabel = Lbl(it.panel.transform, "chestProgress" + i, "", true);
			it.tresBacks = new[] { Go("Back0", it.panel.transform), Go("Back1", it.panel.transform), Go("Back2", it.panel.transform) };
		}
		// The first element is the screen's own panel, read before the array is replaced. The
		// result has four panels: the screen's, then the three item panels.
		ch.panels = new[] { ch.panels[0], ch.items[0].panel, ch.items[1].panel, ch.items[2].panel };
		ch.message = Loc(cp, "chestMessage", null);
		// This message panel is added directly to the label's object, so it is not placed in
		// hidden.
		ch.messagePanel = ch.message.gameObject.AddComponent<UIPanel>();
		ch.newExhibit = L("NEW EXHIBIT!", "NOWY EKSPONAT!");
		ch.newPart = L("NEW PART!", "NOWA CZESC!");
		ch.partUpgraded = L("EXHIBIT UPGRADED!", "EKSPONAT ULEPSZONY!");
		ch.coinsBonus = L("COINS BONUS!", "BONUS MONET!");
		ch.bottomButtons = Sub<GameScreen>(ch, "ChestButtons");
		Btn(P(ch.bottomButtons), "backFromChest", es);
		// handleOpenTreasures goes to the ChestScreen itself, while backFromChest and
		// openNextChest go to the EndScreen.
		ch.openTreasures = Btn(P(ch.bottomButtons), "handleOpenTreasures", ch).gameObject;
		ch.nextChestsButton = Btn(P(ch.bottomButtons), "openNextChest", es).gameObject;
		ch.noMoreChestsButton = Go("NoMoreChests", P(ch.bottomButtons));
		ch.bottomButtons.backButton = P(ch.bottomButtons).Find("backFromChest").GetComponent<FocusedButton>();
		Focus(ch.bottomButtons);
		// The chest screen has no Focus call of its own. It shares the focus list and back button
		// that Focus gave its bottom-buttons sub-screen.
		ch.focusedButtons = ch.bottomButtons.focusedButtons;
		ch.backButton = ch.bottomButtons.backButton;
		ch.income = Sub<IncomeSign>(ch, "ChestIncome");
	}

	/// <summary>
	/// Builds the shop screen: the apply buttons, the horizontal hero list with its arrows and drag
	/// surface, the battery bar and the discount hint.
	/// </summary>
	static void BuildShop(GUIController g, Transform gt)
	{
		ShopScreen sh = g.shop = Scr<ShopScreen>(gt, "Shop");
		Transform p = P(sh);
		// There is one slot per ApplyButton value, and only the five cases in the switch get a
		// button. The price labels below need the BUY and BUY_PACK slots to be filled.
		string[] apply = Enum.GetNames(typeof(ApplyButton));
		sh.applyButtons = new GameObject[apply.Length];
		ElementsList list = sh.list = Add<ElementsList>("ShopList", p);
		list.vertical = false;
		for (int i = 0; i < apply.Length; i++)
		{
			switch ((ApplyButton)i)
			{
				case ApplyButton.BUY_PACK: sh.applyButtons[i] = Btn(p, "buyAllCharacters", ge).gameObject; break;
				case ApplyButton.PLAY: sh.applyButtons[i] = Btn(p, "playFromShop", ge, "startGame").gameObject; break;
				// SELECT and BUY call the ElementsList, while the other buttons call the engine;
				// PLAY uses startGame.
				case ApplyButton.SELECT: sh.applyButtons[i] = Btn(p, "selectCurrent", list).gameObject; break;
				case ApplyButton.LIKE: sh.applyButtons[i] = Btn(p, "likeGame", ge).gameObject; break;
				case ApplyButton.BUY: sh.applyButtons[i] = Btn(p, "buyCharacter", list).gameObject; break;
			}
		}
		sh.unlockPrice = Lbl(sh.applyButtons[(int)ApplyButton.BUY].transform, "characterPrice");
		sh.allCharsPrice = Lbl(sh.applyButtons[(int)ApplyButton.BUY_PACK].transform, "packPrice");
		list.elementPrefab = shopElementPrefab;
		list.firstPos = Go("FirstPos", p).transform;
		// NextPos gets the value 2, whereas FirstPos, MinPos and MaxPos get only a name and
		// parent.
		list.nextPos = Go("NextPos", p, 2).transform;
		list.minPos = Go("MinPos", p).transform;
		list.maxPos = Go("MaxPos", p).transform;
		list.leftArrow = Sub<GameScreen>(sh, "ShopLeft");
		Btn(P(list.leftArrow), "scrollLeft", list);
		list.rightArrow = Sub<GameScreen>(sh, "ShopRight");
		Btn(P(list.rightArrow), "scrollRight", list);
		// packPlayer is the ALL HEROES entry from the world part, which is not in shopPlayers.
		list.unlockAllElem = packPlayer;
		DragSurface(Go("ShopDrag", p, 0, 0, 1));
		// The battery bar reuses the coins-bar fields: coinsLabel shows the battery and
		// dailyIncome shows its price.
		BatteryBar bb = sh.bateryBar = Sub<BatteryBar>(sh, "Battery", 0, -2);
		bb.coinsLabel = Lbl(P(bb), "battery", "", true);
		bb.dailyIncome = Lbl(P(bb), "batteryPrice");
		UIButton up = Btn(P(bb), "upgradeBattery", null, "handleClick");
		// The same pattern as the more-coins buttons: the upgrade button is made with no script
		// and then calls handleClick on the UpgradeBatteryButton added to it.
		sh.upgradeButton = up.gameObject.AddComponent<UpgradeBatteryButton>();
		up.scriptWithMethodToInvoke = sh.upgradeButton;
		Spr(Go("Icon", up.transform));
		sh.currentLiftDiscount = Lbl(p, "liftDiscount");
		sh.znizka = Add<SwitchObject>("Discount", p);
		Lbl(sh.znizka.transform, "discountInfo", "MORE HEROES, CHEAPER LIFT");
		sh.backButton = Btn(p, "backFromShop", ge).GetComponent<FocusedButton>();
		Focus(sh);
	}

	/// <summary>
	/// Builds the map screen: a scrolled content object that carries both ScrolledObject and Map, a
	/// chain of four checkpoint locations, a hint and a back button.
	/// </summary>
	static void BuildMap(GUIController g, Transform gt)
	{
		MapScreen ms = g.mapScreen = Scr<MapScreen>(gt, "Map");
		Transform p = P(ms);
		GameObject content = Go("MapContent", p);
		ms.scrolled = content.AddComponent<ScrolledObject>();
		ms.scrolled.minPos = Go("MapMin", p).transform;
		// MapMin gets no offset and MapMax gets the value 8, and these two objects give the
		// ScrolledObject its range.
		ms.scrolled.maxPos = Go("MapMax", p, 0, 8).transform;
		ms.map = content.AddComponent<Map>();
		ms.map.scrolled = ms.scrolled;
		ms.map.friendScorePrefab = friendScorePrefab;
		DragSurface(Go("MapDrag", p, 0, 0, 1));
		// world, checkpoint, start score, treasure found around it
		int[,] locs = { { 0, 0, 0, 0 }, { 0, 1, 14, 1 }, { 1, 0, 31, 2 }, { 1, 1, 40, 2 } };
		ms.map.locations = new Location[locs.GetLength(0)];
		for (int i = 0; i < ms.map.locations.Length; i++)
		{
			// Locations get −3, −1, 1, 3. The row {1, 1, 40, 2} gives the name location1_1, the
			// text WORLD 2 - 1, level 1, checkpoint 1, start score 40 and treasure 2.
			Location l = ms.map.locations[i] = Add<Location>("location" + locs[i, 0] + "_" + locs[i, 1], content.transform, 0, -3 + 2 * i);
			UIButton b = l.gameObject.AddComponent<UIButton>();
			// Each location is its own button: pressing it calls tryPlayingLocation on the
			// Location component.
			b.scriptWithMethodToInvoke = l;
			b.methodToInvoke = "tryPlayingLocation";
			l.gameObject.AddComponent<FocusedButton>();
			l.type = LocationType.CHECKPOINT;
			l.name = "WORLD " + (locs[i, 0] + 1) + " - " + locs[i, 1];
			l.destLevelId = locs[i, 0];
			l.destCheckpointIndex = locs[i, 1];
			l.startScore = locs[i, 2];
			// Only the first location sets continuePrize to 0; the others keep whatever value the
			// component starts with.
			if (i == 0) l.continuePrize = 0;
			l.treasureId = locs[i, 3];
			l.label = Lbl(l.transform, "locationName" + i);
			l.prize = Lbl(l.transform, "locationPrice" + i);
			l.linePrefab = mapLinePrefab;
			// There is one spot per LocationType name, each with an Open child and a Locked child.
			l.spots = Array.ConvertAll(Enum.GetNames(typeof(LocationType)), n => {
				LocationSpot s = Add<LocationSpot>("Spot" + n, l.transform);
				s.objects = new[] { Go("Open", s.transform), Go("Locked", s.transform) };
				return s;
			});
			Fill(l);
		}
		for (int i = 0; i < ms.map.locations.Length; i++)
			ms.map.locations[i].nextLocations = i + 1 < ms.map.locations.Length ? new[] { ms.map.locations[i + 1] } : new Location[0];
		ms.switchObj = Add<SwitchObject>("CheaperHint", p);
		Lbl(ms.switchObj.transform, "cheaperHint", "MORE HEROES MAKE THE LIFT CHEAPER");
		ms.switchObj.gameObject.SetActive(false);
		ms.backButton = Btn(p, "backFromMap", ge).GetComponent<FocusedButton>();
		// The map's focus list is the locations' own FocusedButtons in table order. Focus is not
		// called here, so backButton is not part of this list.
		ms.focusedButtons = Array.ConvertAll(ms.map.locations, l => l.GetComponent<FocusedButton>());
	}

	/// <summary>
	/// Builds the in-house menu and the house upgrade screen, and fills both of their slots in the
	/// screens array directly.
	/// </summary>
	static void BuildHouseScreens(GUIController g, Transform gt)
	{
		InHouseScreen ih = Scr<InHouseScreen>(gt, "InHouse");
		string[] ihb = { "upgradeHouse", "openShop", "openOutfit", "openBook" };
		// Each role gets a sub-screen named role plus Sign, holding a button that calls the engine
		// method of the same name.
		ih.buttons = Array.ConvertAll(ihb, n => {
			InHouseButton b = Sub<InHouseButton>(ih, n + "Sign");
			Btn(P(b), n, ge);
			return b;
		});
		ih.backButton = Btn(P(ih), "backFromInHouse", ge).GetComponent<FocusedButton>();
		Focus(ih);
		g.screens[(int)GUIScreen.IN_HOUSE] = ih;

		BuildHouseScreen bh = Scr<BuildHouseScreen>(gt, "HouseUpgrade");
		Transform p = P(bh);
		// Pickaxes allow one selection and specials allow two, with one upgrade button per item in
		// each list.
		bh.kilofs = Icons(p, "Pickaxes", upgrades.pickaxes, 1);
		bh.specials = Icons(p, "Specials", upgrades.specials, 2);
		bh.desc = Add<ItemDescription>("Description", p);
		bh.desc.label = Lbl(bh.desc.transform, "itemDescription");
		// There is one slot per ButtonState. AVAILABLE and BOUGHT hold buttons, while SELECTED and
		// LOCKED hold only labels, because a state cannot be pressed.
		bh.buttons = new GameObject[Enum.GetValues(typeof(ButtonState)).Length];
		bh.buttons[(int)ButtonState.AVAILABLE] = Btn(p, "buyLastItem", bh).gameObject;
		bh.priceLabel = Lbl(bh.buttons[(int)ButtonState.AVAILABLE].transform, "itemPrice");
		bh.buttons[(int)ButtonState.BOUGHT] = Btn(p, "selectLastItem", bh).gameObject;
		bh.buttons[(int)ButtonState.SELECTED] = Lbl(p, "itemSelected", "SELECTED").gameObject;
		bh.buttons[(int)ButtonState.LOCKED] = Lbl(p, "itemLocked", "LOCKED").gameObject;
		// The house-screen battery button calls the BuildHouseScreen's upgradeBattery method.
		bh.upgradeBatteryButton = Btn(p, "upgradeBatteryHouse", bh, "upgradeBattery").gameObject;
		bh.backButton = Btn(p, "backFromHouseUpgrade", ge, "backFromInHouse").GetComponent<FocusedButton>();
		Focus(bh);
		g.screens[(int)GUIScreen.HOUSE_UPGRADE] = bh;
	}

	/// <summary>
	/// Builds a row of item buttons. Each button calls itemPressed on the UpgradeButton added to
	/// it, and has a level label, one child per ButtonState name and an ItemSelection screen of its
	/// own.
	/// </summary>
	static IconsRow Icons(Transform parent, string name, UnlockedItem[] items, int allowed)
	{
		IconsRow row = Add<IconsRow>(name, parent);
		row.allowedSelections = allowed;
		row.buttons = new List<UpgradeButton>();
		foreach (UnlockedItem it in items)
		{
			UIButton b = Btn(row.transform, it.name, null, "itemPressed");
			UpgradeButton ub = b.gameObject.AddComponent<UpgradeButton>();
			b.scriptWithMethodToInvoke = ub;
			ub.item = it;
			ub.levelLabel = Lbl(b.transform, it.name + "Level");
			ub.stateButtons = Array.ConvertAll(Enum.GetNames(typeof(ButtonState)), n => Go(n, b.transform));
			// Because ItemSelection is made with Scr, its panel also starts hidden and is given an
			// owner entry.
			ub.selection = Scr<ItemSelection>(b.transform, "Selection");
			row.buttons.Add(ub);
		}
		return row;
	}

	/// <summary>
	/// Builds the treasure book the same way as the shop list, as a horizontal list with a drag
	/// surface. Its close button calls the engine's backFromInHouse.
	/// </summary>
	static TreasuresScreen BuildBook(Transform gt)
	{
		TreasuresScreen ts = Scr<TreasuresScreen>(gt, "Book");
		ts.treasuresCounter = Lbl(P(ts), "bookCount");
		TreasuresList tl = ts.treausresList = Add<TreasuresList>("BookList", P(ts));
		tl.vertical = false;
		tl.elementPrefab = treasureElementPrefab;
		tl.firstPos = Go("FirstPos", P(ts)).transform;
		tl.nextPos = Go("NextPos", P(ts), 2).transform;
		tl.minPos = Go("MinPos", P(ts)).transform;
		tl.maxPos = Go("MaxPos", P(ts)).transform;
		DragSurface(Go("BookDrag", P(ts), 0, 0, 1));
		ts.backButton = Btn(P(ts), "closeBook", ge, "backFromInHouse").GetComponent<FocusedButton>();
		Focus(ts);
		return ts;
	}

	// ---------------------------------------------------------------- GUI helpers

	static T Scr<T>(Transform parent, string name, float x = 0, float y = 0, Transform panelParent = null) where T : GameScreen
	{
		// When panelParent is given, the panel goes there and takes the same x and y as the screen
		// object. Otherwise it is a child of the screen object.
		T s = Add<T>(name, parent, x, y);
		UIPanel p = panelParent == null ? Add<UIPanel>(name + "Panel", s.transform) : Add<UIPanel>(name + "Panel", panelParent, x, y);
		p.deactivateAllOnDismiss = true;
		s.panels = new[] { p };
		// The focus list starts empty so that screens without a Focus call never have a null list.
		s.focusedButtons = new FocusedButton[0];
		hidden.Add(p);
		// Screens built while PrefabMode is on, such as those in prefab objects, are not recorded
		// as owners of their panels.
		if (!EngineHost.PrefabMode) owners[p] = s;
		return s;
	}

	/// <summary>A screen inside another: its object stays active beside the owner's panel (so it can
	/// run coroutines while hidden), its panel is inside the owner's panel.</summary>
	static T Sub<T>(GameScreen owner, string name, float x = 0, float y = 0) where T : GameScreen
	{
		return Scr<T>(owner.transform, name, x, y, P(owner));
	}

	/// <summary>
	/// This returns the first panel. For the chest screen it stays the screen's own panel after its
	/// array grows to four.
	/// </summary>
	static Transform P(GameScreen s) { return s.panels[0].transform; }

	static UIPanel Panel(Transform parent, string name)
	{
		UIPanel p = Add<UIPanel>(name, parent);
		p.deactivateAllOnDismiss = true;
		hidden.Add(p);
		return p;
	}

	/// <summary>A button named after its role; a press calls method (default: the name) on script.</summary>
	static UIButton Btn(Transform parent, string name, MonoBehaviour script, string method = null)
	{
		UIButton b = Add<UIButton>(name, parent);
		b.scriptWithMethodToInvoke = script;
		// A null method falls back to the object name. For example, Btn(p, "resume", ge) calls
		// resume on the engine.
		b.methodToInvoke = method ?? name;
		// Every button gets a FocusedButton, which Focus and the GetComponent calls above depend
		// on.
		b.gameObject.AddComponent<FocusedButton>();
		return b;
	}

	static SpriteText Lbl(Transform parent, string name, string text = "", bool panel = false)
	{
		SpriteText t = Add<SpriteText>(name, parent);
		t.Text = text;
		if (panel) t.gameObject.AddComponent<UIPanel>();
		return t;
	}

	/// <summary>A label whose text follows the language (set by the game when text is null).</summary>
	static LocalizedEZGUILabel Loc(Transform parent, string name, GameToolkit.Localization.LocalizedText text)
	{
		SpriteText t = Lbl(parent, name);
		LocalizedEZGUILabel l = t.gameObject.AddComponent<LocalizedEZGUILabel>();
		// A null text still gets an empty L asset, so LocalizedAsset is never null. With
		// setTextAuto false, the game fills the label.
		l.LocalizedAsset = text ?? L("");
		l.setTextAuto = text != null;
		l.maxLen = 0;
		return l;
	}

	/// <summary>The screen's buttons, in building order, take focus for TV navigation.</summary>
	static void Focus(GameScreen s)
	{
		// GetComponentsInChildren with true also returns inactive buttons, in hierarchy order,
		// including those in nested sub-panels.
		List<FocusedButton> f = new List<FocusedButton>(P(s).GetComponentsInChildren<FocusedButton>(true));
		// The back button is removed so that TV navigation moves only among the other buttons.
		if (s.backButton != null) f.Remove(s.backButton);
		s.focusedButtons = f.ToArray();
	}

	static void DragSurface(GameObject g)
	{
		g.layer = 21;
		// The collider is 5.6 by 6 units and 0.1 deep.
		g.AddComponent<BoxCollider>().size = new Vector3(5.6f, 6, 0.1f);
	}

	static IntroCard[] Cards(Transform parent, GameToolkit.Localization.LocalizedText[] texts)
	{
		IntroCard[] cards = new IntroCard[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			// The value 6·i is passed for each card. Card i shows at 0.3 + 2.5·i and hides 2.2
			// later: card 0 runs from 0.3 to 2.5, card 1 from 2.8 to 5.0, and card 2 from 5.3 to
			// 7.5.
			IntroCard c = cards[i] = Scr<IntroCard>(parent, "Card" + i, 6 * i);
			c.content = texts[i];
			c.clip = UIClipType.CLICK;
			c.showTime = 0.3f + 2.5f * i;
			c.hideTime = c.showTime + 2.2f;
			c.animat = c.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
		}
		return cards;
	}

	static OnOffObject OnOff(Transform parent, string name, string offMethod, string onMethod)
	{
		OnOffObject o = Add<OnOffObject>(name, parent);
		// onObject is the button that switches the setting off, so it is the one to show while the
		// setting is on.
		o.onObject = Btn(o.transform, offMethod, ge).gameObject;
		o.offObject = Btn(o.transform, onMethod, ge).gameObject;
		return o;
	}

	static DailyIncome Income(Transform parent, string name, bool time = true)
	{
		DailyIncome d = Add<DailyIncome>(name, parent);
		d.incomeVal = Lbl(d.transform, name + "Value");
		// Passing time as false, as the book element does, leaves incomeTime null.
		if (time) d.incomeTime = Lbl(d.transform, name + "Time");
		d.minAbr = L("MIN");
		return d;
	}

	static LevelDest Dest(Transform parent, string name)
	{
		LevelDest d = Add<LevelDest>(name + "Dest", parent);
		d.levelNumber = Lbl(d.transform, name + "Level");
		d.meters = Lbl(d.transform, name + "Meters");
		return d;
	}

	/// <summary>A talk cloud: one emots sequence per line, each showing the line's text.</summary>
	static TalkCloud Talk(Transform parent, string name, bool gui, params string[] lines)
	{
		// The cloud is a Scr screen, so its panel starts hidden. The gui flag is copied to each of
		// its sequences.
		TalkCloud t = Scr<TalkCloud>(parent, name);
		t.backPrefab = cloudPrefab;
		t.model = Go("Model", P(t)).transform;
		t.showTimeout = 0.3f;
		t.sequences = new List<EmotsSequence>();
		for (int i = 0; i < lines.Length; i++)
		{
			EmotsSequence e = Scr<EmotsSequence>(P(t), "Line" + i);
			e.guiSequence = gui;
			e.showTimeout = 1f;
			// Each sequence holds one TextCloud built with PrefabMode on, and is positioned by its
			// own transform.
			e.emots = new List<CloudObject> { TextCloud(name + i, lines[i]) };
			e.firstPosition = e.transform;
			t.sequences.Add(e);
		}
		return t;
	}

	/// <summary>Fills the rest of every game component under root (deepest first).</summary>
	static void FillAll(GameObject root)
	{
		// Only components whose type comes from the game's assembly, the one that holds
		// GameEngine, are filled.
		MonoBehaviour[] all = root.GetComponentsInChildren<MonoBehaviour>(true);
		// GetComponentsInChildren lists a parent before its children, so walking the list
		// backwards fills every child before its parent.
		for (int i = all.Length - 1; i >= 0; i--)
			if (all[i].GetType().Assembly == typeof(GameEngine).Assembly) Fill(all[i]);
	}
}
