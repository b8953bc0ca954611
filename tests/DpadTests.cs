using UnityEngine;
using UnityHost;
using Xunit;
using static Kit;

public class DpadTests
{
	/// <summary>A level with the d-pad chosen in the options, started by the first tap.</summary>
	static GameObject PlayWithDpad()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("dpadOption", 1);
		LevelTests.Play(0, 1000);
		LevelTests.Tap();
		return LevelTests.Player;
	}

	/// <summary>A finger on a d-pad button for a while (its pointer enter and exit).</summary>
	static void Hold(string button, float seconds)
	{
		GameObject.Find(button + "Button").SendMessage("Enter");
		Host.Run(seconds);
		GameObject.Find(button + "Button").SendMessage("Exit");
		Host.Run(0.5f);
	}

	static float Yaw(GameObject player) { return Mathf.Round(player.transform.eulerAngles.y) % 360; }

	[Fact]
	public void J9_the_dpad_steps_turns_and_turns_round_and_the_screen_zones_jump_and_tap()
	{
		GameObject player = PlayWithDpad();
		Assert.Null(player.GetComponent<playerControls>());
		Assert.True(player.GetComponent<dpadControls>().enabled);
		Assert.NotNull(GameObject.Find("dpad"));
		player.GetComponent<weaponsManager>().updateWeaponChoice(0, 3);

		// The player stands until forward is held: a short press is one step, a long one walks
		// to the centre of the last cell before the wall.
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, player.transform.position);
		Hold("up", 0.1f);
		Assert.Equal(1, player.transform.position.z);
		int top = LevelTests.TopOfStartColumn();
		Hold("up", top * 0.5f + 0.5f);
		Assert.Equal(new Vector2(0, top * 2), new Vector2(player.transform.position.x, player.transform.position.z));

		Hold("right", 0.05f);
		Assert.Equal(90, Yaw(player));
		Hold("left", 0.05f);
		Assert.Equal(0, Yaw(player));
		GameObject.Find("downButton").SendMessage("pressedDown");
		Host.Run(0.5f);
		Assert.Equal(180, Yaw(player));

		// A touch on the right of the screen jumps; a short one on the left taps ahead, where
		// nothing stands within reach, so the dagger swings.
		Host.Touch(TouchPhase.Began, new Vector2(1700, 600));
		Assert.True(LevelTests.Highest(0.6f) > 0.45f);
		Host.Touch(TouchPhase.Began, new Vector2(400, 600));
		Host.Frame();
		Host.Touch(TouchPhase.Ended, new Vector2(400, 600));
		Host.Frame();
		Assert.Contains(LevelTests.Played(player), c => c.name == "DaggerSound");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Dpad_player_comes_back_from_the_survival_room_and_keeps_coins_and_score_when_it_dies()
	{
		GameObject player = PlayWithDpad();

		// The survival panel holds the player while it is open (fault 4).
		Host.Build(() =>
		{
			Obj("toadRoom").SetActive(false);
			Obj("survivalRoom");
			GameObject banner = UI("survivalBanner", GameObject.Find("Canvas"));
			banner.Sound();
			banner.Add<survivalBanner>(b => b.title = Text("title", banner));
		});
		Host.Frame();
		GameObject.Find("survivalBanner").SendMessage("openPanel");
		Hold("up", 0.5f);
		Assert.Equal(Vector3.zero, player.transform.position);
		GameObject.Find("survivalBanner").SendMessage("rejected");

		// To the survival room and back, as its pipes send the player; then it walks again
		// (fault 1: the toad room, inactive, was told).
		player.SendMessage("moveToPosition", new Vector3(-200, 0, 4));
		Host.Run(2.5f);
		Assert.Equal(-200, player.transform.position.x);
		player.SendMessage("moveToPosition", new Vector3(0, 0, 4));
		Host.Run(2.5f);
		Hold("up", 0.1f);
		Assert.Equal(1, player.transform.position.z);

		// Three hits with coins on the HUD: the death saves them (fault 2), and giving up
		// keeps the score for the results (fault 3).
		GameObject ui = GameObject.Find("uiManager");
		for (int i = 0; i < 3; i++) ui.SendMessage("addItem", "coin");
		for (int i = 0; i < 3; i++)
		{
			Host.Run(0.6f);
			player.SendMessage("trapHit");
		}
		Host.Run(1.5f);
		Assert.Equal(LevelTests.Shown("coinQuantity"), PlayerPrefs.GetInt("coins").ToString());
		GameObject.Find("reviveManager").SendMessage("cancelRevive");
		Host.Run(0.5f);
		Assert.Equal(LevelTests.Shown("xpQuantity"), PlayerPrefs.GetInt("experience").ToString());
		Assert.Empty(Host.Errors);
	}
}
