/*
 * Walks the tutorial scene through the engine host with taps, swipes and direct messages to
 * tutorialManager. Each step checks which hint image is fading in, together with the tutorial
 * text. A hint counts as shown while its image alpha is above zero. Shows polls until both the
 * hints and the text match, so the steps wait on the scene's own timers rather than on fixed
 * delays. StartTutorial sets the language and the dpad option before the menu enters the tutorial.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// The hint image names that Hint scans; its result keeps this order, joined by commas.
	/// </summary>
	static readonly string[] hints = { "tap", "leftArrow", "rightArrow", "upArrow", "downArrow", "mapArrow" };

	/// <summary>The menu's first-session path into the tutorial.</summary>
	internal static void StartTutorial(int dpad = 0, SystemLanguage language = SystemLanguage.English)
	{
		Scenes.StartApp();
		// Both settings are written before startTutorial is sent, so the tutorial scene starts
		// with them.
		Application.systemLanguage = language;
		PlayerPrefs.SetInt("dpadOption", dpad);
		Host.Run(1);
		GameObject.Find("menuManager").SendMessage("startTutorial");
		Host.Frame();
		Assert.Equal("tutorial", Host.Scene);
	}

	/// <summary>The hint graphics now on screen (their fade is running).</summary>
	static string Hint() { return string.Join(",", hints.Where(h => GameObject.Find(h).GetComponent<Image>().color.a > 0)); }
	static string Said() { return GameObject.Find("tutorialText").GetComponent<Text>().text; }

	static void Shows(string hint, string text, float within = 6)
	{
		// The failure message reports what was on screen when the wait ran out.
		Assert.True(Host.RunUntil(() => Hint() == hint && Said() == text, within), "wanted " + hint + " '" + text + "', got " + Hint() + " '" + Said() + "'");
	}

	/// <summary>
	/// A press and release at the same point, with no move between them, unlike Swipe.
	/// </summary>
	internal static void Tap() { Host.Mouse(true, new Vector2(960, 500)); Host.Mouse(false, new Vector2(960, 500)); }

	static void Swipe(float dx, float dy)
	{
		Vector2 from = new Vector2(960, 500);
		Host.Mouse(true, from);
		Host.MouseMove(from + new Vector2(dx, dy));
		Host.Mouse(false, from + new Vector2(dx, dy));
	}

	[Fact]
	public void J24_walking_the_tutorial_starts_each_hint_in_turn_and_leaving_a_zone_stops_it()
	{
		StartTutorial();
		Host.Run(2.2f);
		Assert.Equal("", Hint());
		// 2.5 s without a tap: the idle timer shows the tap-to-start hint.
		Shows("tap", "点击开始游戏", 1);
		Tap();
		Shows("leftArrow", "向左滑动转弯.");
		Swipe(-500, 0);
		// Leaving the corner zone clears the text before the chest hint can start.
		Assert.True(Host.RunUntil(() => Said() == "", 2), "leaving the corner stops the swipe hint");
		Shows("tap", "点击打开宝箱.");
		Assert.True(Host.RunUntil(() => GameObject.Find("DaggerOffer") != null, 4));
		Host.Run(0.5f);
		Tap();
		Shows("tap", "点击拿起武器.");
		// Picking up the dagger gives 3 uses.
		Assert.Equal("3", GameObject.Find("weaponQuantity").GetComponent<Text>().text);
		Tap();
		Shows("downArrow", "向下滑动转身");
		Swipe(0, -400);
		// The empty strings wait for the screen to clear between the turn hint and the trap hint.
		Shows("", "");
		Shows("upArrow", "前方有陷阱!\n向上滑动跳跃!");
		Swipe(0, 300);
		Shows("mapArrow", "找到所有水晶\n才能找到出口!");
		// Jumping over the trap leaves all 3 hearts.
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		// The map hint closes itself after 3.75 s and queues the turn-round hint.
		Shows("downArrow", "向下滑动转身.", 5);
		Assert.Equal("关 1 - 地牢", PlayerPrefs.GetString("lastLevelName"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void In_French_the_chest_hint_is_French_and_a_map_hint_tapped_away_leaves_the_turn_hint_up()
	{
		StartTutorial(0, SystemLanguage.French);
		Tap();
		Shows("leftArrow", "Glisser vers la\ngauche pour tourner.");
		Swipe(-500, 0);
		Shows("tap", "Taper pour ouvrir\nle coffre.");
		// The map hint, as its zone starts it, closed by the remote's touchpad before its timer ends.
		GameObject.Find("tutorialManager").SendMessage("startTutorial", "map");
		Shows("mapArrow", "Trouver tous les cristaux\npour découvrir la sortie!");
		// The touchpad closes the map hint before its timer ends. The queued turn hint still comes
		// up within a second and is still showing after 4 more seconds.
		Host.Button("Touchpad");
		Shows("downArrow", "Glisser vers le bas\npour faire demi-tour.", 1);
		Host.Run(4);
		Assert.Equal("downArrow", Hint());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void With_the_dpad_the_swipe_zones_go_and_swipe_hints_only_clear_the_screen()
	{
		StartTutorial(1);
		Host.Frame();
		// With dpad 1 the swipe zones are removed, while the chest zone stays.
		Assert.Null(GameObject.Find("leftTrigger"));
		Assert.Null(GameObject.Find("trapTrigger"));
		Assert.NotNull(GameObject.Find("chestTrigger"));
		Assert.NotNull(GameObject.Find("dpad"));
		GameObject manager = GameObject.Find("tutorialManager");
		manager.SendMessage("startTutorial", "chest");
		Shows("tap", "点击打开宝箱.");
		manager.SendMessage("startTutorial", "trap");
		// In dpad mode the trap zone's message only clears the hint and the text.
		Shows("", "", 2);
		manager.SendMessage("startTutorial", "grabComplete");
		Host.Run(3);
		Assert.Null(GameObject.Find("backTrigger"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Tutorial_chests_give_what_their_flags_say()
	{
		StartTutorial();
		Host.Run(0.5f);
		GameObject chest = GameObject.Find("mazeManager/x-4z2/chest"), hammer = GameObject.Find("mazeManager/x8z4/chest");
		chest.SendMessage("callEvent");
		Host.Run(2);
		int coins = 0;
		// GameObject.Find returns one coin at a time, so each coin found is renamed to drop out of
		// the next search; the chest throws 30 coins.
		for (GameObject c = GameObject.Find("coin(Clone)"); c != null; c = GameObject.Find("coin(Clone)")) { c.name = "counted"; coins++; }
		Assert.Equal(30, coins);
		Assert.True(chest.transform.Find("DaggerOffer").gameObject.activeSelf);
		chest.SendMessage("callEvent");
		Assert.Equal("DaggerIcon", GameObject.Find("weaponIcon").GetComponent<Image>().sprite.name);
		Assert.Equal("3", GameObject.Find("weaponQuantity").GetComponent<Text>().text);
		// Any key or heart the first chest dropped is renamed, so the null checks after the hammer
		// chest see only that chest's drops.
		foreach (string drop in new[] { "key(Clone)", "heart(Clone)" })
			if (GameObject.Find(drop) != null) GameObject.Find(drop).name = "counted";

		hammer.SendMessage("callEvent");
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("coin(Clone)"));
		Assert.Null(GameObject.Find("key(Clone)"));
		Assert.Null(GameObject.Find("heart(Clone)"));
		Assert.True(hammer.transform.Find("HammerOffer").gameObject.activeSelf);
		hammer.SendMessage("callEvent");
		Assert.Equal("HammerIcon", GameObject.Find("weaponIcon").GetComponent<Image>().sprite.name);
		Host.Run(0.1f);
		Assert.Equal("40", GameObject.Find("xpQuantity").GetComponent<Text>().text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Tutorial_trap_hurts_once_and_hearts_never_drop_below_one()
	{
		StartTutorial();
		Host.Run(1);
		GameObject player = GameObject.Find("Player");
		for (int i = 0; i < 2; i++)
		{
			// The trap cell is stepped on twice, leaving it in between, yet it costs one heart
			// only: 3 down to 2.
			player.transform.position = new Vector3(4, 0, 2);
			Host.Run(0.6f);
			player.transform.position = Vector3.zero;
			Host.Run(0.1f);
		}
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
		// Three hits would take 2 hearts down to -1, but the count stops at 1 and no death event
		// is sent.
		for (int i = 0; i < 3; i++)
		{
			player.SendMessage("gotHit");
			Host.Run(0.6f);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("currentHealth"));
		Assert.Equal("fullHeart", GameObject.Find("heart0").GetComponent<Image>().sprite.name);
		Assert.Equal("emptyHeart", GameObject.Find("heart1").GetComponent<Image>().sprite.name);
		Host.Run(1.5f);
		Assert.DoesNotContain("event:dieLevel", GameServices.sent);
		Assert.Empty(Host.Errors);
	}
}
