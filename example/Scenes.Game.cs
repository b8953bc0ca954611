// The "game" scene: the maze generator with its cell prefabs, the Player, the HUD (uiManager and the
// Canvas with its faders), the revive menu, the map camera and the d-pad. Names, tags and nesting
// follow what the game's scripts look up: the checkConnection probe sits two levels below
// mazeManager, exitManager three levels below its cell, walls are "Terrain", floors "Ground".
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>The biome cell prefabs, in mazeManager's biome order (the last one needs scifi1).</summary>
	public static readonly string[] Biomes = { "dungeon", "cellar", "labyrinth", "temple", "catacombs", "caves", "ruins", "tundra", "corridor" };

	/// <summary>The player's weapons; chests offer the same list by index (2 must be the hammer).</summary>
	public static readonly string[] Weapons = { "Dagger", "Bow", "Hammer", "Bomb", "Torch", "Mace" };

	public static void Game()
	{
		Leaderboard();
		GameObject canvas = Canvas();
		GameObject light = null;
		GameObject player = Player(canvas, out light);
		Maze(false);
		Obj("mapCamera", null, new Vector3(12, 20, 12)).Add<Camera>().gameObject.Add<mapManager>();
		Revive(canvas, false);
	}

	// ---- the maze ----

	/// <summary>mazeManager with one cell prefab per biome.</summary>
	public static mazeManager Maze(bool forMenu)
	{
		GameObject[] cells = new GameObject[Biomes.Length];
		for (int i = 0; i < Biomes.Length; i++) cells[i] = Cell(Biomes[i], forMenu);
		return Obj("mazeManager").Add<mazeManager>(m =>
		{
			m.cellTypes = cells;
			m.mazeSize = new IntVector2();
			m.isForMenu = forMenu;
			m.enemyRange = new spawnFrequency { startLevel = 2, min = 1, max = 8 };
			m.trapRange = new spawnFrequency { startLevel = 3, min = 1, max = 5 };
			m.enemyTrapRange = new spawnFrequency { startLevel = 30, min = 0, max = 0 };
		});
	}

	/// <summary>One maze cell, two units square, with its walls, floor, probe and loot.</summary>
	public static GameObject Cell(string biome, bool forMenu)
	{
		GameObject cell = Host.Prefab(biome);
		GameObject floor = Obj("floor", cell).Tagged("Ground");
		floor.Box(new Vector3(2, 0.1f, 2));
		floor.Add<MeshRenderer>();
		GameObject[] Walls(string side, Vector3 at)
		{
			GameObject wall = Obj(side + "Wall", cell, at).Inactive();
			wall.Add<MeshRenderer>();
			return new[] { wall };
		}
		Collider Side(string side, Vector3 at, Vector3 size)
		{
			GameObject c = Obj(side + "Collider", cell, at).Tagged("Terrain");
			BoxCollider box = c.Box(size);
			box.enabled = false;
			return box;
		}
		GameObject probe = Obj("checkConnection", cell, new Vector3(0, 1, 0)).Tagged("CellCheck");
		probe.Box(new Vector3(0.4f, 0.4f, 0.4f), true);
		checkConnection conn = probe.Add<checkConnection>(c => c.isForMenu = forMenu);

		GameObject[] map = new GameObject[4];
		string[] mapSides = { "left", "right", "up", "down" };
		for (int i = 0; i < 4; i++) { map[i] = Obj("map" + mapSides[i], cell, new Vector3(0, 5, 0)).Inactive(); map[i].Add<MeshRenderer>(); }
		GameObject mapCrystal = Obj("mapSquare", cell, new Vector3(0, 5, 0)).Inactive();
		mapCrystal.Add<MeshRenderer>();

		GameObject exit = Exit(cell);
		GameObject chest = Chest(cell);
		GameObject crystal = Obj("crystal", cell, new Vector3(0, 1, 0)).Inactive();
		crystal.Box(new Vector3(0.5f, 1, 0.5f), true);
		GameObject trap = Trap(cell);
		GameObject saved = Prisoner(cell);
		GameObject jail = Obj("jailCell", cell, new Vector3(0, 1, 0)).Inactive().Tagged("Door");
		jail.Box(new Vector3(2, 2, 0.2f));
		GameObject[] broken = new GameObject[4];
		Vector3[] brokenAt = { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 1, -1) };
		for (int i = 0; i < 4; i++)
		{
			broken[i] = Obj("breakableWall", cell, brokenAt[i]).Inactive().Tagged("Door");
			broken[i].Box(i < 2 ? new Vector3(0.2f, 2, 2) : new Vector3(2, 2, 0.2f));
			broken[i].Add<breakableWall>(b => b.breakParticle = Effect("wallBreak"));
		}

		cell.Add<cellManager>(c =>
		{
			c.leftWalls = Walls("left", new Vector3(-1, 1, 0));
			c.rightWalls = Walls("right", new Vector3(1, 1, 0));
			c.upWalls = Walls("up", new Vector3(0, 1, 1));
			c.downWalls = Walls("down", new Vector3(0, 1, -1));
			c.leftCollider = Side("left", new Vector3(-1, 1, 0), new Vector3(0.1f, 2, 2));
			c.rightCollider = Side("right", new Vector3(1, 1, 0), new Vector3(0.1f, 2, 2));
			c.upCollider = Side("up", new Vector3(0, 1, 1), new Vector3(2, 2, 0.1f));
			c.downCollider = Side("down", new Vector3(0, 1, -1), new Vector3(2, 2, 0.1f));
			c.enemies = new[] { Enemy("goblin") };
			c.enemies2 = new[] { Enemy("skeletonGuard") };
			c.enemies3 = new[] { Enemy("ogre") };
			c.trapEnemies = new GameObject[0];
			c.exit = exit; c.floor = floor; c.trap = trap; c.crystal = crystal; c.chest = chest;
			c.mapWalls = map; c.mapCrystal = mapCrystal; c.jailCell = jail; c.checkConn = conn;
			c.isForMenu = forMenu; c.savePeople = saved; c.brokenWalls = broken;
			c.coinPrefab = Coin();
			c.questItems = new[] { new questItem { id = "hunt", @object = Enemy("thief", "thief") } };
			c.grillChest = Chest(null);
			c.corridor = biome == "corridor";
		});
		return cell;
	}

	/// <summary>The exit, with exitManager three levels below the cell.</summary>
	static GameObject Exit(GameObject cell)
	{
		GameObject exit = Obj("exit", cell).Inactive();
		GameObject model = Obj("exitModel", exit);
		GameObject manager = Obj("exitManager", model, new Vector3(0, 1, 0)).Tagged("Event");
		manager.Box(new Vector3(1.2f, 2, 1.2f));
		manager.Add<exitManager>();
		return exit;
	}

	/// <summary>A chest with its lid, its weapon offers (in the player's weapon order) and a quest book.</summary>
	static GameObject Chest(GameObject cell)
	{
		GameObject chest = cell == null ? Host.Prefab("grillChest") : Obj("chest", cell, new Vector3(0, 1, 0)).Inactive();
		chest.tag = "Event";
		chest.Box(new Vector3(0.8f, 0.8f, 0.6f)).enabled = false;
		chest.Sound();
		GameObject bottom = Obj("bottom", chest);
		bottom.Add<MeshFilter>(); bottom.Add<MeshRenderer>();
		GameObject hinge = Obj("hinge", chest, new Vector3(0, 0.3f, -0.3f));
		GameObject top = Obj("top", hinge);
		top.Add<MeshFilter>(); top.Add<MeshRenderer>();
		chestWeapon[] offers = new chestWeapon[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
			offers[i] = new chestWeapon { playerPref = Weapons[i] == "Torch" ? "vision1" : "", @object = Obj(Weapons[i] + "Offer", chest, new Vector3(0, 0.5f, 0)).Inactive() };
		GameObject book = Obj("questBook", chest, new Vector3(0, -0.2f, 0)).Inactive();
		Transform left = Obj("leftHinge", book).transform, right = Obj("rightHinge", book).transform;
		book.Add<questBook>(b => { b.leftHinge = left; b.rightHinge = right; });
		chest.Add<chestManager>(c =>
		{
			c.rewards = new[] { Coin(), Pickup("key"), Pickup("heart") };
			c.weapons = offers; c.questBook = book;
			c.types = new[]
			{
				new chestModels { chestBottomModel = Mesh("chestBottom"), chestTopModel = Mesh("chestTop"), chestBottomMaterial = Material("wood"), chestTopMaterial = Material("wood") },
				new chestModels { chestBottomModel = Mesh("goldBottom"), chestTopModel = Mesh("goldTop"), chestBottomMaterial = Material("gold"), chestTopMaterial = Material("gold") },
			};
			c.bottom = bottom; c.top = top; c.chestHinge = hinge.transform;
			c.openSound = Clip("chestOpen"); c.rewardSound = Clip("reward");
		});
		return chest;
	}

	/// <summary>A floor trap that hurts the player stepping on it.</summary>
	static GameObject Trap(GameObject cell)
	{
		GameObject trap = Obj("trap", cell, new Vector3(0, 0.1f, 0)).Inactive().Tagged("Trap");
		trap.Box(new Vector3(1.2f, 0.3f, 1.2f), true);
		trap.Add<trapManager>();
		return trap;
	}

	/// <summary>A prisoner behind bars, freed by a tap.</summary>
	static GameObject Prisoner(GameObject cell)
	{
		GameObject holder = Obj("savePeople", cell, new Vector3(0, 1, 0)).Inactive().Tagged("Event");
		holder.Box(new Vector3(1, 2, 1));
		holder.Sound();
		people[] models = new people[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject m = Obj("prisoner" + i, holder);
			models[i] = new people { obj = m, anim = m.Add<Animator>() };
		}
		GameObject help = Obj("helpText", holder, new Vector3(0, 1.5f, 0));
		holder.Add<savePeople>(s => { s.helpText = help; s.peopleModels = models; s.xpPopup = Popup(); s.saveSound = Clip("saved"); });
		return holder;
	}

	/// <summary>A coin: a small body that falls to the floor, with a trigger for the player.</summary>
	static GameObject Coin() { return Pickup("coin"); }

	static GameObject Pickup(string name)
	{
		GameObject p = Host.Prefab(name);
		p.layer = 2;
		p.Box(new Vector3(0.3f, 0.3f, 0.3f));
		p.Add<SphereCollider>(s => { s.radius = 0.4f; s.isTrigger = true; });
		p.Body(false);
		p.Add<MeshRenderer>();
		return p;
	}

	/// <summary>The floating "+N" text.</summary>
	static GameObject Popup()
	{
		GameObject p = Host.Prefab("xpPopup");
		p.Add<TextMesh>();
		p.Add<textPopup>();
		return p;
	}

	/// <summary>A one-shot effect that removes itself.</summary>
	static GameObject Effect(string name)
	{
		GameObject p = Host.Prefab(name);
		p.Add<objectLife>();
		return p;
	}

	/// <summary>An enemy that walks the corridors; questId makes it a quest target.</summary>
	public static GameObject Enemy(string name, string questId = null)
	{
		GameObject e = Host.Prefab(name).Tagged("Enemy");
		e.Box(new Vector3(0.8f, 1.5f, 0.8f), true);
		e.Body(true, false);
		e.Sound();
		GameObject hinge = Obj("modelHinge", e);
		GameObject model = Obj("model", hinge);
		Renderer r = model.Add<MeshRenderer>();
		GameObject icon = Obj("mapIcon", e, new Vector3(0, 5, 0)).Inactive();
		e.Add<enemyBehaviour>(b =>
		{
			b.modelHinge = hinge; b.models = new[] { r };
			b.deathParticle = Effect("deathParticle"); b.xpPopup = Popup();
			b.deathSound = Clip("enemyDeath"); b.frozenMaterial = Material("ice"); b.frozenParticle = Effect("ice");
			b.fireParticle = Effect("fire"); b.enemyHit = Material("hit"); b.mapIcon = icon;
			b.coinDrop = Coin(); b.heartDrop = Pickup("heart");
			b.questItem = questId != null; b.questId = questId ?? "";
		});
		return e;
	}

	// ---- the player ----

	public static GameObject Player(GameObject canvas, out GameObject light)
	{
		GameObject player = Obj("Player").Tagged("Player");
		player.Box(new Vector3(0.8f, 2, 0.8f));
		player.Body(true, false);
		AudioSource sound = player.Sound();
		player.Add<soundEffects>();
		GameObject cam = Obj("Main Camera", player, new Vector3(0, 0.3f, -0.2f));
		Camera camera = cam.Add<Camera>();
		cam.Add<cameraManager>();
		GameObject corner = Obj("cornerCheck", player, new Vector3(0, 0, 1));
		corner.Add<cornerCheck>();
		GameObject weaponsPos = Obj("weaponsPos", player, new Vector3(0.3f, -0.3f, 0.5f));
		light = Obj("playerLight", player, new Vector3(0, 1, 0));
		light.Add<Light>();
		GameObject dirLight = Obj("directionalLight");
		Light sun = dirLight.Add<Light>();
		lightManager lights = light.Add<lightManager>(l =>
		{
			l.biomeColors = new biomeColor[Biomes.Length];
			for (int i = 0; i < Biomes.Length; i++)
				l.biomeColors[i] = new biomeColor { color = new Color(1, 0.9f - i * 0.05f, 0.7f), intensity = 1 + i * 0.1f, cameraColor = new Color(0.1f * i, 0, 0), fogColor = new Color(0, 0.1f * i, 0) };
			l.directionalColors = new[] { new dirColor { type = 7, color = Color.white, intensity = 0.5f } };
			l.hammerColors = new[] { Color.red, Color.yellow, Color.green, new Color(0, 0, 1) };
			l.dirLight = sun; l.cam = camera;
		});

		weapon[] weapons = new weapon[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
		{
			string name = Weapons[i];
			GameObject w = Obj(name, weaponsPos);
			w.layer = 2;
			weapons[i] = new weapon { name = name, @object = w, sound = Clip(name + "Sound"), playerPrefs = name == "Hammer" ? "" : name.ToLower() + "Quantity" };
		}
		MeleeWeapon(weapons[0], player, "Dagger", 1);
		MeleeWeapon(weapons[5], player, "Mace", 2);
		weapons[1].projectile = Arrow();
		weapons[1].projectilePosition = weapons[1].@object.transform;
		weapons[1].velocity = 600;
		weapons[1].@object.Add<bow>(b => b.arrow = Obj("arrowModel", weapons[1].@object));
		weapons[3].projectile = Bomb();
		weapons[3].projectilePosition = weapons[3].@object.transform;
		weapons[3].velocity = 200;
		weapons[4].@object.Add<torch>(t => { t.lght = lights; t.cam = camera; });
		player.Add<weaponsManager>(m => { m.weapons = weapons; m.equipSound = Clip("equip"); });

		GameObject frozen = Image("frozenSprite", canvas).gameObject.Inactive();
		GameObject cracks = Image("crackSprite", canvas).gameObject.Inactive();
		cracks.Add<crackedScreen>();
		Text frozenText = Text("frozenText", canvas, "TAP!");
		frozenText.enabled = false;
		GameObject mapIcon = Obj("mapIcon", player, new Vector3(0, 5, 0)).Inactive();
		playerControls swipe = player.Add<playerControls>(p =>
		{
			p.footStep = Clip("step"); p.weaponsPos = weaponsPos; p.playerSound = sound;
			p.startSound = Clip("start"); p.hurtSound = Clip("hurt"); p.deathSound = Clip("death");
			p.reverseDeathSound = Clip("revive"); p.exitSound = Clip("exit"); p.jumpSound = Clip("jump");
			p.mapIcon = mapIcon; p.cam = cam; p.cornerCheck = corner; p.canStart = false;
			p.frozenSprite = frozen; p.crackSprite = cracks; p.frozenText = frozenText;
			p.freezeTap = Clip("freezeTap"); p.freezeBreak = Clip("freezeBreak");
		});
		// The same player with d-pad input; dpadManager keeps one of the two.
		dpadControls pad = player.Add<dpadControls>(p =>
		{
			p.enabled = false;
			p.footStep = swipe.footStep; p.weaponsPos = weaponsPos; p.playerSound = sound;
			p.startSound = swipe.startSound; p.hurtSound = swipe.hurtSound; p.deathSound = swipe.deathSound;
			p.reverseDeathSound = swipe.reverseDeathSound; p.exitSound = swipe.exitSound; p.jumpSound = swipe.jumpSound;
			p.mapIcon = mapIcon; p.cam = cam; p.cornerCheck = corner; p.canStart = false;
			p.frozenSprite = frozen; p.crackSprite = cracks; p.frozenText = frozenText;
			p.freezeTap = swipe.freezeTap; p.freezeBreak = swipe.freezeBreak;
		});
		GameObject dpadUI = UI("dpad", canvas).Inactive();
		string[] buttons = { "up", "down", "left", "right" };
		foreach (string b in buttons)
			UI(b + "Button", dpadUI).Add<dpad>(d => { d.ctrls = pad; d.up = b == "up"; d.down = b == "down"; d.left = b == "left"; d.right = b == "right"; });
		Obj("dpadManager").Add<dpadManager>(m => { m.pControls = swipe; m.dControls = pad; m.dpadUI = dpadUI; });
		return player;
	}

	static void MeleeWeapon(weapon w, GameObject player, string id, int damage)
	{
		w.animation = true;
		w.@object.Box(new Vector3(0.6f, 0.6f, 1.2f), true).enabled = false;
		w.@object.Add<Animator>();
		w.@object.Add<meleeManager>(m => { m.id = id; m.damage = damage; m.animationName = "attack"; m.quantityObj = player; });
		w.quantityOnHit = true;
	}

	static GameObject Arrow()
	{
		GameObject a = Host.Prefab("arrow");
		a.Box(new Vector3(0.1f, 0.1f, 0.5f), true);
		a.Body(false, false);
		a.Add<projectile>(p => { p.bow = true; p.destroyOnHit = true; p.xpPopup = Popup(); });
		return a;
	}

	static GameObject Bomb()
	{
		GameObject b = Host.Prefab("bomb");
		b.Box(new Vector3(0.3f, 0.3f, 0.3f));
		b.Body(false);
		b.Add<bomb>(x => x.particle = Effect("explosion"));
		return b;
	}

	// ---- the HUD ----

	/// <summary>The Canvas: faders and the HUD with uiManager.</summary>
	public static GameObject Canvas()
	{
		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		Fader(canvas, "fader", false).color = new Color(0, 0, 0, 1);
		Image blood = Image("bloodFader", canvas);
		blood.color = new Color(1, 0, 0, 0);
		blood.gameObject.Add<faderManager>(f => f.bloodFader = true);
		Image exitFader = Image("exitFader", canvas);
		exitFader.color = new Color(0, 0, 0, 0);
		exitFader.gameObject.Add<faderManager>(f => f.exitFader = true);

		GameObject hud = UI("hud", canvas);
		Image weaponIcon = Image("weaponIcon", hud);
		weaponIcon.gameObject.Add<uiBounce>();
		Image coinIcon = Image("coinIcon", hud);
		coinIcon.gameObject.Add<uiBounce>();
		Image keyIcon = Image("keyIcon", hud);
		keyIcon.gameObject.Add<uiBounce>();
		Image[] hearts = new Image[5];
		for (int i = 0; i < 5; i++) { hearts[i] = Image("heart" + i, hud); hearts[i].enabled = false; }
		slot[] slots = new slot[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject s = UI("slot" + (i + 1), hud);
			s.Add<Image>();
			slots[i] = new slot { slotRect = (RectTransform)s.transform, slotIcon = Image("slotIcon", s) };
		}
		Sprite[] icons = new Sprite[Weapons.Length];
		for (int i = 0; i < icons.Length; i++) icons[i] = Sprite(Weapons[i] + "Icon");
		UI("uiManager", canvas).Add<uiManager>(u =>
		{
			u.weaponIcon = weaponIcon; u.weaponQuantity = Text("weaponQuantity", hud);
			u.coinIcon = coinIcon; u.coinQuantity = Text("coinQuantity", hud);
			u.keyIcon = keyIcon; u.keyQuantity = Text("keyQuantity", hud);
			u.quantityColor = new[] { Color.white, Color.yellow, Color.red };
			u.weaponIcons = icons; u.xpQuantity = Text("xpQuantity", hud); u.levelUI = Text("levelUI", hud);
			u.hearts = hearts; u.fullHeart = Sprite("fullHeart"); u.emptyHeart = Sprite("emptyHeart");
			u.weaponSlots = slots; u.crystalText = Text("crystalText", hud);
		});
		return canvas;
	}

	/// <summary>reviveManager and its panel.</summary>
	static void Revive(GameObject canvas, bool boss)
	{
		GameObject panel = UI("revivePanel", canvas);
		Image adIcon = Image("adIcon", panel), coinIcon = Image("coinIcon", panel), buyIcon = Image("buyIcon", panel);
		Text adText = Text("adText", panel);
		UI("reviveManager", canvas).Add<reviveManager>(r =>
		{
			r.bossRevive = boss; r.title = Text("title", panel); r.priceText = Text("priceText", panel);
			r.coinIcon = coinIcon; r.buyIcon = buyIcon; r.adText = adText; r.adIcon = adIcon;
			r.adTextRect = (RectTransform)adText.transform; r.adIconRect = (RectTransform)adIcon.transform;
			r.heartIcon = Sprite("heart"); r.cancelIcon = Sprite("cancel"); r.revivePanel = panel;
		});
	}
}
