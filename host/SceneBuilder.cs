using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using GameToolkit.Localization;
using PathologicalGames;

/// <summary>
/// Builds in code what the missing Unity scene and prefabs held: the objects, their component
/// fields, the level data and the button wiring. Art is blank. Prefabs are built in PrefabMode and
/// only instantiated or spawned. Scene objects are built under inactive roots and activated in the
/// order the game needs (SoundEngine and PlayerVals first, GameEngine last).
/// </summary>
public static partial class SceneBuilder
{
	static GameEngine ge;
	static FollowCamera cam;
	static Park park;
	static UpgradesManager upgrades;
	static Player playerPrefab;
	static List<ShopPlayer> shopPlayers;
	static ShopPlayer packPlayer;
	static readonly List<UIPanel> hidden = new List<UIPanel>();
	static readonly Dictionary<UIPanel, GameScreen> owners = new Dictionary<UIPanel, GameScreen>();

	public static void Build()
	{
		hidden.Clear();
		owners.Clear();
		EngineHost.PrefabMode = false;
		LocalizationSettings ls = ScriptableObject.CreateInstance<LocalizationSettings>();
		ls.AvailableLanguages.Clear();
		ls.AvailableLanguages.AddRange(new[] { SystemLanguage.English, SystemLanguage.Polish, SystemLanguage.German });
		Resources.Register("LocalizationSettings", ls);

		GameObject pools = new GameObject("Pools");
		foreach (string p in new[] { "Rows", "Cells", "CellContents", "CellBacks", "Visualizers", "GroundBacks", "Items", "Outlines", "Notifications", "Dissapears", "Lights" })
			new GameObject(p).AddComponent<SpawnPool>().transform.SetParent(pools.transform, false);

		ge = Root("GameEngine").AddComponent<GameEngine>();

		EngineHost.PrefabMode = true;
		BuildPrefabs();
		EngineHost.PrefabMode = false;

		// SoundEngine: one bank per ClipType, a clip per value of the enum the bank is played by.
		GameObject se = Root("SoundEngine");
		List<SoundBank> banks = new List<SoundBank>();
		Type[] clipEnums = { typeof(MusicType), typeof(UIClipType), typeof(UIClipType), typeof(PlayerEffect), typeof(GameplayEffect), typeof(EnemyEffect), typeof(EnvironmentEffect) };
		foreach (ClipType t in Enum.GetValues(typeof(ClipType)))
		{
			SoundBank b = Add<SoundBank>(t.ToString(), se.transform);
			b.type = t;
			b.randomClips = false;
			b.audSource = b.gameObject.AddComponent<AudioSource>();
			b.audSource.loop = t == ClipType.MUSIC;
			string[] names = Enum.GetNames(clipEnums[(int)t]);
			b.clips = Array.ConvertAll(names, n => Clip(n));
			banks.Add(b);
		}
		se.AddComponent<SoundEngine>().soundBanks = banks.ToArray();
		se.SetActive(true);

		PlayerVals pv = new GameObject("PlayerVals").AddComponent<PlayerVals>();

		GameObject services = Root("Services");
		upgrades = Add<UpgradesManager>("UpgradesManager", services.transform);
		upgrades.pickaxes = new[] { Item("pickSpider", 0, UpgradeItemType.PICK_SPIDER, 1, "SPIDER PICKAXE: BREAKS WEBS", 40, 80) };
		upgrades.specials = new[] { Item("helmStone", 1, UpgradeItemType.HELM_STONE, 1, "STONE HELMET", 60), Item("maskLava", 2, UpgradeItemType.MASK_LAVA_EXPLOSION, 2, "LAVA MASK", 90) };
		List<InputHandler> inputs = new List<InputHandler> {
			Add<KeyboardInputHandler>("Keyboard", services.transform), Add<MouseInputHandler>("Mouse", services.transform),
			Add<MultiTouchInputHandler>("MultiTouch", services.transform), Add<ATVInputHandler>("ATV", services.transform) };
		Add<LeaderboardsAccessor>("LeaderboardsAccessor", services.transform);
		Add<LocalsManager>("LocalsManager", services.transform);
		ge.adsManager = Add<AdvertsManager>("AdvertsManager", services.transform);
		ge.purchaser = Add<Purchaser>("Purchaser", services.transform);
		ge.timeScaller = Add<TimeScaller>("TimeScaller", services.transform);
		ge.multiSwpie = Add<MultitouchSwipeInputHandler>("Swipe", services.transform);
		services.SetActive(true);

		BuildCamera();
		BuildPark();
		ge.topScene = Add<TopScene>("TopScene", null, 0, 6);
		Add<SpriteRoot>("Sky", ge.topScene.transform);

		GUIController portrait = BuildGui("GUI"), tv = BuildGui("GUI_TV");
		portrait.transform.parent.gameObject.SetActive(true);
		tv.transform.parent.gameObject.SetActive(true);
		foreach (UIPanel p in hidden) if (!owners.ContainsKey(p)) p.gameObject.SetActive(false);

		new GameObject("DismissPanels").AddComponent<DismissPanels>();
		ge.playerVals = pv;
		ge.guiController = portrait;
		ge.controllers = new[] { portrait, tv };
		ge.inputHandlers = inputs;
		ge.followCamera = cam;
		ge.park = park;
		ge.upgradesManager = upgrades;
		ge.envPrefab = envPrefab;
		ge.envPosition = Go("EnvPosition", null).transform;
		ge.playerPrefab = playerPrefab;
		ge.playerPrefabs = shopPlayers;
		ge.bagPrefab = bagPrefab;
		ge.playerToUnlock = shopPlayers.Find(s => s.unlockedByLike);
		ge.directLight = Add<Light>("DirectLight", null);
		ge.checkpointMessLocalized = L("CHECKPOINT REACHED!", "PUNKT KONTROLNY!", "KONTROLLPUNKT!");
		ge.worldMessLocalized = L("NEW WORLD!", "NOWY SWIAT!", "NEUE WELT!");
		Fill(ge);
		ge.gameObject.SetActive(true);
	}

