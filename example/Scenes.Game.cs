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
	/// <summary>The biome cell prefabs, in mazeManager's biome order (the last one needs scifi1), named as
	/// bossWallManager reads lastBiomeType.</summary>
	public static readonly string[] Biomes = { "dungeonCell", "cellarCell", "hedgeCell", "templeCell", "catacombsCell", "caveCell", "ruinsCell", "snowCell", "corridorCell" };

	/// <summary>The player's weapons; chests offer the first ChestWeapons of them by the same index (2 must be
	/// the hammer). weaponsManager times the swings of a Shortsword and a Longsword, and the grill hands
	/// out weapon 11, its fish, so the list reaches that far.</summary>
	public static readonly string[] Weapons = { "Dagger", "Bow", "Hammer", "Bomb", "Torch", "Mace", "Crossbow", "FireStaff", "IceStaff", "Shortsword", "Longsword", "Fish" };

	public const int ChestWeapons = 9;

	public static void Game()
	{
		Leaderboard();
		GameObject canvas = Canvas();
		Player(canvas);
		BonusRooms(Maze(false), canvas);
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
		// Wider than the Player, who stands in x0z0 while the maze is built, so that the neighbours'
		// rays meet x0z0's probe before him.
		probe.Box(new Vector3(1, 0.4f, 1), true);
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
		crystal.Add<pickupItem>(p => p.type = "crystal");
		GameObject trap = Trap(cell);
		GameObject saved = Prisoner(cell);
		GameObject jail = Obj("jailCell", cell, new Vector3(0, 1, 0)).Inactive().Tagged("Door");
		jail.Box(new Vector3(2, 2, 0.2f));
		jail.Add<breakableWall>(b => b.breakParticle = Effect("jailBreak"));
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
			c.enemies2 = new[] { Enemy("skeletonGuard", null, 2), Enemy("skeletonArcher", null, 2, EnemyShot("bone", false)) };
			c.enemies3 = new[] { Enemy("ogre", null, 3), Enemy("iceMage", null, 2, EnemyShot("frost", true)) };
			c.trapEnemies = new[] { SpikePlate(), Saw(), CoinPot() };
			c.exit = exit; c.floor = floor; c.trap = trap; c.crystal = crystal; c.chest = chest;
			c.mapWalls = map; c.mapCrystal = mapCrystal; c.jailCell = jail; c.checkConn = conn;
			c.isForMenu = forMenu; c.savePeople = saved; c.brokenWalls = broken;
			c.coinPrefab = Coin();
			c.questItems = new[] { new questItem { id = "hunt", @object = Enemy("thief", "thief") } };
			c.grillChest = Grill();
			c.corridor = biome == "corridorCell";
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
}
