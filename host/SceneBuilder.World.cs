/*
 * Builds the prefab objects that the pools and the GUI take: BuildPrefabs makes miniatures, the
 * tourist, the player and shop heroes, the small GUI prefabs, the cells with one content prefab
 * per type, and finally the Environment with its worlds. The order matters, because later steps
 * read static fields that earlier ones set: Vis needs groundBacks and dissapearPrefab, Generator
 * needs contents, treasureContents, cellPrefab and rowPrefab, and World needs explosionPrefab. Pf
 * creates each prefab root with EngineHost.PrefabMode on and then restores it. Level rows are
 * described as SeqMaker functions, which Generator runs only once the world's cell producer and
 * factories exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using T = CellContentType;

/// <summary>
/// Prefabs: the Environment with its worlds, terrain generators and level data, the cell, row,
/// content and visual prefabs the pools spawn, the player, the shop players and the small GUI
/// prefabs. Cells are 1 unit wide; a row has 21 cells; rows are half a cell apart.
///
/// Level data (row by row; full rows unless noted):
///   World 0 (rows 0-35): GROUND GOLD GROUND ENERGY GROUND SPIDER_NET GROUND GOLD GROUND ENERGY
///     GROUND GROUND | TREASURE 0 under the miner | GROUND CHECKPOINT (checkpoint 1) | DEATH and
///     GROUND alternating | GROUND GROUND | STONE and GROUND alternating | GROUND GROUND GROUND
///     ENERGY | TREASURE 1 | cave rows x6 (two caves a third of the row from either end, an ENEMY
///     patrolling each) | GROUND CHECKPOINT (checkpoint 2) | GROUND GROUND ENERGY GROUND
///   World 1 (rows 36-75): GROUND CHECKPOINT (entry, checkpoint 0) | GROUND GOLD GROUND ENERGY
///     TREASURE 2 GROUND | GROUND CHECKPOINT (checkpoint 1) | GROUND GROUND BOSS_EMPTY EMPTY EMPTY
///     EMPTY BOSS_TOP (GROUND DYNAMITE) x8 GROUND GROUND | GROUND CHECKPOINT (checkpoint 2) | GROUND x3
///   Menu world: GROUND rows beside the start.
/// </summary>
public static partial class SceneBuilder
{
	/// <summary>
	/// These prefab fields are set here and also read by the GUI part, for example coinObjPrefab
	/// and flyingCoinPrefab.
	/// </summary>
	static GameObject envPrefab, bagPrefab, coinObjPrefab, coinsNotifPrefab, flyingCoinPrefab, shopElementPrefab, friendScorePrefab,
		mapLinePrefab, cloudPrefab, treasureElementPrefab, touristPrefab, explosionPrefab;
	static GameObject[] miniatures;
	static Transform cellPrefab, rowPrefab, outlinePiece, dissapearPrefab;
	static Transform[] groundBacks;
	static GameObject[] cellBacks;
	/// <summary>
	/// There is one content prefab per type except TREASURE, whose prefabs are the fourteen in
	/// treasureContents, one per treasure id.
	/// </summary>
	static Dictionary<T, CellContent> contents;
	static CellContent[] treasureContents;

	static void BuildPrefabs()
	{
		// The enemy prefab is cleared so that the first Generator call in this build makes a new
		// mole, which every later generator then shares.
		enemyPrefab = null;
		miniatures = new GameObject[15];
		for (int i = 0; i < 15; i++) miniatures[i] = Prefab("Miniature" + i);
		touristPrefab = Pf<Tourist>("Tourist").gameObject;
		Tourist tour = touristPrefab.GetComponent<Tourist>();
		tour.anim = touristPrefab.AddComponent<SkeletonAnimation>();
		// Fill runs after the SkeletonAnimation is added, so the tourist's anim reference is
		// already set.
		Fill(tour);
		BuildPlayer();
		BuildSmallPrefabs();
		BuildCells();
		BuildEnvironment();
	}

	static C Pf<C>(string name) where C : Component
	{
		// Only the creation of the root object runs with PrefabMode on. Children added afterwards
		// use whatever mode was active before, and TextCloud differs by keeping PrefabMode on
		// throughout.
		bool pm = EngineHost.PrefabMode;
		EngineHost.PrefabMode = true;
		C c = new GameObject(name).AddComponent<C>();
		EngineHost.PrefabMode = pm;
		return c;
	}

	static void BuildPlayer()
	{
		playerPrefab = Pf<Player>("Player");
		Transform p = playerPrefab.transform;
		playerPrefab.moveSpeed = 5;
		// The player has a kinematic 2D body and a 0.4 by 0.4 box collider.
		playerPrefab.rigid = playerPrefab.gameObject.AddComponent<Rigidbody2D>();
		playerPrefab.rigid.bodyType = RigidbodyType2D.Kinematic;
		playerPrefab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
		AnimatedModel m = Add<AnimatedModel>("Model", p);
		m.playerAnimation = m.gameObject.AddComponent<SkeletonAnimation>();
		m.anims = Anims(m.transform, typeof(ModelAnimation), "normall");
		m.lightTr = Go("Light", p).transform;
		m.referenceLightTransform = Go("LightReference", m.transform).transform;
		playerPrefab.playerModel = m;
		playerPrefab.darken = Add<Darken>("Darken", p);
		playerPrefab.darken.sprite = Add<PackedSprite>("Dark", playerPrefab.darken.transform);
		playerPrefab.darken.pans = new[] { Add<UIPanel>("DarkPanel", playerPrefab.darken.transform) };
		playerPrefab.deadCollid = Go("DeadCollider", p);
		playerPrefab.deadCollid.AddComponent<BoxCollider2D>();
		// The dead collider exists from the start but stays inactive.
		playerPrefab.deadCollid.SetActive(false);
		playerPrefab.outfitAnims = Anims(p, typeof(Outfits), "normall");
		playerPrefab.lightObject = Go("Lamp", p);
		// The model is filled before the player, child before parent, as FillAll does.
		Fill(m);
		Fill(playerPrefab);

		// Shop players: id, name, price, skin, battery, lift discount, unlocked by a like.
		object[,] heroes = { { 0, "MINER", 0, "normall", 50, 0, false }, { 1, "RABBIT", 50, "krolik", 55, 1, false }, { 2, "GHOST", 150, "duch", 60, 2, false },
			{ 3, "KNIGHT", 200, "knight", 50, 1, true }, { 4, "ROBOT", 300, "robot", 70, 3, false }, { 5, "DWARF", 500, "dwarf", 80, 5, false } };
		shopPlayers = new List<ShopPlayer>();
		// The table's cells are boxed ints, strings and bools, so each cast unboxes to the exact
		// type given. Row 3, for example, gives KNIGHT with price 200, skin knight, battery 50,
		// discount 1, unlocked by a like.
		for (int i = 0; i < heroes.GetLength(0); i++)
			shopPlayers.Add(Hero((int)heroes[i, 0], (string)heroes[i, 1], (int)heroes[i, 2], (string)heroes[i, 3], (int)heroes[i, 4], (int)heroes[i, 5], (bool)heroes[i, 6]));
		// The pack entry has id 99 and price 0 and is marked PACK. It is kept apart from
		// shopPlayers and used by the shop list as its unlock-all element.
		packPlayer = Hero(99, "ALL HEROES", 0, "normall", 50, 0, false);
		packPlayer.popularity = ElementPopularity.PACK;
	}

	static ShopPlayer Hero(int id, string name, int price, string skin, int battery, int discount, bool like)
	{
		ShopPlayer s = Pf<ShopPlayer>("Hero" + id);
		s.playerId = id;
		s.playerName = name;
		s.playerPrice = price;
		s.skinName = skin;
		s.initialBattery = battery;
		s.playerDiscount = discount;
		s.unlockedByLike = like;
		// Every hero plays with the same player prefab and differs only in the fields set here.
		s.playablePlayer = playerPrefab;
		s.shopModel = Prefab("ShopModel" + id);
		Spr(Go("Sprite", s.shopModel.transform));
		s.heroSign = Prefab("HeroSign" + id);
		s.heroSign.AddComponent<UIPanel>();
		return s;
	}

	static void BuildSmallPrefabs()
	{
		CoinsBag bag = Pf<CoinsBag>("CoinsBag");
		// The bag sits on layer 26 with a 3D box collider.
		bag.gameObject.layer = 26;
		bag.gameObject.AddComponent<BoxCollider>();
		bag.coinsValue = Lbl(bag.transform, "bagValue");
		bag.panel = bag.gameObject.AddComponent<UIPanel>();
		bagPrefab = bag.gameObject;
		CoinObject co = Pf<CoinObject>("CoinObject");
		co.val = Lbl(co.transform, "coinValue");
		Fill(co);
		coinObjPrefab = co.gameObject;
		CoinsNotif cn = Pf<CoinsNotif>("CoinsNotif");
		cn.val = Lbl(cn.transform, "coinPopup");
		Fill(cn);
		coinsNotifPrefab = cn.gameObject;
		flyingCoinPrefab = Pf<FlyingCoin>("FlyingCoin").gameObject;
		Fill(flyingCoinPrefab.GetComponent<FlyingCoin>());
		FriendScoreUI fs = Pf<FriendScoreUI>("FriendScore");
		fs.friendName = Lbl(fs.transform, "friendName");
		fs.score = Lbl(fs.transform, "friendScore");
		friendScorePrefab = fs.gameObject;
		MapLine ml = Pf<MapLine>("MapLine");
		Fill(ml);
		mapLinePrefab = ml.gameObject;
		AnimatedCloud ac = Pf<AnimatedCloud>("Cloud");
		ac.anim = ac.gameObject.AddComponent<SkeletonAnimation>();
		ac.anims = Anims(ac.transform, typeof(CloudState), "cloud");
		Fill(ac);
		cloudPrefab = ac.gameObject;
		// The explosion prefab must exist before BuildEnvironment, since each World takes it.
		explosionPrefab = Pf<ParticleSystem>("Explosion").gameObject;

		ShopElement se = Pf<ShopElement>("ShopElement");
		// There is one back per ElementPopularity name, and each is given a sprite.
		se.backs = Array.ConvertAll(Enum.GetNames(typeof(ElementPopularity)), n => Go("Back" + n, se.transform));
		foreach (GameObject b in se.backs) Spr(b);
		se.heroLabel = Lbl(se.transform, "heroName");
		se.liftDiscount = Lbl(se.transform, "heroDiscount");
		Fill(se);
		shopElementPrefab = se.gameObject;
		TreasureElement te = Pf<TreasureElement>("TreasureElement");
		te.treasureName = Lbl(te.transform, "bookTreasure");
		te.levelName = Lbl(te.transform, "bookLevel");
		te.upgradeProgress = Lbl(te.transform, "bookProgress");
		// The book element's income has no time label.
		te.dailyIncome = Income(te.transform, "bookIncome", false);
		Fill(te);
		treasureElementPrefab = te.gameObject;
	}

	/// <summary>A world-space cloud line (CloudObject prefab) showing its text.</summary>
	static CloudObject TextCloud(string name, string text)
	{
		bool pm = EngineHost.PrefabMode;
		EngineHost.PrefabMode = true;
		CloudObject c = new GameObject("Say" + name).AddComponent<CloudObject>();
		// The cloud's panel is made by hand rather than through Panel, so it is not added to
		// hidden.
		UIPanel p = Add<UIPanel>("Panel", c.transform);
		p.deactivateAllOnDismiss = true;
		c.panels = new[] { p };
		Lbl(p.transform, "talk", text);
		Fill(c);
		EngineHost.PrefabMode = pm;
		return c;
	}

	// ---------------------------------------------------------------- cells

	static void BuildCells()
	{
		Cell cell = Pf<Cell>("Cell");
		cell.contentPosition = Go("ContentPosition", cell.transform).transform;
		// RightCorner gets the value 0.5 and TopCorner gets 0 and 0.5.
		cell.rightCorner = Go("RightCorner", cell.transform, 0.5f).transform;
		cell.topCorner = Go("TopCorner", cell.transform, 0, 0.5f).transform;
		// There are two cell backs, in world order, shared by every cell.
		cellBacks = new[] { Prefab("CellBackWorld0"), Prefab("CellBackWorld1") };
		cell.backs = cellBacks;
		cellPrefab = cell.transform;
		TerrainRow row = Pf<TerrainRow>("Row");
		row.firstCellPosition = Go("FirstCell", row.transform).transform;
		rowPrefab = row.transform;
		outlinePiece = Prefab("OutlinePiece").transform;
		groundBacks = new Transform[4];
		// The four ground backs must exist before the first Vis call, which gives them to
		// Simple4BackVisualCell.
		for (int i = 0; i < 4; i++) groundBacks[i] = Prefab("GroundBack" + i).transform;
		dissapearPrefab = Pf<DissapearObject>("DigDust").transform;
		// The dig dust must exist before Vis, which links it to each cell's Dissapirable.
		dissapearPrefab.GetComponent<DissapearObject>().hideTimeout = 0.5f;

		// This ground visual is shared by GROUND and by the web's second stage.
		Transform ground = Vis<Simple4BackVisualCell>("VisGround", null);
		contents = new Dictionary<T, CellContent>();
		// The second argument is the number of digs: GROUND takes 1, while EMPTY takes 0 and has
		// no background.
		contents[T.GROUND] = Content(T.GROUND, 1, ground, null);
		contents[T.EMPTY] = Content(T.EMPTY, 0, Vis<VisualCell>("VisEmpty", null), null);
		contents[T.EMPTY].noBackground = true;
		GoldItem gold = Item<GoldItem>("Gold");
		contents[T.GOLD] = Content(T.GOLD, 1, Vis<ItemedBackedCell>("VisGold", gold.transform), typeof(GoldConsumer));
		contents[T.ENERGY] = Content(T.ENERGY, 1, Vis<ItemedBackedCell>("VisBattery", Item<InnerItem>("Battery").transform), typeof(EnergyConsumer));
		((EnergyConsumer)contents[T.ENERGY].functional).energyValue = 3;
		// A web takes two digs, or one with the spider pickaxe (which also passes it freely).
		CellContent net = contents[T.SPIDER_NET] = Content(T.SPIDER_NET, 2, null, typeof(SpiderNetConsumer));
		// The cast holds because Content, when given a null visual, makes a
		// ChangingVisualizerManager.
		ChangingVisualizerManager cv = (ChangingVisualizerManager)net.vizualizer;
		// One dig shows the web, and at two digs the cell shows plain ground.
		cv.visualizerMultipliers = new[] { Multiplier(cv.transform, 1, Vis<ItemedBackedCell>("VisNet", Item<InnerItem>("Web").transform)), Multiplier(cv.transform, 2, ground) };
		net.destoryedByPickaxe = true;
		net.pickaxeType = UpgradeItemType.PICK_SPIDER;
		contents[T.DEATH] = Content(T.DEATH, 1, Vis<ItemedBackedCell>("VisLava", Item<InnerItem>("Lava").transform), typeof(DeathConsumer));
		AnimatedKillingItem stone = Item<AnimatedKillingItem>("Stone");
		stone.fallSpeed = 2;
		stone.killCollider = Go("KillCollider", stone.transform);
		stone.killCollider.layer = 14;
		BoxCollider2D kc = stone.killCollider.AddComponent<BoxCollider2D>();
		kc.isTrigger = true;
		// The stone's kill collider is a 0.4 by 0.4 trigger on layer 14.
		kc.size = new Vector2(0.4f, 0.4f);
		contents[T.STONE] = Content(T.STONE, 1, Vis<ItemedBackedCell>("VisStone", stone.transform), null);
		contents[T.DYNAMITE] = Content(T.DYNAMITE, 1, Vis<ItemedBackedCell>("VisDynamite", Item<DynamiteItem>("Dynamite").transform), null);
		// An enemy cell takes no digs and has no background, matching the cave cells the enemy
		// walks through.
		contents[T.ENEMY] = Content(T.ENEMY, 0, Vis<VisualCell>("VisCave", null), null);
		contents[T.ENEMY].noBackground = true;
		CheckpointItem cpi = Item<CheckpointItem>("Lamp");
		cpi.lightOn = Go("LightOn", cpi.transform);
		cpi.rowLabel = Lbl(cpi.transform, "checkpointRow");
		contents[T.CHECKPOINT] = Content(T.CHECKPOINT, 1, Vis<CheckpointVisualCell>("VisCheckpoint", cpi.transform), typeof(CheckpointConsumer));
		contents[T.BOSS_EMPTY] = Content(T.BOSS_EMPTY, 1, Vis<VisualCell>("VisBossEmpty", null), typeof(BossEmptyConsumer));
		contents[T.BOSS_TOP] = Content(T.BOSS_TOP, 0, Vis<VisualCell>("VisBossTop", null), typeof(BossTopConsumer));
		// All fourteen treasure contents share one visual and differ only in their consumer's
		// treasureId, from 0 to 13. The worlds place ids 0, 1 and 2.
		treasureContents = new CellContent[14];
		Transform tresVis = Vis<ItemedBackedCell>("VisTreasure", Item<InnerItem>("Treasure").transform);
		for (int i = 0; i < 14; i++)
		{
			treasureContents[i] = Content(T.TREASURE, 1, tresVis, typeof(TreasureConsumer));
			((TreasureConsumer)treasureContents[i].functional).treasureId = i;
		}
	}

	static VisualiserMultiplier Multiplier(Transform parent, int digs, Transform vis)
	{
		VisualiserMultiplier m = Add<VisualiserMultiplier>("Stage" + digs, parent);
		m.requiredDigs = digs;
		m.visualizerPrefab = vis;
		return m;
	}

	static CellContent Content(T type, int digSteps, Transform vis, Type consumer)
	{
		CellContent c = Pf<CellContent>("Content" + type);
		c.contentType = type;
		c.digSteps = digSteps;
		// A null visual gets a ChangingVisualizerManager whose stages are filled by the caller.
		// Otherwise a SimpleVisualizerManager shows the given prefab.
		if (vis == null) c.vizualizer = Add<ChangingVisualizerManager>("Visual", c.transform);
		else (c.vizualizer = Add<SimpleVisualizerManager>("Visual", c.transform)).GetComponent<SimpleVisualizerManager>().visualizerPrefab = vis;
		// The consumer is added by Type to a Function child. The cast requires that type to derive
		// from FunctionalConsumer, or it throws InvalidCastException.
		if (consumer != null) c.functional = (FunctionalConsumer)Go("Function", c.transform).AddComponent(consumer);
		return c;
	}

	static I Item<I>(string name) where I : InnerItem
	{
		I it = Pf<I>(name);
		// Every item has a Model child with a sprite.
		it.model = Go("Model", it.transform);
		Spr(it.model);
		return it;
	}

	static Transform Vis<V>(string name, Transform item) where V : VisualCell
	{
		V v = Pf<V>(name);
		CellOutline o = v.outline = Add<CellOutline>("Outline", v.transform);
		// There is one outline part per CellDirection name. activePart is one more Bottom part,
		// separate from the array.
		o.outlineParts = Array.ConvertAll(Enum.GetNames(typeof(CellDirection)), n => Part(o.transform, n));
		o.activePart = Part(o.transform, "Bottom");
		v.dissapirable = Add<Dissapirable>("Dig", v.transform);
		v.dissapirable.dissapearPrefab = dissapearPrefab;
		// Only Simple4BackVisualCell takes the ground backs, and only ItemedBackedCell takes an
		// item and an ItemPosition child with −0.05 passed as its last value.
		if (v is Simple4BackVisualCell s) s.backsPrefabs = groundBacks;
		if (v is ItemedBackedCell ic)
		{
			ic.itemPrefab = item;
			ic.itemPosition = Go("ItemPosition", v.transform, 0, 0, -0.05f).transform;
		}
		return v.transform;
	}

	static OutlinePart Part(Transform parent, string name)
	{
		OutlinePart p = Add<OutlinePart>("Part" + name, parent);
		p.outlinePrefab = outlinePiece;
		p.specialOutlinesItems = new Transform[0];
		p.specialOutlinesPlayer = new Transform[0];
		return p;
	}

	// ---------------------------------------------------------------- environment and worlds

	static void BuildEnvironment()
	{
		Environment env = Pf<Environment>("Environment");
		Transform e = env.transform;
		envPrefab = env.gameObject;
		env.patternCell = cellPrefab.GetComponent<Cell>();
		env.currentTerain = Add<CelledTerrain>("Terrain", e);
		env.playerStartPosition = Go("PlayerStart", e, 0, 0.5f).transform;
		env.referencePosition = Go("Reference", e, 0, 0.5f).transform;
		env.hittedPlayerPosition = Go("HittedPlayer", e, 1.4f, 1.2f).transform;
		// The hit position is turned 60 degrees about the z axis.
		env.hittedPlayerPosition.localRotation = Quaternion.Euler(0, 0, 60);
		env.lightsContainer = Add<LightsContainer>("Lights", e);

		// The first world starts at score 0. Its sequences below give 12+1+2+1+2+1+4+1+6+2+4 = 36
		// rows.
		World w0 = World(e, 0, 0);
		Generator(w0, Seq(T.GROUND, T.GOLD, T.GROUND, T.ENERGY, T.GROUND, T.SPIDER_NET, T.GROUND, T.GOLD, T.GROUND, T.ENERGY, T.GROUND, T.GROUND),
			Tres(0), Seq(T.GROUND, T.CHECKPOINT), Alt(T.DEATH), Seq(T.GROUND, T.GROUND), Alt(T.STONE), Seq(T.GROUND, T.GROUND, T.GROUND, T.ENERGY),
			Tres(1), Cave(6), Seq(T.GROUND, T.CHECKPOINT), Seq(T.GROUND, T.GROUND, T.ENERGY, T.GROUND));
		// The second world's start score is the first world's row total, 36, so scores continue
		// across worlds.
		World w1 = World(e, 1, w0.terrainGenerator.totalToGenerate);
		Generator(w1, Seq(T.GROUND, T.CHECKPOINT), Seq(T.GROUND, T.GOLD, T.GROUND, T.ENERGY), Tres(2), Seq(T.GROUND), Seq(T.GROUND, T.CHECKPOINT),
			Seq(T.GROUND, T.GROUND, T.BOSS_EMPTY, T.EMPTY, T.EMPTY, T.EMPTY, T.BOSS_TOP, T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE,
				T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE, T.GROUND, T.DYNAMITE, T.GROUND, T.GROUND),
			Seq(T.GROUND, T.CHECKPOINT));
		// Only the second world sets its music.
		w1.levelMusic = MusicType.LEVEL1;
		// The boss is built after Generator, on the second world's object.
		BuildBossWorld(w1, env);
		env.worlds = new[] { w0, w1 };
		// The menu world reuses id 0 and score 0 and gets five ground rows. It is not part of
		// env.worlds.
		env.menuWorld = World(e, 0, 0);
		env.menuWorld.name = "MenuWorld";
		Generator(env.menuWorld, Seq(T.GROUND, T.GROUND, T.GROUND, T.GROUND, T.GROUND));

		WindaScene lift = Add<WindaScene>("Lift", e, 0, 30);
		lift.sceneTime = 2;
		lift.playerPosition = Go("LiftPlayer", lift.transform).transform;
		lift.cameraPosition = Go("LiftCamera", lift.transform, 0, 0, -10).transform;
		Fill(lift);
		// There are three general cut-scene slots and only the first holds the lift. The lift
		// starts inactive.
		env.generalCutScenes = new CutScene[] { lift, null, null };
		lift.gameObject.SetActive(false);
	}

	static World World(Transform env, int id, int startScore)
	{
		World w = Add<World>("World" + id, env);
		w.worldId = id;
		w.worldStartScore = startScore;
		w.cutScenes = new CutScene[0];
		// Each world gets the explosion prefab. Its cut scenes stay empty unless BuildBossWorld
		// replaces them.
		w.explosionPrefab = explosionPrefab;
		w.terrainGeneratorName = "";
		return w;
	}

	// Sequence builders: each returns a function that adds the sequence under the generator.
	delegate RowSequence SeqMaker(TerrainGenerator g, CellProducer p);

	/// <summary>
	/// Each type becomes one row, so toGenerate is the number of types given.
	/// </summary>
	static SeqMaker Seq(params T[] types)
	{
		return (g, p) => {
			SequentialRowSequence s = Add<SequentialRowSequence>("Seq", g.transform);
			s.types = types;
			s.toGenerate = types.Length;
			return s;
		};
	}

	/// <summary>A row of one killing type; SimpleRowSequence turns every cell after a killing one into
	/// ground, so the row alternates the type and GROUND.</summary>
	static SeqMaker Alt(T type)
	{
		return (g, p) => {
			SimpleRowSequence s = Add<SimpleRowSequence>("Alt" + type, g.transform);
			s.toGenerate = 1;
			// The row holds one probability entry with the given type and no other.
			Add<CellProbability>("P" + type, s.transform).cellType = type;
			return s;
		};
	}

	static SeqMaker Tres(int id)
	{
		return (g, p) => {
			TreasureSequence s = Add<TreasureSequence>("Treasure" + id, g.transform);
			s.toGenerate = 1;
			s.treasureId = id;
			// This finds the producer's treasure factory, which Generator adds before it runs any
			// maker.
			s.treasureFactory = (TreasureContentFactory)Array.Find(p.contents, f => f is TreasureContentFactory);
			return s;
		};
	}

	static SeqMaker Cave(int rows)
	{
		return (g, p) => {
			CaveSequence s = Add<CaveSequence>("Cave", g.transform);
			s.toGenerate = rows;
			// The cave sequence has no killing types, and its fill is a single GROUND probability.
			s.killingTypes = new T[0];
			Add<CellProbability>("PGround", s.transform).cellType = T.GROUND;
			// Two caves, a third of the row from either end, each with an enemy: off the straight way down.
			s.caveData = new CaveData[2];
			for (int i = 0; i < 2; i++)
			{
				CaveData d = s.caveData[i] = Add<CaveData>("CaveData" + i, s.transform);
				d.maxStartDiffX = 1;
				d.maxStartDiffY = 1;
				CaveDescriptor cd = Add<CaveDescriptor>("CaveShape", d.transform);
				cd.minWidth = 2;
				cd.maxWidth = 3;
				cd.repeat = 3;
				// Each cave is 2 to 3 wide, repeated 3 times, and its start may differ by 1 in x
				// and y.
				d.descriptors = new[] { cd };
			}
			return s;
		};
	}

	/// <summary>
	/// Builds a world's generator. It creates the row producer and cell producer, one factory per
	/// content type plus the treasure factory, then runs the makers in order and sums their rows.
	/// </summary>
	static void Generator(World w, params SeqMaker[] seqs)
	{
		TerrainGenerator g = Add<TerrainGenerator>("Generator", w.transform);
		w.terrainGenerator = g;
		RowsProducer rp = g.rowProducer = Add<RowsProducer>("RowsProducer", g.transform);
		rp.rowPrefab = rowPrefab;
		CellProducer cp = rp.cellProducer = Add<CellProducer>("CellProducer", rp.transform);
		cp.cellPrefab = cellPrefab;
		List<CellContentFactory> fs = new List<CellContentFactory>();
		foreach (KeyValuePair<T, CellContent> kv in contents)
		{
			// Only ENEMY gets an EnemyContentFactory, which also carries the shared mole prefab.
			CellContentFactory f = kv.Key == T.ENEMY ? Add<EnemyContentFactory>("Factory" + kv.Key, cp.transform) : Add<CellContentFactory>("Factory" + kv.Key, cp.transform);
			f.contentType = kv.Key;
			f.contentPrefabs = new[] { kv.Value };
			if (f is EnemyContentFactory ef) ef.enemies = new[] { enemyPrefab ?? (enemyPrefab = Enemy()) };
			fs.Add(f);
		}
		TreasureContentFactory tf = Add<TreasureContentFactory>("FactoryTREASURE", cp.transform);
		tf.contentType = T.TREASURE;
		tf.contentPrefabs = treasureContents;
		fs.Add(tf);
		cp.contents = fs.ToArray();
		// The makers run after cp.contents is set, so Tres can find its factory.
		g.rowSequences = Array.ConvertAll(seqs, s => s(g, cp));
		g.totalToGenerate = 0;
		foreach (RowSequence s in g.rowSequences) g.totalToGenerate += s.toGenerate;
		// The empty and top sequences are made after the total has been summed, so their rows do
		// not count toward totalToGenerate.
		g.emptyRowSequence = Seq(T.EMPTY)(g, cp);
		g.topRowSequence = Seq(T.GROUND)(g, cp);
		CaveEnemyPostprocessor ep = Add<CaveEnemyPostprocessor>("Enemies", g.transform);
		// The cave postprocessor uses the same enemy factory, which exists because contents always
		// has an ENEMY entry.
		ep.enemyFactory = (EnemyContentFactory)Array.Find(cp.contents, f => f is EnemyContentFactory);
		g.rowPostprocessors = new RowPostprocessor[] { ep };
	}

	static CaveEnemy enemyPrefab;

	static CaveEnemy Enemy()
	{
		// The mole has a 0.5 by 0.5 trigger collider and a sprite model.
		CaveEnemy c = Pf<CaveEnemy>("Mole");
		BoxCollider2D b = c.gameObject.AddComponent<BoxCollider2D>();
		b.isTrigger = true;
		b.size = new Vector2(0.5f, 0.5f);
		Spr(Go("Model", c.transform));
		return c;
	}

	/// <summary>The boss of the last world: its scene and talks, the defeated and final scenes.</summary>
	static void BuildBossWorld(World w, Environment env)
	{
		BossScene bs = w.bossScene = Add<BossScene>("BossScene", w.transform);
		bs.bossLocation = Go("BossLocation", bs.transform, 0, 6).transform;
		Boss boss = Pf<Boss>("Boss");
		BossParts(boss);
		bs.bossPrefab = boss.gameObject;
		// The first talk's done handler raises ACTIVATE_TNT. Its two lines alternate sides.
		bs.talkSequence = TalkSeq(bs.transform, "BossTalk", WarningType.ACTIVATE_TNT, "YOU WILL NEVER GET HER BACK!", "LET HER GO, MOLE KING!");
		// No fight follows this talk: it ends on the boss yielding, not on the dynamite call.
		bs.talkFinishedSequence = TalkSeq(bs.transform, "BossTalkAgain", WarningType.BOSS_DEFEATED, "YOU AGAIN? FINE, PASS.");
		bs.startActions = new List<BossAction> { State(bs.transform, BossState.TALKING) };
		BossDestroyAction destroy = Add<BossDestroyAction>("Destroy", bs.transform);
		bs.destroyAction = destroy;
		BossShakeAction shake = Add<BossShakeAction>("Shake", bs.transform);
		shake.actionTimeout = 1;
		BossPlayRepeatedSound rumble = Add<BossPlayRepeatedSound>("Rumble", bs.transform);
		rumble.envEffect = EnvironmentEffect.AVALANCHE;
		rumble.actionTimeout = 1;
		// The boss attacks once the miner starts the escape with a tap.
		BossStateAction attack = State(bs.transform, BossState.ATTACK);
		EnvStateCondition cond = Add<EnvStateCondition>("EscapeStarted", attack.transform);
		cond.env = env;
		cond.requiredState = EnvironmentState.BOSS_ESCAPE;
		attack.doneCondition = cond;
		attack.nextActions = new List<BossAction> { destroy, shake, rumble };
		bs.bossActions = new List<BossAction> { attack };
		bs.gameFinishedActions = new List<BossAction>();
		bs.rigidPartsParent = Go("RigidParts", bs.transform, 0, 5).transform;
		Add<Rigidbody2D>("Rock", bs.rigidPartsParent).bodyType = RigidbodyType2D.Kinematic;
		bs.princessObject = Go("Princess", bs.transform, 1, 5);
		// Actions made with Add rather than State get an empty nextActions list here if they have
		// none.
		foreach (BossAction a in bs.GetComponentsInChildren<BossAction>(true)) { if (a.nextActions == null) a.nextActions = new List<BossAction>(); }

		BossDefeatedScene bd = Add<BossDefeatedScene>("BossDefeated", w.transform, 0, 60);
		bd.sceneTime = 2;
		// The defeated scene lasts 2 seconds and shows the darken overlay when it ends. Its boss
		// has the same parts as the prefab boss and a RotationgObject.
		bd.showDarkenOnEnd = true;
		bd.playerPosition = Go("PlayerPosition", bd.transform).transform;
		bd.cameraPosition = Go("Camera", bd.transform, 0, 0, -10).transform;
		bd.boss = Add<Boss>("DefeatedBoss", bd.transform, 0, 2);
		BossParts(bd.boss);
		bd.boss.gameObject.AddComponent<RotationgObject>();
		Fill(bd);

		FallBossScene fb = Add<FallBossScene>("FinalScene", w.transform, 0, 90);
		fb.sceneTime = 5;
		fb.cameraPosition = Go("Camera", fb.transform, 0, 1, -10).transform;
		fb.fallingBoss = Go("FallingBoss", fb.transform, 0, 6).transform;
		fb.bossHandler = fb.fallingBoss.gameObject.AddComponent<BossHandler>();
		fb.fallingBoss.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		BoxCollider2D fc = fb.fallingBoss.gameObject.AddComponent<BoxCollider2D>();
		fc.isTrigger = true;
		// The falling boss has a kinematic body and a trigger collider. Four points are given,
		// followed by a ground with an 8 by 1 collider.
		fb.points = new[] { Go("P0", fb.transform, 0, 6).transform, Go("P1", fb.transform, 1, 4).transform, Go("P2", fb.transform, 0.5f, 0.2f).transform, Go("P3", fb.transform, 0.5f, -1).transform };
		fb.ground = Go("Ground", fb.transform, 0, -0.5f).transform;
		fb.ground.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(8, 1);
		// The final chest is a prefab with its own body, animation and panel.
		Chest chest = Pf<Chest>("FinalChest");
		chest.rigid = chest.gameObject.AddComponent<Rigidbody2D>();
		chest.anim = chest.gameObject.AddComponent<SkeletonAnimation>();
		chest.panel = chest.gameObject.AddComponent<UIPanel>();
		Fill(chest);
		fb.specialPrefab = chest.gameObject;
		fb.princess = Go("Princess", fb.transform, 2, 0);
		fb.destPlayer = Go("DestPlayer", fb.transform, -0.5f, 0).transform;
		fb.destPrincess = Go("DestPrincess", fb.transform, 0.5f, 0).transform;
		// There are three slots, indexed by CutSceneType. BOSS_DEFEATED and FINAL_SCENE are
		// filled, and any other slot stays null.
		w.cutScenes = new CutScene[3];
		w.cutScenes[(int)CutSceneType.BOSS_DEFEATED] = bd;
		w.cutScenes[(int)CutSceneType.FINAL_SCENE] = fb;
		// The boss scene is filled last, after its talks, actions and cut scenes exist.
		Fill(bs);
	}

	/// <summary>
	/// These parts are shared by the prefab boss and the defeated-scene boss. Both use the mole
	/// fall effect for hurt and death.
	/// </summary>
	static void BossParts(Boss b)
	{
		b.anim = b.gameObject.AddComponent<SkeletonAnimation>();
		b.animDefines = Anims(b.transform, typeof(BossState), "mole");
		b.bossPlaceDelta = Go("PlaceDelta", b.transform, 0, -0.5f).transform;
		b.hitTransform = Go("Hit", b.transform).transform;
		b.removeTransform = Go("Remove", b.transform, 0, 1).transform;
		b.centerPoint = Go("Center", b.transform).transform;
		b.hurtEffect = b.diedEffect = EnemyEffect.MOLE_FALL;
	}

	static BossStateAction State(Transform parent, BossState s)
	{
		BossStateAction a = Add<BossStateAction>("State" + s, parent);
		a.state = s;
		// nextActions starts as an empty list, so attack can replace it without a null check.
		a.nextActions = new List<BossAction>();
		return a;
	}

	static TalkSequence TalkSeq(Transform parent, string name, WarningType warning, params string[] lines)
	{
		TalkSequence t = Scr<TalkSequence>(parent, name);
		// The talk panels are deactivated and taken out of hidden, so only the boss scene shows
		// them.
		t.panels[0].gameObject.SetActive(false);
		hidden.Remove(t.panels[0]);
		t.clouds = new List<TalkCloud>();
		for (int i = 0; i < lines.Length; i++)
		{
			TalkCloud c = Talk(P(t), name + i, false, lines[i]);
			c.leftSide = i % 2 == 0;
			c.showTimeout = i == 0 ? 0.3f : 2f;
			c.sequences[0].showTimeout = 0.3f;
			hidden.Remove(c.panels[0]);
			c.panels[0].gameObject.SetActive(false);
			t.clouds.Add(c);
		}
		t.talkDoneHandler = Add<TalkCloudDoneHandler>("TalkDone", t.transform);
		t.talkDoneHandler.warning = warning;
		return t;
	}
}