	// ---------------------------------------------------------------- scene pieces

	static void BuildCamera()
	{
		GameObject rig = Root("FollowCamera");
		rig.transform.position = new Vector3(0, 3, -10);
		cam = rig.AddComponent<FollowCamera>();
		Camera c = Add<Camera>("GameCamera", rig.transform);
		c.orthographicSize = 3.25f;
		cam.cameras = new[] { c };
		GameObject positions = Go("CameraPositions", null);
		cam.cameraPositions = new[] { Go("INITIAL", positions.transform, 0, 3, -10).transform, Go("PLAYING", positions.transform, 0, -1.5f, -10).transform };
		cam.topLeft = Go("TopLeft", rig.transform, 0, 0, 10).transform;
		cam.bottomRight = Go("BottomRight", rig.transform, 0, 0, 10).transform;
		cam.deltas = new[] { Vector3.zero, new Vector3(0, 1.5f, 0), new Vector3(0, 1, 0) };
		rig.SetActive(true);
	}

	/// <summary>The park: the house at x 0 and buildings 0-14 alternating right and left of it,
	/// 3 units apart. The list index is the treasure id.</summary>
	static void BuildPark()
	{
		GameObject root = Root("Park");
		// On a child woken after the buildings: Park.Awake hides them, and their Awake must run first.
		park = Add<Park>("ParkLogic", root.transform);
		park.house = Add<House>("House", root.transform, 0, 1.5f);
		park.house.parts = Array.ConvertAll(new[] { HouseFeature.NONE, HouseFeature.FEATURE_1 }, f => {
			HousePart hp = Add<HousePart>("HousePart" + (int)f, park.house.transform);
			hp.requiredFeature = f;
			hp.anim = hp.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
			hp.anims = Anims(hp.transform, typeof(HousePartState), "house");
			return hp;
		});
		park.buildings = new List<TreasureBuilding>();
		park.treasuresNames = new string[15];
		for (int i = 0; i < 15; i++)
		{
			float x = (i % 2 == 0 ? 1 : -1) * 3 * (i / 2 + 1);
			TreasureBuilding b = Add<TreasureBuilding>("Building" + i, root.transform, x, 1.5f);
			b.treasureId = i;
			b.treasureName = park.treasuresNames[i] = "TREASURE " + i;
			b.treasureLocalizedName = L("TREASURE " + i, "SKARB " + i, "SCHATZ " + i);
			b.incomeTime = 1;
			// Treasures 0-2 lie at their rows of the level data; the others deeper than it ends.
			b.depthOfOccurence = i < 3 ? new[] { 12, 23, 42 }[i] : 80 + 10 * i;
			b.levelObjects = new GameObject[3];
			for (int l = 0; l < 3; l++)
			{
				b.levelObjects[l] = Go("Level" + l, b.transform);
				b.levelObjects[l].AddComponent<TreasureModel>();
				Add<SpriteRoot>("Model", b.levelObjects[l].transform);
			}
			b.dailyIncomePosition = Go("DailyIncomePosition", b.transform, 0, 1).transform;
			b.touristFirstLoc = Go("TouristFirstLoc", b.transform, -1, 0).transform;
			b.miniaturePrefab = miniatures[i];
			park.buildings.Add(b);
		}
		park.basePlPos = Go("BasePlPos", root.transform, 1, 1).transform;
		park.nextPlayerPos = Go("NextPlayerPos", root.transform, 1.7f, 1).transform;
		park.leftEnd = Go("LeftEnd", root.transform, -25, 1).transform;
		park.rightEnd = Go("RightEnd", root.transform, 25, 1).transform;
		park.buildCont = root.transform;
		park.touristPrefab = touristPrefab;
		park.gameObject.SetActive(false);
		root.SetActive(true);
		park.gameObject.SetActive(true);
	}

