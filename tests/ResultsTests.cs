/*
 * Tests of death, revive, the results tally and the game-over score panel. Die drives the player's
 * hearts to empty with trap hits, and the reviveManager then decides from the adRevives and coins
 * prefs whether to offer the revive panel or end the run. The results tests preload PlayerPrefs
 * counters such as crystals, rescues, kills, quest and time, load the experience scene and check
 * the experienceManager's rows, XP total and level-up. They also check where the scene leads next:
 * shop, game, boss or menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class ResultsTests
{
	// ---- helpers ----

	/// <summary>A fresh app, its boot frame run.</summary>
	static void StartApp()
	{
		Scenes.StartApp();
		Host.Frame();
	}

	/// <summary>The first level, loaded and built, with the player free to move.</summary>
	static GameObject PlayLevel()
	{
		Host.Load("game");
		Host.Run(3);
		return GameObject.Find("Player");
	}

	/// <summary>Hits the player as a trap does, once a grace period is over, until 0 hearts; then
	/// waits out the death fade.</summary>
	static void Die(GameObject player)
	{
		// At most ten hits, each followed by 0.6 s so that the grace period after a hit has
		// passed. The loop stops as soon as no full heart is left, and the bound keeps it finite
		// if a hit never lands.
		for (int i = 0; i < 10 && Hearts().Contains("fullHeart"); i++)
		{
			player.BroadcastMessage("trapHit", SendMessageOptions.DontRequireReceiver);
			Host.Run(0.6f);
		}
		Host.Run(0.5f);
	}

	static reviveManager Revive() { return GameObject.Find("reviveManager").GetComponent<reviveManager>(); }

	static string[] Hearts()
	{
		// Five heart images exist, but only enabled ones are read, so a player with three hearts
		// yields three names.
		return Enumerable.Range(0, 5).Select(i => GameObject.Find("heart" + i).GetComponent<Image>())
			.Where(h => h.enabled).Select(h => h.sprite.name).ToArray();
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	static experienceManager Results() { return GameObject.Find("experienceManager").GetComponent<experienceManager>(); }

	// ---- J19 death and revive ----

	[Fact]
	public void J19_each_death_opens_the_revive_menu_ad_once_then_coins_at_100_500_1000()
	{
		StartApp();
		// 1600 coins pay for exactly the three coin revives: 1600 - 100 = 1500, 1500 - 500 = 1000,
		// and 1000 - 1000 = 0.
		PlayerPrefs.SetInt("coins", 1600);
		GameObject player = PlayLevel();
		Assert.Equal(new[] { "fullHeart", "fullHeart", "fullHeart" }, Hearts());

		// The first death: the ad revive, granted as there is no ad service.
		Die(player);
		Assert.Equal(new[] { "emptyHeart", "emptyHeart", "emptyHeart" }, Hearts());
		reviveManager revive = Revive();
		Assert.True(revive.revivePanel.activeSelf);
		Assert.Equal("100", revive.priceText.text);
		// On the first death the ad icon takes input, and isGameOver is already 1 while the panel
		// waits.
		Assert.True(revive.adIcon.raycastTarget);
		Assert.Equal(1, PlayerPrefs.GetInt("isGameOver"));
		revive.gameObject.SendMessage("watchAdForRevive");
		Host.Run(1.1f);
		Assert.False(revive.revivePanel.activeSelf);
		Assert.Equal(new[] { "fullHeart", "fullHeart", "fullHeart" }, Hearts());
		Assert.Equal(0, PlayerPrefs.GetInt("isGameOver"));

		// Then coins, each revive dearer; the last one costs every coin left.
		string[] prices = { "100", "500", "1000" };
		string[] left = { "1500", "1000", "0" };
		for (int i = 0; i < 3; i++)
		{
			Die(player);
			Assert.True(revive.revivePanel.activeSelf);
			// From the second death on the ad is spent, so only the buy icon takes input and the
			// price rises.
			Assert.False(revive.adIcon.raycastTarget);
			Assert.Equal(prices[i], revive.priceText.text);
			Assert.True(revive.buyIcon.raycastTarget);
			revive.gameObject.SendMessage("buyRevive");
			Host.Run(1.1f);
			Assert.Equal(left[i], Text("coinQuantity"));
			Assert.Equal(new[] { "fullHeart", "fullHeart", "fullHeart" }, Hearts());
		}

		// Nothing left to revive with: the game ends without the menu.
		Die(player);
		// On the fifth death there is no ad and 0 coins, so no panel appears. The run goes to the
		// results with currentLevel reset to 0.
		Assert.False(revive.revivePanel.activeSelf);
		Assert.True(Host.RunUntil(() => Host.Scene == "experience", 3));
		Assert.Equal(1, PlayerPrefs.GetInt("isGameOver"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J19_giving_up_ends_the_run_on_the_results_screen_as_a_death()
	{
		StartApp();
		GameObject player = PlayLevel();
		string level = PlayerPrefs.GetString("lastLevelName");
		Die(player);
		Revive().gameObject.SendMessage("cancelRevive");
		Assert.True(Host.RunUntil(() => Host.Scene == "experience", 3));
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("isGameOver"));
		// A cancelled revive counts as a death: the heading is 死亡 followed by the level name saved
		// when the level started.
		Assert.Equal("死亡 " + level, Text("levelComplete"));
		Assert.True(GameObject.Find("gameOverText").GetComponent<Text>().enabled);
		Assert.NotNull(GameObject.Find("gameOverCharacter"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Revive_menu_with_the_ad_used_needs_the_coins_or_ends_the_game()
	{
		// Unused ad: the menu opens even without coins, the buy button dimmed.
		StartApp();
		PlayerPrefs.SetInt("coins", 99);
		Die(PlayLevel());
		reviveManager revive = Revive();
		Assert.True(revive.revivePanel.activeSelf);
		Assert.False(revive.buyIcon.raycastTarget);
		// 99 coins cannot pay the 100 revive, so the buy button takes no input and its price is
		// drawn at alpha 0.25.
		Assert.Equal(0.25f, revive.priceText.color.a);

		// Used ad, 99 coins for a 100 revive: no menu, the run ends.
		StartApp();
		PlayerPrefs.SetInt("coins", 99);
		// adRevives set to 1 marks the ad revive as used. With too few coins as well, no revive
		// menu opens.
		PlayerPrefs.SetInt("adRevives", 1);
		Die(PlayLevel());
		Assert.False(Revive().revivePanel.activeSelf);
		Assert.True(Host.RunUntil(() => Host.Scene == "experience", 3));
		Assert.Empty(Host.Errors);
	}

	// ---- J20 exit and results ----

	[Fact]
	public void J20_the_exit_saves_the_run_and_the_tally_levels_up_into_the_chest_and_the_shop()
	{
		StartApp();
		PlayerPrefs.SetInt("playerLevel", 1);
		PlayLevel();
		// addCoins 7 is saved on exit as 7 coins and also as 7 experience.
		GameObject.Find("uiManager").SendMessage("addCoins", 7);
		// What the level counted: two crystals, a rescue, two kills and a finished quest.
		PlayerPrefs.SetInt("crystalsFound", 2);
		PlayerPrefs.SetInt("familySaved", 1);
		PlayerPrefs.SetInt("enemiesKilled", 2);
		PlayerPrefs.SetInt("completedQuest", 1);
		Host.Frame();
		GameObject.Find("exitManager").SendMessage("callEvent");
		Assert.True(Host.RunUntil(() => Host.Scene == "experience", 2));
		Assert.Equal(7, PlayerPrefs.GetInt("coins"));
		Assert.Equal(7, PlayerPrefs.GetInt("experience"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		float time = PlayerPrefs.GetFloat("dungeonTime");
		Assert.InRange(time, 1, 3);
		// The bonus is (120 - time) / 4. For example, a time of 2 s gives 29.5, so the total reads
		// "184 xp" (155 + 29).
		float timeBonus = (120 - time) / 4;

		// 20 + 30 + 30 + the time bonus + 75 xp, where player level 1 needs 140 to level up.
		Host.Run(9.5f);
		experienceManager results = Results();
		string[] labels = { "水晶", "救援", "敌人", "时间奖励", "搜寻任务奖励" };
		for (int i = 0; i < 5; i++)
		{
			Assert.True(results.xpText[i].text.enabled);
			Assert.Equal(labels[i], results.xpText[i].text.text);
			// The five rows are stacked 60 units apart, from y = 150 down to y = -90.
			Assert.Equal(150 - i * 60, results.xpText[i].rect.localPosition.y);
		}
		Assert.Equal(155 + Mathf.FloorToInt(timeBonus) + " xp", Text("xpTotal"));
		Assert.Equal("升级3!", Text("leveledUp"));
		Assert.Equal("等级3", Text("currentLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
		// The XP above the 140 needed is carried over: 155 + bonus - 140 = 15 + bonus, which is 44
		// for a time of 2 s.
		Assert.Equal((int)(15 + timeBonus), PlayerPrefs.GetInt("leftoverXp"));
		Assert.True(results.chest.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => Host.Scene == "shop", 12));
		Assert.Equal("game", PlayerPrefs.GetString("shopLoadScene"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Results_without_a_level_up_carry_the_xp_and_go_on_to_the_next_level_or_the_boss()
	{
		foreach (bool bossNext in new[] { false, true })
		{
			StartApp();
			PlayerPrefs.SetInt("playerLevel", 3);
			PlayerPrefs.SetInt("leftoverXp", 5);
			PlayerPrefs.SetInt("crystalsFound", 1);
			// A time of 200 s is over 120, so no time-bonus row is shown. Only the crystal row
			// counts, and 5 carried + 10 = 15, short of a level up.
			PlayerPrefs.SetFloat("dungeonTime", 200);
			PlayerPrefs.SetInt("bossNext", bossNext ? 1 : 0);
			Host.Load("experience");
			Host.Run(3.5f);
			experienceManager results = Results();
			Assert.True(results.xpText[0].text.enabled);
			Assert.DoesNotContain(results.xpText.Skip(1), row => row.text.enabled);
			Assert.Equal("10 xp", Text("xpTotal"));
			Assert.False(results.leveledUp.enabled);
			Assert.False(results.chest.gameObject.activeSelf);
			Assert.Equal(15, PlayerPrefs.GetInt("leftoverXp"));
			Assert.True(Host.RunUntil(() => Host.Scene != "experience", 2));
			Assert.Equal(bossNext ? "boss" : "game", Host.Scene);
			// bossNext is cleared after it chooses the boss scene, so the next tally goes to the
			// game again.
			Assert.Equal(0, PlayerPrefs.GetInt("bossNext"));
			Assert.Equal(3, PlayerPrefs.GetInt("playerLevel"));
			Assert.Empty(Host.Errors);
		}
	}

	// ---- J21 game over ----

	[Fact]
	public void J21_the_score_panel_submits_the_score_shares_rates_and_returns_to_the_menu()
	{
		StartApp();
		PlayerPrefs.SetInt("isGameOver", 1);
		PlayerPrefs.SetInt("experience", 250);
		PlayerPrefs.SetInt("playerLevel", 3);
		Host.Load("experience");
		Host.Run(2.5f);
		experienceManager results = Results();
		Assert.True(results.post.activeSelf);
		// The score is the saved experience, 250. It is submitted once as "score:250" when the
		// panel shows.
		Assert.Equal("得分250", results.scoreText.text);
		Assert.Equal(new[] { "score:250" }, GameServices.sent);
		Assert.True(results.activeTwitter[0].activeSelf);
		Assert.True(results.activeFacebook[0].activeSelf);

		// The panel closes for a post; the stand-in finishes it and calls back, and it returns
		// without the Facebook button.
		results.gameObject.SendMessage("hidePost");
		// The post handler runs and calls back at once. The panel reopens with the button of the
		// service just used hidden, while the other stays.
		results.gameObject.SendMessage("postToFacebook");
		Assert.True(results.post.activeSelf);
		Assert.True(results.activeTwitter[0].activeSelf);
		Assert.False(results.activeFacebook[0].activeSelf);
		Assert.Contains(Host.Log, l => l.Contains("Sharing: nothing can be posted here"));

		results.gameObject.SendMessage("rateApp");
		Assert.StartsWith("market://details?id=", Assert.Single(Host.OpenedURLs));

		results.gameObject.SendMessage("cancelPost");
		Assert.False(results.post.activeSelf);
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 2));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Escape_on_the_score_panel_after_the_tally_goes_to_the_menu()
	{
		StartApp();
		PlayerPrefs.SetInt("isGameOver", 1);
		Host.Load("experience");
		Assert.True(Host.RunUntil(() => Results().post.activeSelf, 3));
		Host.Press(KeyCode.Escape);
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 2));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Game_over_with_two_level_ups_shows_the_chest_then_the_score_panel_once_then_the_shop()
	{
		StartApp();
		PlayerPrefs.SetInt("isGameOver", 1);
		// Sixteen crystals give 160 XP, enough to level up. The chest shows first, with neither
		// the game-over text nor the bomb, and the score panel appears only after it.
		PlayerPrefs.SetInt("crystalsFound", 16);
		Host.Load("experience");
		Host.Run(2.5f);
		experienceManager results = Results();
		Assert.True(results.chest.gameObject.activeSelf);
		Assert.False(results.gameOverText.enabled);
		Assert.False(results.sirHammerBomb.activeSelf);
		Assert.False(results.post.activeSelf);
		Assert.True(Host.RunUntil(() => results.post.activeSelf, 12));
		Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
		results.gameObject.SendMessage("cancelPost");
		Assert.True(Host.RunUntil(() => Host.Scene == "shop", 2));
		// The score is submitted a single time even though the tally and the panel both ran.
		Assert.Single(GameServices.sent, e => e.StartsWith("score:"));
		Assert.Equal("game", PlayerPrefs.GetString("shopLoadScene"));
		Assert.Empty(Host.Errors);
	}
}
