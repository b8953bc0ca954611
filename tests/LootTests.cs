using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>Pickups, chests, quests and prisoners in a real level (J11, J15, J16, J17).</summary>
public class LootTests
{
	// ---- playing the level ----

	/// <summary>A fresh app: Play on the menu, then the first level, built from the seed.</summary>
	static GameObject Level(int seed)
	{
		Scenes.StartApp();
		Random.seed = seed;
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		Host.Run(1.5f);
		GameObject.Find("menuManager").SendMessage("playButtonPressed");
		return Enter();
	}

	/// <summary>Waits for the game scene, its maze and level banner, and its chests' start.</summary>
	static GameObject Enter()
	{
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 10));
		Assert.True(Host.RunUntil(() => Hud("levelUI") != "", 10));
		Host.Run(0.5f);
		return GameObject.Find("Player");
	}

	/// <summary>A run saved on level 2 with the seed and the prefs given, continued from the menu.</summary>
	internal static GameObject Saved(int seed, params (string key, int value)[] prefs)
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		Host.Run(1.5f);
		PlayerPrefs.SetInt("currentLevel", 2);
		PlayerPrefs.SetInt("lastSeed", seed);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		GameObject.Find("menuManager").SendMessage("loadGameSelected");
		return Enter();
	}

	/// <summary>Back to the menu (Escape) and the same level continued from there.</summary>
	static GameObject Continue()
	{
		Host.Press(KeyCode.Escape);
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 5));
		Host.Run(1);
		GameObject.Find("menuManager").SendMessage("loadGameSelected");
		return Enter();
	}

	static void Tap()
	{
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
		Host.Run(0.2f);
	}

	static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	static int HudInt(string name) { return int.Parse(Hud(name)); }

	static cellManager[] Cells()
	{
		return GameObject.Find("mazeManager").transform.Cast<Transform>().Select(t => t.GetComponent<cellManager>()).Where(c => c.gameObject.activeSelf).ToArray();
	}

	static cellManager Cell(string name) { return GameObject.Find("mazeManager").transform.Find(name).GetComponent<cellManager>(); }

	/// <summary>The chests the maze placed, or the hidden ones of the other cells.</summary>
	static chestManager[] Chests(bool placed = true)
	{
		return Cells().Where(c => c.chest != null && c.chest.activeSelf == placed).Select(c => c.chest.GetComponent<chestManager>()).ToArray();
	}

	/// <summary>The cell's map square, when it is shown: its colour.</summary>
	static Color? MapSquare(cellManager cell)
	{
		return cell.mapCrystal.activeSelf ? cell.mapCrystal.GetComponent<Renderer>().material.color : (Color?)null;
	}

	/// <summary>The player walks up to the chest, which opens by itself; returns the coins it threw
	/// that reached the HUD (the halls' coins picked up on the way left out).</summary>
	static int Open(chestManager chest)
	{
		int before = HudInt("coinQuantity"), hall = HallCoins();
		Walk.To(chest.transform.parent.GetComponent<cellManager>());
		Host.Run(3);
		return HudInt("coinQuantity") - before - (hall - HallCoins());
	}

	/// <summary>The cells whose hall coin still lies there.</summary>
	static int HallCoins() { return Cells().Count(c => c.transform.Find("coin(Clone)") != null); }

	static experienceManager Results() { return Host.Prefab("results").AddComponent<experienceManager>(); }

	static questManager Quest(int index)
	{
		questManager quests = GameObject.Find("questManager").GetComponent<questManager>();
		quests.quests = new[] { quests.quests[index] };
		return quests;
	}

	// ---- J11 ----

	[Fact]
	public void J11_halls_coins_and_a_gold_chests_coins_key_and_heart_reach_the_HUD_of_the_player_who_walks_up()
	{
		// A saved run with two hearts and a mace; a breakable wall shuts the gold chest's dead end.
		Saved(104, ("maceQuantity", 5), ("currentHealth", 2));
		cellManager gold = Cell("x2z0");
		Tap();
		int hall = HallCoins();
		Walk.To(gold);
		Assert.Equal(hall - HallCoins(), HudInt("coinQuantity"));
		Assert.True(HudInt("coinQuantity") > 0);

		// A tap swings the mace through the wall; the player walks on and the chest opens.
		Tap();
		Host.Run(0.5f);
		int coins = Open(gold.chest.GetComponent<chestManager>());
		Assert.InRange(coins, 15, 30);
		Assert.Equal("1", Hud("keyQuantity"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		Assert.Equal("fullHeart", GameObject.Find("heart2").GetComponent<Image>().sprite.name);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J11_the_exit_shows_once_every_crystal_is_touched_and_the_results_count_them()
	{
		GameObject player = Level(2);
		cellManager[] crystals = Cells().Where(c => c.crystal != null && c.crystal.activeSelf).ToArray();
		cellManager exit = Cells().Single(c => c.exit.activeSelf);
		Assert.True(crystals.Length >= 2);
		Tap();
		foreach (cellManager cell in crystals)
		{
			Assert.Null(MapSquare(exit));
			Walk.To(cell);
			Assert.True(cell.crystal == null);
		}
		Host.Run(1);
		Assert.Equal(Color.green, MapSquare(exit));
		Assert.StartsWith(crystals.Length + "/" + crystals.Length + " ", Hud("crystalText"));
		Assert.Equal(crystals.Length, PlayerPrefs.GetInt("crystalsFound"));
		Assert.Equal(crystals.Length * 10f, Results().getCrystalExp());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J11_a_crystal_found_before_counts_at_once_when_the_level_is_continued()
	{
		GameObject player = Level(2);
		string[] crystals = Cells().Where(c => c.crystal != null && c.crystal.activeSelf).Select(c => c.name).ToArray();
		Tap();
		Walk.To(Cell(crystals[0]));
		Assert.Equal(1, Enumerable.Range(1, 20).Count(i => PlayerPrefs.GetInt("crystalId" + i) == 2));

		player = Continue();
		Assert.True(Cell(crystals[0]).crystal == null);
		cellManager exit = Cells().Single(c => c.exit.activeSelf);
		Tap();
		Assert.Null(MapSquare(exit));
		foreach (string name in crystals.Skip(1)) Walk.To(Cell(name));
		Host.Run(1);
		Assert.Equal(Color.green, MapSquare(exit));
		Assert.Equal(crystals.Length - 1, PlayerPrefs.GetInt("crystalsFound"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J11_a_coin_touched_where_there_is_no_HUD_is_just_gone()
	{
		Scenes.StartApp();
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("uiManager"));
		Host.Build(() =>
		{
			GameObject player = Kit.Obj("Player", null, new Vector3(0, 5, 0)).Tagged("Player");
			player.Box(new Vector3(1, 1, 1));
			player.Body(true, false);
		});
		GameObject coin = (GameObject)Object.Instantiate(Scenes.Coin(), new Vector3(0, 5, 0), Quaternion.Euler(0, 0, 0));
		Host.Run(0.1f);
		Assert.True(coin == null);
		Assert.Empty(Host.Errors);
	}

	// ---- J15 ----

	[Fact]
	public void J15_a_tapped_chest_opens_once_adds_its_XP_offers_a_weapon_and_stays_opened()
	{
		Level(2);
		chestManager chest = Chests()[0];
		cellManager cell = chest.transform.parent.GetComponent<cellManager>();
		string name = cell.name;
		chest.SendMessage("forceWeaponSpawn");
		chest.SendMessage("callEvent");
		Host.Run(2);
		Assert.Equal("20", Hud("xpQuantity"));
		Assert.Equal(Color.yellow, MapSquare(cell));
		Assert.Equal(1, Enumerable.Range(1, 20).Count(i => PlayerPrefs.GetInt("chestId" + i) == 2));
		GameObject offer = chest.weapons.Select(w => w.@object).Single(o => o.activeSelf);

		chest.SendMessage("callEvent");
		Host.Run(0.5f);
		Assert.Equal(new string[0], Host.Errors);
		Assert.False(offer.activeSelf);
		Assert.Equal(offer.name.Replace("Offer", "Icon"), GameObject.Find("weaponIcon").GetComponent<Image>().sprite.name);
		chest.SendMessage("callEvent");
		Host.Run(2);
		Assert.Equal("20", Hud("xpQuantity"));
		GameObject.Find("uiManager").SendMessage("saveContent");
		Assert.Equal(20, PlayerPrefs.GetInt("experience"));

		Continue();
		Host.Run(1);
		chest = Cell(name).chest.GetComponent<chestManager>();
		Assert.Equal(Color.yellow, MapSquare(Cell(name)));
		chest.SendMessage("callEvent");
		Host.Run(2);
		Assert.Equal("20", Hud("xpQuantity"));
		Assert.True(chest.weapons.All(w => !w.@object.activeSelf));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J15_a_chest_throws_5_to_10_coins_and_the_looter_skills_add_5_each()
	{
		Level(10);
		Tap();
		chestManager[] placed = Chests();
		Assert.InRange(Open(placed[0]), 5, 10);
		PlayerPrefs.SetInt("looter1", 1); PlayerPrefs.SetInt("looter2", 1); PlayerPrefs.SetInt("looter3", 1);
		Assert.InRange(Open(placed[1]), 20, 25);
		Assert.Empty(Host.Errors);
	}

	// ---- J16 ----

	[Fact]
	public void J16_a_quest_book_starts_the_hunt_whose_target_appears_and_its_kill_completes_it()
	{
		GameObject player = Level(2);
		questManager quests = Quest(1);
		chestManager chest = Chests(false).Last();
		chest.gameObject.SetActive(true);
		Host.Run(0.5f);
		chest.SendMessage("forceQuestSpawn");
		chest.SendMessage("callEvent");
		Host.Run(1);
		Assert.True(chest.questBook.activeSelf);
		chest.SendMessage("callEvent");
		Host.Run(1.5f);
		Assert.Equal("hunt", quests.getQuestId());
		GameObject thief = GameObject.Find("thief(Clone)");
		Assert.NotNull(thief);

		int xp = HudInt("xpQuantity");
		thief.transform.position = player.transform.position;
		Host.Run(1.5f);
		Assert.True(thief == null);
		Assert.False(quests.checkQuestActive());
		Assert.Equal(1, PlayerPrefs.GetInt("completedQuest"));
		Assert.Equal(xp + 30, HudInt("xpQuantity"));
		GameObject.Find("uiManager").SendMessage("saveContent");
		Assert.Equal(xp + 30, PlayerPrefs.GetInt("experience"));
		Assert.Equal(75f, Results().getQuestExp());
		Assert.Empty(Host.Errors);
	}

	// ---- J17 ----

	[Fact]
	public void J17_a_prisoner_behind_a_jail_broken_by_the_mace_is_freed_by_a_tap_once_counts_for_the_quest_and_stays_freed()
	{
		Saved(121, ("maceQuantity", 5), ("achSoldiersSaved", 3));
		questManager quests = Quest(0);
		GameObject.Find("questManager").SendMessage("startNewQuest");
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("thief(Clone)"));
		Tap();
		cellManager[] cells = { Cell("x2z0"), Cell("x4z10") };
		Free(cells[0]);
		Assert.Equal("+30", GameObject.Find("xpPopup(Clone)").GetComponent<TextMesh>().text);
		Tap();
		Host.Run(1.5f);
		// Each hall coin picked up on the way is worth one XP.
		Assert.Equal(30, HudInt("xpQuantity") - HudInt("coinQuantity"));
		Assert.Equal(Color.magenta, MapSquare(cells[0]));
		Assert.Equal(1, PlayerPrefs.GetInt("familySaved"));
		Assert.Equal(1, quests.getProgress());
		Assert.DoesNotContain("achievement:5soldiers", GameServices.sent);

		Free(cells[1]);
		Host.Run(1.5f);
		Assert.Contains("achievement:5soldiers", GameServices.sent);
		Assert.Equal(1, PlayerPrefs.GetInt("completedQuest"));
		Assert.Equal(90, HudInt("xpQuantity") - HudInt("coinQuantity"));
		Assert.Equal(60f, Results().getFamilyExp());

		// Continued, the freed prisoner is gone once his jail is broken again.
		Continue();
		Tap();
		Free(Cell("x2z0"));
		Assert.True(Cell("x2z0").savePeople == null);
		Assert.Equal(0, PlayerPrefs.GetInt("familySaved"));
		Assert.Equal(0, HudInt("xpQuantity") - HudInt("coinQuantity"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>The player walks to the prisoner's dead end, taps the jail that stops him (the mace
	/// breaks it), walks on to the prisoner and taps him.</summary>
	static void Free(cellManager cell)
	{
		Walk.To(cell);
		Tap();
		Host.Run(0.5f);
		Walk.To(cell);
		Tap();
	}
}
