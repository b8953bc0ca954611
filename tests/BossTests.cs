/*
 * Drives the boss scene through the test host: each test sets prefs for a level-4 arena (health,
 * dagger count, last biome), loads "boss" with a fixed random seed, then taps to send the player
 * through the start trigger. The tests then check which boss and biome pieces spawned, that the
 * fight shuts both doors and shows the boss bar, how hits shrink the bar, what a kill pays out and
 * unlocks, the chest respawns, the arena reloaded after a win and the revive after a death. Arena
 * must run before Tap, and every test ends by asserting that the host logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class BossTests
{
	/// <summary>The boss scene after level 4 whose cells were of the given biome, with a dagger in hand.</summary>
	static void Arena(string lastBiomeType, int hearts = 3)
	{
		// The prefs are written only after the app's first frame, so whatever the app does on
		// starting has already run when the arena's values go in.
		Scenes.StartApp();
		Host.Frame();
		PlayerPrefs.SetInt("currentHealth", hearts);
		PlayerPrefs.SetInt("currentLevel", 4);
		PlayerPrefs.SetInt("daggerQuantity", 20);
		PlayerPrefs.SetString("lastBiomeType", lastBiomeType);
		// The seed is fixed just before the load, so the scene's random choices come out the same
		// on every run.
		Random.seed = 7;
		Host.Load("boss");
		// Half a second lets the scene finish starting before any assertion looks for its objects.
		Host.Run(0.5f);
	}

	/// <summary>The first tap: the player walks into the arena through the start trigger.</summary>
	static void Tap()
	{
		// A press and a release at the same screen point make one tap with no drag.
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// A door counts as shut while its collider is enabled. Both helpers throw if the named object
	/// is missing.
	/// </summary>
	static bool Shut(string door) { return GameObject.Find("Objects/" + door).GetComponent<Collider>().enabled; }

	[Fact]
	public void J23_the_arena_of_the_last_biome_a_fight_started_at_the_trigger_hits_and_the_victory()
	{
		// Index 7 of Scenes.Biomes gives the biome whose boss is the yeti, as the checks below
		// confirm.
		Arena(Scenes.Biomes[7]);
		Assert.Equal(-1, PlayerPrefs.GetInt("lastSeed"));
		Assert.NotNull(GameObject.Find("yeti"));
		// Exactly one name from the whole boss list exists in the scene.
		Assert.Equal(new[] { "yeti" }, Scenes.BossNames.Where(n => GameObject.Find(n) != null));
		Assert.NotNull(GameObject.Find("snowDecor"));
		Assert.NotNull(GameObject.Find("arena/x0z0/snowFloor"));
		Assert.NotNull(GameObject.Find("arena/x0z0/snowLeftWall"));
		// Cell x0z0 carries the biome's own floor and left wall, no right wall, and no dungeon
		// floor.
		Assert.Null(GameObject.Find("arena/x0z0/snowRightWall"));
		Assert.Null(GameObject.Find("arena/x0z0/dungeonFloor"));
		Assert.False(Shut("entranceDoor"));
		Assert.False(Shut("exitDoor"));

		Tap();
		// RunUntil returns false if the text hasn't appeared within 8 seconds, which fails the
		// test.
		Assert.True(Host.RunUntil(() => Text("bossText") == "B O S S", 8));
		Assert.Null(GameObject.Find("startTrigger"));
		Assert.True(Shut("entranceDoor"));
		Assert.True(Shut("exitDoor"));
		AudioSource music = GameObject.Find("musicManager").GetComponent<AudioSource>();
		Assert.Equal("bossSong", music.clip.name);
		Assert.True(music.isPlaying);
		RectTransform fill = GameObject.Find("Canvas/bossBar(Clone)/fill").GetComponent<RectTransform>();
		// 384 is the bar's full width at full boss health. The last argument is the number of
		// decimal places compared.
		Assert.Equal(384, fill.sizeDelta.x, 1);

		// A dagger stab at the boss in front takes 1 of its 30 health (50 at level 4) off the bar.
		Host.Press(KeyCode.Space);
		// One point off 30 gives 384 × 29/30 = 371.2. The 0.01 margin allows for float rounding.
		Assert.True(Host.RunUntil(() => System.Math.Abs(fill.sizeDelta.x - 384 * 29 / 30f) < 0.01f, 2));

		// The XP is read before the kill, so the reward can be checked as a difference: "12"
		// before means "62" after.
		string xp = Text("xpQuantity");
		Host.Run(0.2f);
		// 1000 damage is far above the boss's health, so this one message kills it.
		GameObject.Find("yeti").SendMessage("gotHit", 1000);
		Assert.True(Host.RunUntil(() => GameObject.Find("Canvas/bossXpPopup(Clone)") != null, 3));
		Assert.Equal("+50", Text("Canvas/bossXpPopup(Clone)"));
		Assert.True(Host.RunUntil(() => Text("xpQuantity") == (int.Parse(xp) + 50).ToString(), 1));
		// Beating the level-4 boss sets depth to 5.
		Assert.Equal(5, PlayerPrefs.GetInt("depth"));
		Assert.Equal(1, PlayerPrefs.GetInt("defeatedBoss"));
		Assert.Contains("achievement:beataboss", GameServices.sent);
		Assert.Contains("event:beatBoss", GameServices.sent);
		Assert.False(Shut("exitDoor"));
		Assert.True(Shut("entranceDoor"));
		Assert.Null(GameObject.Find("chestSpawner"));
		Host.Run(1);
		Assert.Null(GameObject.Find("yeti"));
		Assert.True(GameObject.Find("fireworks1").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(GameObject.Find("fireworks2").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(GameObject.Find("beatBossText").GetComponent<Text>().enabled);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Each biome's cell type is paired with the boss its arena spawns.
	/// </summary>
	[Theory]
	[InlineData("dungeonCell", "dragon")]
	[InlineData("templeCell", "medusa")]
	[InlineData("hedgeCell", "eyeball")]
	[InlineData("cellarCell", "slime")]
	[InlineData("caveCell", "spider")]
	[InlineData("catacombsCell", "skeleton")]
	[InlineData("ruinsCell", "stoneStatue")]
	[InlineData("snowCell", "yeti")]
	public void J23_each_boss_attacks_once_the_fight_starts_and_hurts_the_player(string lastBiomeType, string boss)
	{
		Arena(lastBiomeType);
		Assert.NotNull(GameObject.Find(boss));
		// Three idle seconds before the tap show that the boss does nothing until the fight
		// starts.
		Host.Run(3);
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));

		Tap();
		// The full 3 hearts must drop within 25 seconds of the tap.
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("currentHealth") < 3, 25));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("templeCell", "medusa", "stone(Clone)", "snakeMinion(Clone)")]
	[InlineData("ruinsCell", "stoneStatue", "shockwave(Clone)")]
	public void A_boss_beaten_as_its_attack_starts_throws_and_spits_nothing_after(string lastBiomeType, string name, params string[] spawned)
	{
		Arena(lastBiomeType);
		Tap();
		GameObject boss = GameObject.Find(name);
		Animator model = boss.transform.Find("model").GetComponent<Animator>();
		// Waits until the model's animator raises attacking, so the kill lands just as the attack
		// begins.
		Assert.True(Host.RunUntil(() => model.GetBool("attacking"), 12));
		boss.SendMessage("gotHit", 1000);
		// Here RunUntil must time out: for a whole second, none of the attack's spawns may appear.
		Assert.False(Host.RunUntil(() => spawned.Any(n => GameObject.Find(n) != null), 1));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J23_the_arena_chest_comes_back_after_each_opening_until_the_boss_is_beaten()
	{
		Arena("cellarCell");
		GameObject chest = GameObject.Find("chest");
		// The position is saved so the chest that replaces this one can be checked to appear in
		// the same spot.
		Vector3 at = chest.transform.position;
		Tap();
		Host.Run(0.5f);
		string xp = Text("xpQuantity");
		chest.SendMessage("callEvent");
		// Opening replaces the chest with a new object that has the same name, so the reference
		// comparison detects the swap.
		Assert.True(Host.RunUntil(() => GameObject.Find("chest") != chest, 12));
		// A boss chest gives no XP and throws no coins.
		Assert.Equal(xp, Text("xpQuantity"));
		Assert.Null(GameObject.Find("coin(Clone)"));
		GameObject fresh = GameObject.Find("chest");
		Assert.Equal(at, fresh.transform.position);

		// The fresh chest offers a weapon, and a second tap hands it over.
		fresh.SendMessage("callEvent");
		Host.Run(0.5f);
		// The offered weapon is the one whose object is active. Its index into Scenes.Weapons
		// gives the expected icon name: an index naming "Bow" expects "BowIcon".
		int offered = System.Array.FindIndex(fresh.GetComponent<chestManager>().weapons, w => w.@object.activeSelf);
		fresh.SendMessage("callEvent");
		Assert.Equal(Scenes.Weapons[offered] + "Icon", GameObject.Find("weaponIcon").GetComponent<Image>().sprite.name);

		GameObject.Find("slime").SendMessage("gotHit", 1000);
		// Fifteen seconds after the kill, the opened chest is still the same object, so it is no
		// longer replaced.
		Host.Run(15);
		Assert.Equal(fresh, GameObject.Find("chest"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void After_the_victory_the_open_arena_chest_hands_out_nothing_of_its_destroyed_weapon()
	{
		Arena("cellarCell");
		GameObject chest = GameObject.Find("chest");
		Tap();
		Host.Run(2.5f);
		chest.SendMessage("callEvent");
		Host.Run(0.5f);
		// Exactly one of the chest's weapons is on show.
		Assert.Single(chest.GetComponent<chestManager>().weapons, w => w.@object.activeSelf);

		GameObject.Find("slime").SendMessage("gotHit", 1000);
		Host.Run(2.5f);
		// The weapon count and icon are recorded after the victory, so the next tap on the open
		// chest can be shown to change neither.
		string weapon = Text("weaponQuantity");
		Sprite icon = GameObject.Find("weaponIcon").GetComponent<Image>().sprite;
		chest.SendMessage("callEvent");
		Host.Run(0.5f);
		Assert.Equal(weapon, Text("weaponQuantity"));
		Assert.Equal(icon, GameObject.Find("weaponIcon").GetComponent<Image>().sprite);
		// Unity's equality makes a destroyed object compare equal to null, so this holds once
		// every weapon object has been destroyed.
		Assert.All(chest.GetComponent<chestManager>().weapons, w => Assert.True(w.@object == null));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void An_arena_reloaded_after_the_victory_has_no_boss_no_fight_and_open_doors()
	{
		Arena("cellarCell");
		Tap();
		Host.Run(2.5f);
		GameObject.Find("slime").SendMessage("gotHit", 1000);
		Host.Run(3);
		// bossDead is saved to prefs, which the reload below reads.
		Assert.Equal(1, PlayerPrefs.GetInt("bossDead"));

		// Reloading the same scene keeps all prefs, including bossDead.
		Host.Load("boss");
		Host.Run(0.5f);
		Assert.All(Scenes.BossNames, n => Assert.Null(GameObject.Find(n)));
		Tap();
		GameObject player = GameObject.Find("Player");
		// With no fight to stop it, the player walks through the arena and halts at exactly x 9.
		Assert.True(Host.RunUntil(() => player.transform.position.x == 9, 5));
		Assert.NotNull(GameObject.Find("startTrigger"));
		Assert.False(Shut("entranceDoor") || Shut("exitDoor"));
		Assert.Null(GameObject.Find("Canvas/bossBar(Clone)"));
		// An empty boss text means no fight started.
		Assert.Equal("", Text("bossText"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J23_a_death_in_the_fight_goes_through_the_boss_revive_which_reloads_the_fight()
	{
		// With one heart, the boss's first hit kills the player.
		Arena("catacombsCell", 1);
		Tap();
		GameObject panel = GameObject.Find("reviveManager").GetComponent<reviveManager>().revivePanel;
		Assert.True(Host.RunUntil(() => panel.activeSelf, 10));
		Assert.Contains("event:dieBoss", GameServices.sent);
		Assert.Equal("观看广告再重来?", Text("Canvas/revivePanel/title"));
		// The price text is hidden on this panel.
		Assert.False(GameObject.Find("Canvas/revivePanel/priceText").GetComponent<Text>().enabled);

		// The ad revive is triggered straight through its message.
		GameObject.Find("reviveManager").SendMessage("watchAdForRevive");
		// The start trigger coming back shows the fight has reloaded from its beginning.
		Assert.True(Host.RunUntil(() => GameObject.Find("startTrigger") != null, 3));
		Host.Run(0.5f);
		Assert.Equal("boss", Host.Scene);
		Assert.False(GameObject.Find("reviveManager").GetComponent<reviveManager>().revivePanel.activeSelf);
		Assert.NotNull(GameObject.Find("skeleton"));
		Assert.Null(GameObject.Find("Canvas/bossBar(Clone)"));
		// The revive restores health to 3 and leaves the adRevives count at 0.
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		Assert.Equal(0, PlayerPrefs.GetInt("adRevives"));
		Assert.Empty(Host.Errors);
	}
}
