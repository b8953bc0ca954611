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

	/// <summary>The player stands in the chest and taps it; returns the coins the HUD gained.</summary>
	static int Open(chestManager chest, GameObject player)
	{
		int before = HudInt("coinQuantity");
		player.transform.position = chest.transform.position;
		chest.SendMessage("callEvent");
		Host.Run(3);
		return HudInt("coinQuantity") - before;
	}

	static experienceManager Results() { return Host.Prefab("results").AddComponent<experienceManager>(); }

	static questManager Quest(int index)
	{
		questManager quests = GameObject.Find("questManager").GetComponent<questManager>();
		quests.quests = new[] { quests.quests[index] };
		return quests;
	}

	// ---- J11 ----

	[Fact]
	public void J11_a_chests_coins_key_and_heart_touched_by_the_player_reach_the_HUD()
	{
		GameObject player = Level(2);
		chestManager chest = Chests()[0];
		chest.SendMessage("setGoldChest");
		player.SendMessage("gotHit");
		Host.Run(0.2f);
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));

		int coins = Open(chest, player);
		Assert.InRange(coins, 15, 30);
		Assert.Equal("1", Hud("keyQuantity"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		Assert.Equal("fullHeart", GameObject.Find("heart2").GetComponent<Image>().sprite.name);
		// A coin is worth one XP, a key and a heart five each, the chest twenty.
		Assert.Equal(coins + 5 + 5 + 20, HudInt("xpQuantity"));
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
			player.transform.position = cell.crystal.transform.position;
			Host.Run(0.2f);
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
		player.transform.position = Cell(crystals[0]).crystal.transform.position;
		Host.Run(0.2f);
		Assert.Equal(1, Enumerable.Range(1, 20).Count(i => PlayerPrefs.GetInt("crystalId" + i) == 2));

		player = Continue();
		Assert.True(Cell(crystals[0]).crystal == null);
		cellManager exit = Cells().Single(c => c.exit.activeSelf);
		Tap();
		Assert.Null(MapSquare(exit));
		foreach (string name in crystals.Skip(1))
		{
			player.transform.position = Cell(name).crystal.transform.position;
			Host.Run(0.2f);
		}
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
	public void J15_looter_gold_tutorial_and_boss_chests_follow_their_rules()
	{
		GameObject player = Level(10);
		chestManager[] placed = Chests(), hidden = Chests(false);
		Assert.InRange(Open(placed[0], player), 5, 10);

		PlayerPrefs.SetInt("looter1", 1); PlayerPrefs.SetInt("looter2", 1); PlayerPrefs.SetInt("looter3", 1);
		Assert.InRange(Open(placed[1], player), 20, 25);
		int keys = HudInt("keyQuantity");
		placed[2].SendMessage("setGoldChest");
		Host.Run(0.2f);
		Assert.InRange(Open(placed[2], player), 30, 45);
		Assert.Equal(keys + 1, HudInt("keyQuantity"));

		hidden[0].tutorial = true;
		hidden[1].tutorialHammer = true;
		hidden[2].bossChest = true;
		PlayerPrefs.SetInt("bossDead", 1);
		foreach (chestManager c in hidden.Take(3)) c.gameObject.SetActive(true);
		Host.Run(0.5f);
		Assert.Equal(30, Open(hidden[0], player));
		Assert.True(hidden[0].weapons[0].@object.activeSelf);
		keys = HudInt("keyQuantity");
		int xp = HudInt("xpQuantity");
		Assert.Equal(0, Open(hidden[1], player));
		Assert.True(hidden[1].weapons[2].@object.activeSelf);
		Assert.Equal(keys, HudInt("keyQuantity"));
		Assert.Equal(xp + 20, HudInt("xpQuantity"));
		xp = HudInt("xpQuantity");
		Assert.Equal(0, Open(hidden[2], player));
		Assert.Equal(xp, HudInt("xpQuantity"));
		Assert.True(hidden[2].weapons.All(w => !w.@object.activeSelf));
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
	public void J17_a_tapped_prisoner_is_freed_once_counts_for_the_quest_and_stays_freed()
	{
		Level(2);
		PlayerPrefs.SetInt("achSoldiersSaved", 3);
		questManager quests = Quest(0);
		GameObject.Find("questManager").SendMessage("startNewQuest");
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("thief(Clone)"));
		cellManager[] cells = Cells().Where(c => !c.checkCorner() && c.savePeople != null).Take(2).ToArray();
		string name = cells[0].name;
		foreach (cellManager c in cells) c.savePeople.SetActive(true);
		Host.Run(0.2f);

		cells[0].savePeople.SendMessage("callEvent");
		Assert.Equal("+30", GameObject.Find("xpPopup(Clone)").GetComponent<TextMesh>().text);
		cells[0].savePeople.SendMessage("callEvent");
		Host.Run(1.5f);
		Assert.Equal("30", Hud("xpQuantity"));
		Assert.Equal(Color.magenta, MapSquare(cells[0]));
		Assert.Equal(1, PlayerPrefs.GetInt("familySaved"));
		Assert.Equal(1, quests.getProgress());
		Assert.DoesNotContain("achievement:5soldiers", GameServices.sent);

		cells[1].savePeople.SendMessage("callEvent");
		Host.Run(1.5f);
		Assert.Contains("achievement:5soldiers", GameServices.sent);
		Assert.Equal(1, PlayerPrefs.GetInt("completedQuest"));
		Assert.Equal("90", Hud("xpQuantity"));
		Assert.Equal(60f, Results().getFamilyExp());

		Continue();
		GameObject again = Cell(name).savePeople;
		again.SetActive(true);
		Host.Frame();
		again.SendMessage("callEvent");
		Host.Run(0.5f);
		Assert.True(again == null);
		Assert.Equal(0, PlayerPrefs.GetInt("familySaved"));
		Assert.Equal("0", Hud("xpQuantity"));
		Assert.Empty(Host.Errors);
	}
}