	static UnlockedItem Item(string name, int id, UpgradeItemType type, int level, string desc, params int[] prices)
	{
		UnlockedItem it = Add<UnlockedItem>(name, upgrades.transform);
		it.id = id;
		it.upgradeItemType = type;
		it.requiredLevel = level;
		it.description = desc;
		it.prices = prices;
		it.miniature = Prefab(name + "Miniature");
		return it;
	}

	// ---------------------------------------------------------------- helpers

	static GameObject Root(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Go(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>A prefab asset (only call while PrefabMode is on) with a blank sprite.</summary>
	static GameObject Prefab(string name)
	{
		bool pm = EngineHost.PrefabMode;
		EngineHost.PrefabMode = true;
		GameObject g = new GameObject(name);
		Spr(g);
		EngineHost.PrefabMode = pm;
		return g;
	}

	/// <summary>A blank EZGUI sprite with the renderer and material it draws with.</summary>
	static PackedSprite Spr(GameObject g)
	{
		g.AddComponent<MeshRenderer>().materials = new[] { new Material((Shader)null) };
		return g.AddComponent<PackedSprite>();
	}

	static AudioClip Clip(string name) { return AudioClip.Create(name, 44100 * 30, 1, 44100, false); }

	static LocalizedText L(string en, string pl = null, string de = null)
	{
		LocalizedText t = ScriptableObject.CreateInstance<LocalizedText>();
		t.name = en;
		t.SetLocaleItems(new LocaleItem<string>(SystemLanguage.English, en), new LocaleItem<string>(SystemLanguage.Polish, pl ?? en),
			new LocaleItem<string>(SystemLanguage.German, de ?? en));
		return t;
	}

	/// <summary>One AnimationDefine per value of the enum, named after it, for arrays indexed by it.</summary>
	static AnimationDefine[] Anims(Transform parent, Type e, string skin)
	{
		return Array.ConvertAll(Enum.GetNames(e), n => {
			AnimationDefine a = Add<AnimationDefine>("anim_" + n, parent);
			a.animName = n.ToLowerInvariant();
			a.animSkin = skin;
			return a;
		});
	}

	/// <summary>
	/// Puts blank objects into the null public fields of a component: empty arrays and lists, a
	/// child object (named after the field) holding a component of the field's type, blank assets.
	/// Game components made so are filled the same way, depth levels down.
	/// </summary>
	static void Fill(Component c, int depth = 3)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly) continue;
			object v = f.GetValue(c);
			if (v is UnityEngine.Object o ? o != null : v != null) continue;
			object n = Blank(f.FieldType, f.Name, c.transform, depth);
			if (n != null) f.SetValue(c, n);
		}
	}

	static object Blank(Type t, string name, Transform parent, int depth)
	{
		if (t == typeof(string)) return "";
		if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		if (t == typeof(GameObject)) return Go(name, parent);
		if (t == typeof(Transform)) return Go(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(t))
		{
			if (t.IsAbstract) return null;
			GameObject g = Go(name, parent);
			if (t == typeof(LocalizedEZGUILabel)) g.AddComponent<SpriteText>();
			if (t == typeof(PackedSprite)) return Spr(g);
			Component k = g.AddComponent(t);
			if (k is AnimationDefine a) a.animName = name;
			if (t.Assembly == typeof(GameEngine).Assembly && depth > 0) Fill(k, depth - 1);
			return k;
		}
		if (t == typeof(Material)) return new Material((Shader)null);
		if (t == typeof(AudioClip)) return Clip(name);
		if (t == typeof(LocalizedText)) return L(name);
		if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			return Activator.CreateInstance(t, true);
		return null;
	}

	/// <summary>
	/// The GUI screens are all in the scene when it loads; once every object has started (the
	/// game engine shows its first screen in Start), the panels of the screens not shown are
	/// dismissed, as the GUI's panels start out of view.
	/// </summary>
	class DismissPanels : MonoBehaviour
	{
		void Start()
		{
			foreach (KeyValuePair<UIPanel, GameScreen> kv in owners)
				if (kv.Key != null && kv.Value != null && !kv.Value.isVisible()) kv.Key.gameObject.SetActive(false);
			owners.Clear();
			Destroy(gameObject);
		}
	}
}
