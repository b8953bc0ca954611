// The "boss" scene: the arena that bossWallManager walls and floors for the last level's biome
// (bossCellManager cells), the eight bosses under "Bosses" of which bossSpawner enables the biome's
// one, the start trigger that starts the fight and closes both doors, the "Objects" root that
// bossManager tells of the victory (exit door, the arena chest with its chestSpawner, fireworks), the
// Player, the Canvas with the boss texts and the boss revive, and the game-services stand-in.
// The player starts at x 0 facing +x and walks into the arena, whose centre cell (x 6) holds the
// boss; a boss faces -x (yaw 0) once its fight starts, so its front (-right) looks at the player.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>The biomes in bossWallManager's order, and the boss of each (bossSpawner's order).</summary>
	public static readonly string[] BossBiomes = { "dungeon", "temple", "hedge", "cellar", "cave", "catacombs", "ruins", "snow" };
	public static readonly string[] BossNames = { "dragon", "medusa", "eyeball", "slime", "spider", "skeleton", "stoneStatue", "yeti" };

	public static void Boss()
	{
		Leaderboard();
		GameObject canvas = Canvas();
		GameObject player = Player(canvas);
		// No maze starts the player here: it may start at once, facing +x (dir 1).
		playerControls swipe = player.GetComponent<playerControls>();
		dpadControls pad = player.GetComponent<dpadControls>();
		swipe.canStart = true; swipe.dir = 1; pad.canStart = true; pad.dir = 1;
		Revive(canvas, true);

		GameObject letters = Text("bossText", canvas).gameObject;
		letters.Sound();
		letters.Add<bossText>(b => b.sound = Clip("bossLetters"));
		Text levelText = Text("levelText", canvas, "BOSS");
		levelText.color = new Color(1, 1, 1, 0);
		Text beatText = Text("beatBossText", canvas, "VICTORY");
		beatText.enabled = false;

		Arena();
		GameObject bosses = Obj("Bosses", null, new Vector3(6, 0, 0));
		RectTransform bar = BossBarPrefab();
		GameObject popup = UI("bossXpPopup", Host.Prefab("bossXpPopupPrefab"));
		popup.Add<Text>();
		popup.Add<uiXpPopup>();
		GameObject[] made =
		{
			Dragon(BossBase(bosses, "dragon", 0, bar, popup)), Medusa(BossBase(bosses, "medusa", 1, bar, popup)),
			Eyeball(BossBase(bosses, "eyeball", 1, bar, popup)), Slime(BossBase(bosses, "slime", 0, bar, popup)),
			Spider(BossBase(bosses, "spider", 1, bar, popup)), Skeleton(BossBase(bosses, "skeleton", 1, bar, popup)),
			StoneStatue(BossBase(bosses, "stoneStatue", 1, bar, popup)), Yeti(BossBase(bosses, "yeti", 1, bar, popup)),
		};
		bossClass[] list = new bossClass[made.Length];
		for (int i = 0; i < made.Length; i++) list[i] = new bossClass { name = BossNames[i], obj = made[i] };
		bosses.Add<bossSpawner>(s => { s.bosses = list; s.levelText = levelText; s.beatBossText = beatText; });

		GameObject objects = Obj("Objects");
		GameObject entrance = Gate(objects, "entranceDoor", new Vector3(3, 0, 0), new Vector3(0.2f, 2, 2), new Vector3(0, 0, -1), true, false);
		GameObject exit = Gate(objects, "exitDoor", new Vector3(9, 0, 0), new Vector3(0.2f, 2, 2), new Vector3(0, 0, -1), true, true);
		ArenaChest(objects);
		for (int i = 0; i < 2; i++)
		{
			GameObject f = Obj("fireworks" + (i + 1), objects, new Vector3(8, 2, i == 0 ? -2 : 2));
			f.Add<ParticleSystem>();
			f.Sound().clip = Clip("fireworksBang");
			f.Add<fireworks>(w => w.delay = i * 0.5f);
		}

		GameObject trigger = Obj("startTrigger", null, new Vector3(4.5f, 0, 0));
		trigger.Box(new Vector3(1, 2, 2), true);
		trigger.Add<startTrigger>(t => { t.startObjs = new[] { letters, entrance, exit }; t.boss = bosses; });
	}

	// ---- the arena ----

	/// <summary>The cells: a start corridor, the 3x3 arena behind the entrance door (x 3) and the exit
	/// cell behind the exit door (x 9); letters tell the walled sides (Left -x, Right +x, Up +z, Down -z).</summary>
	static void Arena()
	{
		var layout = new (int x, int z, string walls)[]
		{
			(0, 0, "LUD"), (2, 0, "UD"),
			(4, -2, "LD"), (4, 0, ""), (4, 2, "LU"),
			(6, -2, "D"), (6, 0, ""), (6, 2, "U"),
			(8, -2, "RD"), (8, 0, ""), (8, 2, "RU"),
			(10, 0, "RUD"),
		};
		GameObject arena = Obj("arena");
		wallCell[] cells = new wallCell[layout.Length];
		for (int i = 0; i < layout.Length; i++)
		{
			var c = layout[i];
			bool exit = c.x == 10;
			GameObject cell = BossCell(arena, c.x, c.z);
			if (exit) Exit(cell).SetActive(true);
			cells[i] = new wallCell
			{
				obj = cell, left = c.walls.Contains("L"), right = c.walls.Contains("R"),
				up = c.walls.Contains("U"), down = c.walls.Contains("D"), exit = exit,
			};
		}
		GameObject[] decor = new GameObject[BossBiomes.Length];
		for (int b = 0; b < decor.Length; b++) { decor[b] = Obj(BossBiomes[b] + "Decor", arena).Inactive(); decor[b].Add<MeshRenderer>(); }
		Obj("bossWallManager").Add<bossWallManager>(w => { w.cells = cells; w.biomeObjects = decor; });
	}

	/// <summary>An arena cell with, per biome, a wall for each side and a floor, all hidden until
	/// bossWallManager picks the biome; the side colliders are enabled for walled sides.</summary>
	static GameObject BossCell(GameObject arena, int x, int z)
	{
		GameObject cell = Obj("x" + x + "z" + z, arena, new Vector3(x, -1, z));
		biomeWalls[] Side(string side, Vector3 at)
		{
			biomeWalls[] sides = new biomeWalls[BossBiomes.Length];
			for (int b = 0; b < sides.Length; b++)
			{
				GameObject wall = Obj(BossBiomes[b] + side + "Wall", cell, at).Inactive();
				wall.Add<MeshRenderer>();
				sides[b] = new biomeWalls { name = BossBiomes[b], walls = new[] { wall } };
			}
			return sides;
		}
		Collider Blocker(string side, Vector3 at, Vector3 size)
		{
			BoxCollider box = Obj(side + "Collider", cell, at).Tagged("Terrain").Box(size);
			box.enabled = false;
			return box;
		}
		GameObject[] floors = new GameObject[BossBiomes.Length];
		for (int b = 0; b < floors.Length; b++)
		{
			floors[b] = Obj(BossBiomes[b] + "Floor", cell).Inactive().Tagged("Ground");
			floors[b].Box(new Vector3(2, 0.1f, 2));
			floors[b].Add<MeshRenderer>();
		}
		cell.Add<bossCellManager>(c =>
		{
			c.leftWalls = Side("Left", new Vector3(-1, 1, 0)); c.rightWalls = Side("Right", new Vector3(1, 1, 0));
			c.upWalls = Side("Up", new Vector3(0, 1, 1)); c.downWalls = Side("Down", new Vector3(0, 1, -1));
			c.leftCollider = Blocker("left", new Vector3(-1, 1, 0), new Vector3(0.1f, 2, 2));
			c.rightCollider = Blocker("right", new Vector3(1, 1, 0), new Vector3(0.1f, 2, 2));
			c.upCollider = Blocker("up", new Vector3(0, 1, 1), new Vector3(2, 2, 0.1f));
			c.downCollider = Blocker("down", new Vector3(0, 1, -1), new Vector3(2, 2, 0.1f));
			c.floors = floors;
		});
		return cell;
	}

	/// <summary>The arena chest in a corner cell, offering a weapon; chestSpawner puts a fresh one
	/// there some time after each opening.</summary>
	static void ArenaChest(GameObject objects)
	{
		GameObject spawner = Obj("chestSpawner", objects, new Vector3(4, 0, -2));
		GameObject chest = Chest(objects);
		chest.transform.localPosition = new Vector3(4, 0, -2);
		chest.SetActive(true);
		GameObject fresh = Chest(null);
		fresh.name = "bossChest";
		chest.GetComponent<chestManager>().bossChest = true;
		chest.GetComponent<chestManager>().bossSpawner = spawner;
		fresh.GetComponent<chestManager>().bossChest = true;
		spawner.Add<chestSpawner>(s => { s.target = chest; s.spawnObj = fresh; });
	}

	/// <summary>The health bar bossManager puts on the Canvas when the fight starts.</summary>
	static RectTransform BossBarPrefab()
	{
		GameObject bar = UI("bossBar", Host.Prefab("bossBarPrefab"));
		bar.Add<Image>().enabled = false;
		RectTransform fill = (RectTransform)UI("fill", bar).transform;
		fill.gameObject.Add<Image>();
		bar.Add<bossBar>(b => b.bar = fill);
		return (RectTransform)bar.transform;
	}

	// ---- the bosses ----

	/// <summary>A boss under "Bosses", hidden until bossSpawner picks it: tagged Boss on layer 2, so
	/// weapons hit it while rays pass it, with a Terrain body that stops the player in front of it,
	/// a model that flashes when hit, and bossManager. Its own parts are set by the boss builders.</summary>
	static GameObject BossBase(GameObject bosses, string name, float y, RectTransform bar, GameObject popup)
	{
		GameObject boss = Obj(name, bosses, new Vector3(0, y, 0)).Inactive().Tagged("Boss");
		boss.layer = 2;
		boss.Box(new Vector3(1.6f, 2, 1.6f), true).center = new Vector3(0, -y, 0);
		boss.Sound();
		Obj("body", boss, new Vector3(0, -y, 0)).Tagged("Terrain").Box(new Vector3(1.2f, 2, 1.2f));
		GameObject model = Obj("model", boss);
		model.Add<MeshRenderer>();
		model.Add<Animator>();
		boss.Add<bossManager>(m =>
		{
			m.hurtSound = Clip("bossHurt"); m.deathSound = Clip("bossDeath"); m.deathParticle = Effect("bossExplosion");
			m.barObj = bar; m.enemyHit = Material("hit"); m.xpPopup = popup;
			m.bossModels = new[] { new bossModel { obj = model, mat = Material(name + "Skin") } };
		});
		return boss;
	}

	static Animator Model(GameObject boss) { return boss.transform.Find("model").GetComponent<Animator>(); }

	/// <summary>A hit box in front of a boss that hurts the player on touch (bites, swords, swipes).</summary>
	static GameObject HitBox(GameObject boss, string name, Vector3 at, Vector3 size)
	{
		GameObject hit = Obj(name, boss, at);
		hit.Box(size, true);
		hit.Add<spikeHit>(s => s.alwaysCollide = true);
		return hit;
	}

	/// <summary>A shot a boss throws: a trigger that hurts the player (enemyProjectile).</summary>
	static GameObject BossShot(string name, bool falls, bool destroyOnGround)
	{
		GameObject shot = Host.Prefab(name).Tagged("EnemyProjectile");
		shot.Add<SphereCollider>(s => { s.radius = 0.3f; s.isTrigger = true; });
		shot.Body(false, falls);
		shot.Add<MeshRenderer>();
		shot.Add<enemyProjectile>(p => { p.particle = Effect(name + "Hit"); p.destroyOnGround = destroyOnGround; });
		return shot;
	}

	/// <summary>Bites what is close in front, breathes fire at what is farther.</summary>
	static GameObject Dragon(GameObject boss)
	{
		GameObject bite = HitBox(boss, "biteCollider", new Vector3(-1.5f, 0, 0), new Vector3(1.5f, 1.5f, 1.5f)).Inactive();
		GameObject flames = HitBox(boss, "flameThrower", new Vector3(-3.5f, 0, 0), new Vector3(5, 1, 0.8f)).Inactive();
		GameObject roar = Obj("flameSound", boss);
		roar.Sound().clip = Clip("flames");
		roar.Add<flameSound>();
		boss.Add<dragonBehaviour>(d =>
		{
			d.bossAnimator = Model(boss); d.biteCollider = bite; d.flameThrowers = new[] { flames }; d.flameSound = roar;
			d.attackSound = Clip("bite"); d.startFlameSound = Clip("inhale"); d.hurtSound = Clip("dragonHurt");
		});
		return boss;
	}

	/// <summary>Turns right every 3 seconds and then spits out a minion or throws a stone.</summary>
	static GameObject Medusa(GameObject boss)
	{
		Vector3[] around = { new Vector3(-2, -1, 0), new Vector3(0, -1, 2), new Vector3(2, -1, 0), new Vector3(0, -1, -2) };
		Transform[] targets = new Transform[around.Length];
		for (int i = 0; i < around.Length; i++) targets[i] = Obj("spawnTarget" + i, boss, around[i]).transform;
		GameObject minion = Enemy("snakeMinion");
		minion.GetComponent<enemyBehaviour>().forBoss = true;
		Transform spawnPos = Obj("spawnPos", boss, new Vector3(-1, -1, 0)).transform;
		Transform mouth = Obj("mouth", boss, new Vector3(-0.6f, 0, 0)).transform;
		boss.Add<medusaBehaviour>(m =>
		{
			m.dir = 3; m.bossAnimator = Model(boss); m.enemyLimit = new GameObject[3]; m.spawnTargets = targets;
			m.enemyPrefab = minion; m.projectile = BossShot("stone", false, false); m.spawnPos = spawnPos;
			m.particlePos = mouth; m.spitParticle = Effect("spit"); m.spitSound = Clip("spit"); m.stoneSound = Clip("stoneThrow");
		});
		return boss;
	}

	/// <summary>Floats down, turns a quarter at a time and sweeps its spinning laser.</summary>
	static GameObject Eyeball(GameObject boss)
	{
		GameObject laser = Obj("laser", boss, new Vector3(0, -1, 0)).Inactive();
		laser.Box(new Vector3(3.5f, 0.4f, 0.3f), true).center = new Vector3(-1.75f, 0, 0);
		laser.Add<eyeLaser>();
		boss.Add<eyeballBehaviour>(e => e.laser = laser);
		return boss;
	}

	/// <summary>Swells and spits slime balls that leave sticky puddles on the trap targets.</summary>
	static GameObject Slime(GameObject boss)
	{
		boss.Add<Animator>();
		Vector3[] spots = { new Vector3(-1, -1, 0), new Vector3(-2, -1, -2), new Vector3(-2, -1, 2), new Vector3(2, -1, -2), new Vector3(2, -1, 2) };
		GameObject[] targets = new GameObject[spots.Length];
		for (int i = 0; i < spots.Length; i++) targets[i] = Obj("trapTarget" + i, boss, spots[i]);
		GameObject puddle = Host.Prefab("slimePuddle");
		puddle.Box(new Vector3(1.2f, 0.4f, 1.2f), true);
		puddle.Add<slimeTrap>(t => t.splatParticle = Effect("slimeSplash"));
		GameObject ball = Host.Prefab("slimeBall");
		ball.Add<MeshRenderer>();
		ball.Add<slimeBall>(b => { b.splat = puddle; b.splatParticle = Effect("slimeSplash"); });
		boss.Add<slimeBehaviour>(s => { s.trapTargets = targets; s.slimeBall = ball; s.squishSound = Clip("squish"); s.shootSound = Clip("slimeShot"); });
		return boss;
	}

	/// <summary>Shoots webs at the player in front and climbs out of reach when hurt.</summary>
	static GameObject Spider(GameObject boss)
	{
		Transform spawnPos = Obj("spawnPos", boss, new Vector3(-1, -1, 0)).transform;
		boss.Add<spiderBehaviour>(s =>
		{
			s.bossAnimator = Model(boss); s.projectile = BossShot("web", false, true); s.spawnPos = spawnPos;
			s.upSound = Clip("climb"); s.attackSound = Clip("webShot"); s.hurtSound = Clip("spiderHurt");
		});
		return boss;
	}

	/// <summary>Swings its sword at a close player, throws a fan of bones at a far one.</summary>
	static GameObject Skeleton(GameObject boss)
	{
		Collider sword = HitBox(boss, "sword", new Vector3(-1.2f, -1, 0), new Vector3(1.4f, 1.5f, 1.6f)).GetComponent<Collider>();
		sword.enabled = false;
		GameObject bone = Host.Prefab("bone").Tagged("EnemyProjectile");
		bone.Add<SphereCollider>(s => { s.radius = 0.3f; s.isTrigger = true; });
		bone.Body(false, false);
		bone.Add<boneProjectile>(b => b.breakParticle = Effect("boneBreak"));
		Transform spawnPos = Obj("spawnPos", boss, new Vector3(-1, -1, 0)).transform;
		boss.Add<skeletonBehaviour>(s =>
		{
			s.bossAnimator = Model(boss); s.projectile = bone; s.spawnParticle = Effect("boneDust"); s.spawnPos = spawnPos;
			s.swordCollider = sword; s.swordSound = Clip("sword"); s.boneSound = Clip("bones");
		});
		return boss;
	}

	/// <summary>Slams, sending a shockwave along the floor; its pressure plates raise spikes.</summary>
	static GameObject StoneStatue(GameObject boss)
	{
		Vector3[] spots = { new Vector3(-1, -1, 0), new Vector3(0, -1, -2), new Vector3(0, -1, 2) };
		GameObject[] plates = new GameObject[spots.Length];
		for (int i = 0; i < spots.Length; i++)
		{
			// The plate lies flat (its z up), so the spikes rise along its z.
			GameObject plate = Obj("pressurePlate" + i, boss, spots[i]);
			plate.transform.localEulerAngles = new Vector3(-90, 0, 0);
			plate.Box(new Vector3(1.6f, 1.6f, 0.3f), true);
			plate.Sound();
			Spikes(plate, plate, -0.6f, 0.4f, 1.4f);
			plates[i] = plate;
		}
		Transform spawnPos = Obj("spawnPos", boss, new Vector3(-1, -1, 0)).transform;
		boss.Add<stoneStatueBehaviour>(s =>
		{
			s.bossAnimator = Model(boss); s.pressurePlates = plates; s.projectile = BossShot("shockwave", false, false); s.spawnPos = spawnPos;
		});
		return boss;
	}

	/// <summary>Swipes at a close player, drops snowballs on a far one.</summary>
	static GameObject Yeti(GameObject boss)
	{
		Collider swipe = HitBox(boss, "claws", new Vector3(-1.2f, -1, 0), new Vector3(1.4f, 1.5f, 1.6f)).GetComponent<Collider>();
		swipe.enabled = false;
		Vector3[] above = { new Vector3(-1, 2, 0), new Vector3(0, 2, 1), new Vector3(1, 2, 0), new Vector3(0, 2, -1) };
		Transform[] spawnPos = new Transform[above.Length];
		for (int i = 0; i < above.Length; i++) spawnPos[i] = Obj("snowballDrop" + i, boss, above[i]).transform;
		boss.Add<yetiBehaviour>(y =>
		{
			y.bossAnimator = Model(boss); y.projectile = BossShot("snowball", true, true); y.spawnParticle = Effect("snowPuff");
			y.spawnPos = spawnPos; y.swipeCollider = swipe; y.swipeSound = Clip("swipe"); y.snowballSound = Clip("snowball");
		});
		return boss;
	}
}
