using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class LevelTests
{
	/// <summary>mazeManager.showLevel's names, in the order of Scenes.Biomes.</summary>
	static readonly string[] BiomeNames = { "地牢", "地窖", "迷宫", "寺庙", "墓穴", "洞", "废墟", "冻原", "Corridor Z" };

	/// <summary>Saves a run at a level with a seed and continues it from the menu.</summary>
	internal static void Play(int level, int seed)
	{
		if (Host.Scene != "menu") { Application.LoadLevel("menu"); Host.Frame(); }
		PlayerPrefs.SetInt("lastSeed", seed);
		PlayerPrefs.SetInt("currentLevel", level + 1);
		Continue();
	}

	/// <summary>The menu's continue (menuManager.startGame); waits for the maze and its objects.</summary>
	internal static void Continue()
	{
		GameObject.Find("menuManager").SendMessage("startGame");
		Assert.True(Host.RunUntil(() => Host.Scene == "game" && Shown("levelUI") != "", 10));
		Host.Run(0.5f);
	}

	internal static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	internal static GameObject Player { get { return GameObject.Find("Player"); } }
	internal static List<AudioClip> Played(GameObject go) { return go.GetComponent<AudioSource>().played; }

	internal static List<cellManager> Cells()
	{
		return GameObject.Find("mazeManager").GetComponentsInChildren<cellManager>().Where(c => c.gameObject.activeSelf).ToList();
	}

	internal static cellManager Cell(int x, int z) { return Cell("x" + x + "z" + z); }
	static cellManager Cell(string name) { return Cells().FirstOrDefault(c => c.name == name); }
	static bool On(cellManager c, string child) { Transform t = c.transform.Find(child); return t != null && t.gameObject.activeSelf; }
	static int X(cellManager c) { return (int)c.transform.position.x / 2; }
	static int Z(cellManager c) { return (int)c.transform.position.z / 2; }

	internal static void Tap()
	{
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
		Host.Run(0.05f);
	}

	static void Swipe(Vector2 from, Vector2 to)
	{
		Host.Mouse(true, from);
		Host.MouseMove(to);
		Host.Mouse(false, to);
		Host.Run(0.05f);
	}

	/// <summary>Where the walk up the start column stops: the first cell there with a wall ahead.</summary>
	internal static int TopOfStartColumn()
	{
		int z = 0;
		while (!Cell(0, z).upCollider.enabled) z++;
		return z;
	}

	[Fact]
	public void J6_each_level_builds_a_connected_maze_with_its_exit_loot_banner_and_boss_flag()
	{
		Scenes.StartApp();
		foreach (var (level, seed, size, fewest, most) in new[] { (0, 1000, 11, 0, 0), (1, 110, 11, 1, 1), (3, 2000, 13, 3, 4), (12, 3000, 15, 8, 8) })
		{
			int logStart = Host.Log.Count;
			Play(level, seed);
			mazeManager maze = GameObject.Find("mazeManager").GetComponent<mazeManager>();
			Assert.Equal(size, maze.mazeSize.x);
			Assert.Equal(size, maze.mazeSize.z);
			List<cellManager> cells = Cells();
			Assert.All(cells, c => Assert.True(X(c) < size && Z(c) < size));

			// Every cell left is reachable from the start through open sides; the maze kept at
			// least three quarters of what it made, or said it was too small and made another.
			List<string> log = Host.Log.Skip(logStart).ToList();
			int sizes = log.FindLastIndex(l => l.StartsWith("Walkable Size: "));
			int walkable = int.Parse(log[sizes].Substring(15)), total = int.Parse(log[sizes + 1].Substring(12));
			Assert.True(walkable >= total * 0.75f);
			for (int i = 0; i < sizes; i++)
				if (log[i].StartsWith("Walkable Size: ") && int.Parse(log[i].Substring(15)) < int.Parse(log[i + 1].Substring(12)) * 0.75f)
					Assert.Equal("Warning: Maze is not large enough to use, resetting.", log[i + 2]);
			Assert.Equal(walkable, cells.Count);
			Dictionary<string, cellManager> named = cells.ToDictionary(c => c.name);
			HashSet<cellManager> reached = new HashSet<cellManager> { named["x0z0"] };
			Queue<cellManager> next = new Queue<cellManager>(reached);
			while (next.Count > 0)
			{
				cellManager c = next.Dequeue();
				var sides = new[] { (c.leftCollider, -1, 0), (c.rightCollider, 1, 0), (c.upCollider, 0, 1), (c.downCollider, 0, -1) };
				foreach (var (wall, dx, dz) in sides)
				{
					named.TryGetValue("x" + (X(c) + dx) + "z" + (Z(c) + dz), out cellManager n);
					Assert.Equal(n == null, wall.enabled);
					if (n != null && reached.Add(n)) next.Enqueue(n);
				}
			}
			Assert.Equal(cells.Count, reached.Count);
			// The start cell's neighbours see it (the Player stands in it): neither is taken for a dead end.
			Assert.DoesNotContain(log, l => l.EndsWith("shouldn't! x1z0") || l.EndsWith("shouldn't! x0z1"));

			// One exit, at a dead end more than five cells from the start; loot at dead ends,
			// coins elsewhere, enemies and traps in straight halls, traps on their grid.
			cellManager exit = Assert.Single(cells, c => On(c, "exit"));
			Assert.True(exit.checkCorner() && Vector3.Distance(exit.transform.position, Vector3.zero) > 10);
			foreach (cellManager c in cells)
			{
				if (On(c, "chest") || On(c, "crystal") || On(c, "savePeople") || c.transform.Find("grillChest(Clone)") != null) Assert.True(c.checkCorner(), c.name);
				if (c.transform.Find("coin(Clone)") != null) Assert.False(c.checkCorner(), c.name);
				if (c.GetComponentInChildren<enemyBehaviour>() != null) Assert.True(c.checkHallway() && Vector3.Distance(c.transform.position, Vector3.zero) > 8, c.name);
				if (On(c, "trap")) Assert.True(c.checkHallway() && X(c) % 2 == 0 && Z(c) % 2 == 1, c.name);
			}
			Assert.InRange(cells.Sum(c => c.GetComponentsInChildren<enemyBehaviour>().Length), fewest, most);

			// The level-1 weapon and quest chests, the boss flag on level 4, the banner.
			Assert.Equal(level == 0 ? 1 : 0, log.Count(l => l == "Chest forcing weapon spawn!"));
			Assert.Equal(level == 0 ? 1 : 0, log.Count(l => l == "Chest forcing quest spawn!"));
			Assert.Equal(level == 3 ? 1 : 0, PlayerPrefs.GetInt("bossNext"));
			string biome = BiomeNames[Array.IndexOf(Scenes.Biomes, PlayerPrefs.GetString("lastBiomeType"))];
			Assert.Equal("关卡" + (level + 1) + " - " + biome, Shown("levelUI"));
			Assert.Equal(level + 1, PlayerPrefs.GetInt("currentLevel"));
		}
		Assert.Empty(Host.Errors);
	}

	/// <summary>The maze as the player meets it: cells, walls, loot and enemies.</summary>
	static string Layout()
	{
		return string.Join(" ", Cells().OrderBy(c => c.name).Select(c => c.name
			+ string.Concat(new[] { c.leftCollider, c.rightCollider, c.upCollider, c.downCollider }.Select(w => w.enabled ? "|" : "-"))
			+ string.Concat(new[] { "exit", "chest", "crystal", "savePeople", "trap", "coin(Clone)", "goblin(Clone)", "skeletonGuard(Clone)" }.Select(o => c.transform.Find(o) != null ? o[0] : '.'))));
	}

	[Fact]
	public void J7_a_saved_seed_rebuilds_the_same_level_with_its_opened_chest_and_killed_enemy()
	{
		Scenes.StartApp();
		Play(1, 4000);
		string layout = Layout();
		string chestCell = Cells().First(c => On(c, "chest")).name;
		string enemyCell = Cells().First(c => c.GetComponentInChildren<enemyBehaviour>() != null).name;
		Cell(chestCell).chest.SendMessage("callEvent");
		Cell(enemyCell).GetComponentInChildren<enemyBehaviour>().SendMessage("gotHit", 1);
		Host.Run(2);
		Assert.Null(Cell(enemyCell).GetComponentInChildren<enemyBehaviour>());

		// Leave to the menu and continue: lastSeed and the level were kept.
		Host.Press(KeyCode.Escape);
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 2));
		Assert.Equal(4000, PlayerPrefs.GetInt("lastSeed"));
		Continue();
		Assert.Equal(layout, Layout());
		Assert.Equal("关卡2", Shown("levelUI").Substring(0, 3));

		// The chest comes back open, marked yellow on the map; the enemy stays dead.
		Host.Run(1);
		cellManager chest = Cell(chestCell);
		Assert.True(chest.chest.GetComponent<chestManager>().chestHinge.eulerAngles.x > 70);
		Assert.True(chest.mapCrystal.activeSelf);
		Assert.Equal(Color.yellow, chest.mapCrystal.GetComponent<Renderer>().material.color);
		Assert.False(Cell(enemyCell).GetComponentInChildren<enemyBehaviour>().gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	/// <summary>Runs frames and gives the player's highest point meanwhile.</summary>
	internal static float Highest(float seconds)
	{
		float y = float.MinValue;
		for (float t = 0; t < seconds; t += 1f / 60) { Host.Frame(); y = Math.Max(y, Player.transform.position.y); }
		return y;
	}

	static float Yaw { get { return Mathf.Round(Player.transform.eulerAngles.y) % 360; } }

	[Fact]
	public void J8_the_player_walks_cell_by_cell_turns_jumps_bobs_bumps_and_reveals_the_map()
	{
		Scenes.StartApp();
		Play(0, 1000);
		Transform cam = Player.transform.Find("Main Camera");
		GameObject.Find("uiManager").SendMessage("addTotalCrystal"); // a crystal to find hides the exit
		int top = TopOfStartColumn(); // the seed's start column is long and opens right at its top
		Assert.True(top >= 3 && !Cell(0, top).rightCollider.enabled);
		Host.Run(1);
		Assert.Equal(Vector3.zero, Player.transform.position);

		// The first tap sets it walking up the start column; a swipe toward the wall on its left
		// only bumps the camera aside and back.
		Tap();
		Swipe(new Vector2(1200, 500), new Vector2(800, 500));
		Assert.True(Highest(0.3f) > 0.07f);
		Assert.True(cam.localPosition.x < -0.2f);
		Host.Run(1.2f);
		Assert.Equal(0, cam.localPosition.x, 2);
		Assert.Equal(0, Yaw);

		// It stops at the centre of the last cell, before the wall, and the map shows the cells
		// it passed and no others.
		Host.Run(top * 0.5f);
		Assert.Equal(new Vector2(0, top * 2), new Vector2(Player.transform.position.x, Player.transform.position.z));
		Assert.All(Enumerable.Range(0, top), z => Assert.True(Cell(0, z).mapWalls[2].activeSelf));
		Assert.All(Cells().Where(c => X(c) > 0), c => Assert.DoesNotContain(c.mapWalls, m => m.activeSelf));

		// d turns it right into the open side, a swipe down turns it round, and it walks back to
		// the wall; w jumps half a unit and lands.
		Host.Press(KeyCode.D);
		Host.Run(0.5f);
		Assert.Equal(90, Yaw);
		Assert.True(Player.transform.position.x > 0);
		Swipe(new Vector2(960, 600), new Vector2(960, 300));
		Host.Run(1.5f);
		Assert.Equal(270, Yaw);
		Assert.Equal(0, Player.transform.position.x);
		Host.Press(KeyCode.W);
		Assert.True(Highest(0.6f) > 0.45f);
		Assert.Equal(0, Player.transform.position.y, 1);

		// Standing before the exit shows its square on the map.
		cellManager exit = Cells().Single(c => On(c, "exit"));
		Assert.False(exit.mapCrystal.activeSelf);
		var (dx, dz, dir) = new[] { (exit.leftCollider, -1, 0, 1), (exit.rightCollider, 1, 0, 3), (exit.upCollider, 0, 1, 2), (exit.downCollider, 0, -1, 4) }
			.Where(s => !s.Item1.enabled).Select(s => (s.Item2, s.Item3, s.Item4)).Single();
		Player.SendMessage("moveToPosition", new Vector3(exit.transform.position.x + dx * 2, exit.transform.position.z + dz * 2, dir));
		Host.Run(3.5f); // the trip, then the square's blinking
		Assert.True(exit.mapCrystal.activeSelf);
		Assert.Equal(Color.green, exit.mapCrystal.GetComponent<Renderer>().material.color);

		// With head bob off the view stays level while walking. Asked to turn right early, the
		// player cuts the corner into the first opening on its right (cornerCheck sees it a step
		// ahead): it comes into that cell already turned.
		PlayerPrefs.SetInt("headbobOption", 1);
		Play(0, 1000);
		Assert.True(Cell(0, 1).checkHallway() && !Cell(0, 2).rightCollider.enabled);
		Tap();
		Host.Run(0.1f);
		Host.Press(KeyCode.D);
		Assert.True(Host.RunUntil(() => Player.transform.position.z >= 4, 2));
		Assert.Equal(90, Yaw);
		Assert.Equal(0, Highest(0.5f));
		Assert.True(Player.transform.position.x > 1);
		Assert.Empty(Host.Errors);
	}

	/// <summary>Sends the player back to the start, facing up the start column, as a pipe does.</summary>
	static void BackToStart()
	{
		Player.SendMessage("moveToPosition", new Vector3(0, 0, 4));
		Host.Run(2.5f);
	}

	[Fact]
	public void J10_a_tap_uses_what_stands_ahead_within_reach_or_swings_the_weapon()
	{
		Scenes.StartApp();
		Play(0, 1000);
		GameObject player = Player;
		player.GetComponent<weaponsManager>().updateWeaponChoice(0, 3);
		Func<int> swings = () => Played(player).Count(c => c.name == "DaggerSound");
		cellManager ahead = Cell(0, 1);

		// A breakable wall just ahead keeps the player at the start; a tap calls it, and it has
		// the player swing the weapon at it.
		ahead.brokenWalls[3].SetActive(true);
		Tap();
		Tap();
		Assert.Equal(1, swings());
		Assert.Equal(0, player.transform.position.z);

		// A prisoner: the player walks up to it and a tap frees it, marked on the map.
		ahead.brokenWalls[3].SetActive(false);
		ahead.savePeople.SetActive(true);
		Host.Run(0.5f);
		Assert.Equal(1, player.transform.position.z);
		Tap();
		Assert.Equal(Color.magenta, ahead.mapCrystal.GetComponent<Renderer>().material.color);
		Host.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("familySaved"));
		Assert.Equal("30", Shown("xpQuantity"));

		// Freed, it goes; the player walks on to the wall at the top, where a tap swings the weapon.
		Host.Run(TopOfStartColumn() * 0.5f + 0.5f);
		Tap();
		Assert.Equal(2, swings());

		// A portal pipe ahead, placed as mazeManager places one, takes the player to the toad room.
		mazeManager maze = GameObject.Find("mazeManager").GetComponent<mazeManager>();
		maze.toadRoom.SetActive(true);
		GameObject pipe = (GameObject)UnityEngine.Object.Instantiate(maze.portalPipe, ahead.transform.position, Quaternion.Euler(0, 0, 0));
		pipe.transform.parent = ahead.transform;
		BackToStart();
		Assert.Equal(1, player.transform.position.z);
		Tap();
		Host.Run(2.5f);
		Assert.Equal(200, player.transform.position.x);
		Assert.True(pipe == null);

		// A chest opens as the player walks up to it; a tap takes the weapon it offers.
		ahead.chest.SetActive(true);
		ahead.chest.SendMessage("forceWeaponSpawn");
		BackToStart();
		Host.Run(1.5f);
		chestManager chest = ahead.chest.GetComponent<chestManager>();
		Assert.Single(chest.weapons, w => w.@object.activeSelf);
		Tap();
		Assert.DoesNotContain(chest.weapons, w => w.@object.activeSelf);

		// The exit: a tap saves what the HUD holds and starts leaving the level.
		ahead.chest.SetActive(false);
		ahead.exit.SetActive(true);
		Host.Frame();
		Tap();
		Assert.Equal(new[] { Shown("coinQuantity"), Shown("xpQuantity") }, new[] { "coins", "experience" }.Select(k => PlayerPrefs.GetInt(k).ToString()));
		Assert.Contains("event:exitLevel", GameServices.sent);
		Assert.Contains(Played(player), c => c.name == "exit");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J18_the_hud_follows_what_the_level_gives_and_takes_and_a_death_saves_it()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("coins", 40);
		PlayerPrefs.SetInt("keys", 1);
		PlayerPrefs.SetInt("experience", 100);
		Play(0, 1000);
		Image[] hearts = GameObject.Find("uiManager").GetComponent<uiManager>().hearts;
		Func<string> shownHearts = () => string.Concat(hearts.Select(h => !h.enabled ? "" : h.sprite.name == "fullHeart" ? "+" : "-"));
		Assert.Equal("+++", shownHearts());
		Assert.Equal(new[] { "40", "1", "100" }, new[] { Shown("coinQuantity"), Shown("keyQuantity"), Shown("xpQuantity") });

		// Pickups reach the HUD as their objects tell uiManager; a coin is also worth a point of
		// XP, a key or a heart five.
		GameObject ui = GameObject.Find("uiManager");
		ui.SendMessage("addItem", "coin");
		ui.SendMessage("addItem", "coin");
		ui.SendMessage("addItem", "key");
		Player.SendMessage("trapHit");
		Host.Run(0.1f);
		Assert.Equal("++-", shownHearts());
		ui.SendMessage("addItem", "health");
		Host.Run(0.1f);
		Assert.Equal("+++", shownHearts());
		Assert.Equal(new[] { "42", "2", "112" }, new[] { Shown("coinQuantity"), Shown("keyQuantity"), Shown("xpQuantity") });

		// A bow from a chest shows with its arrows, and a shot counts one down.
		Player.GetComponent<weaponsManager>().updateWeaponChoice(1, 5);
		Image weapon = GameObject.Find("weaponIcon").GetComponent<Image>();
		Assert.Equal("BowIcon", weapon.sprite.name);
		Assert.Equal("5", Shown("weaponQuantity"));
		Tap();
		Tap();
		Assert.Equal("4", Shown("weaponQuantity"));

		// Three more hits kill the player, and the death saves coins, keys and XP.
		for (int i = 0; i < 3; i++)
		{
			Host.Run(0.6f);
			Player.SendMessage("trapHit");
		}
		Host.Run(0.1f);
		Assert.Equal("---", shownHearts());
		Assert.Equal(new[] { Shown("coinQuantity"), Shown("keyQuantity"), Shown("xpQuantity") }, new[] { "coins", "keys", "experience" }.Select(k => PlayerPrefs.GetInt(k).ToString()));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J25_the_biome_lights_the_level_the_torch_lights_it_while_held_and_the_hammer_flashes_it()
	{
		Scenes.StartApp();
		Play(0, 1000);
		lightManager lights = GameObject.Find("playerLight").GetComponent<lightManager>();
		Light light = lights.GetComponent<Light>();
		int index = Array.IndexOf(Scenes.Biomes, PlayerPrefs.GetString("lastBiomeType"));
		biomeColor biome = lights.biomeColors[index];
		Action biomeLight = () => Assert.Equal((biome.color, biome.intensity), (light.color, light.intensity));
		biomeLight();
		Assert.Equal(biome.cameraColor, lights.cam.backgroundColor);
		Assert.Equal(biome.fogColor, RenderSettings.fogColor);
		Assert.Equal(index == 7, lights.dirLight.enabled);

		// The torch lights the way orange and thins the fog while held.
		weaponsManager weapons = Player.GetComponent<weaponsManager>();
		weapons.updateWeaponChoice(4, 2);
		Host.Frame();
		Assert.Equal((new Color(1, 0.5f, 0), 5f, 0.125f), (light.color, light.intensity, RenderSettings.fogDensity));
		weapons.updateWeaponChoice(0, 3);
		biomeLight();
		Assert.Equal(0.25f, RenderSettings.fogDensity);

		// The hammer rush cycles the light through the hammer colours, then gives the biome back.
		weapons.updateWeaponChoice(2, 0);
		Tap();
		Tap();
		HashSet<Color> seen = new HashSet<Color>();
		for (int i = 0; i < 60; i++) { Host.Frame(); seen.Add(light.color); }
		Assert.Subset(seen, new HashSet<Color>(lights.hammerColors));
		Host.Run(16);
		biomeLight();
		Assert.Empty(Host.Errors);
	}
}
