using UnityEngine;
using UnityHost;
using Xunit;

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
		// Level 2 from a saved seed whose maze places the survival pipe (the seeds after it are
		// tried should the scene change), with 60 coins to pay for the room.
		GameObject pipe = null;
		for (int seed = 5; pipe == null; seed++)
		{
			Assert.True(seed < 105);
			Scenes.StartApp();
			PlayerPrefs.SetInt("dpadOption", 1);
			PlayerPrefs.SetInt("coins", 60);
			LevelTests.Play(1, seed);
			pipe = GameObject.Find("survivalPortal(Clone)");
		}
		LevelTests.Tap();
		GameObject player = LevelTests.Player;

		// A tap on the pipe opens the banner, which holds the player while it is open (fault 4).
		Vector2 entry = new Vector2(pipe.transform.position.x, pipe.transform.position.z);
		pipe.SendMessage("callEvent");
		Hold("up", 0.5f);
		Assert.Equal(Vector3.zero, player.transform.position);

		// Paying takes the player to the survival room, and its exit pipe brings it back to the
		// entry pipe, facing on and able to turn (fault 1: the inactive toad room was told).
		GameObject.Find("Canvas/survivalBanner").SendMessage("accepted");
		Host.Run(2.5f);
		Assert.Equal(-200, player.transform.position.x);
		GameObject.Find("survivalRoom/exitPipe").SendMessage("callEvent");
		Host.Run(2.5f);
		Assert.Equal(entry, new Vector2(player.transform.position.x, player.transform.position.z));
		Assert.Equal(0, Yaw(player));
		Hold("right", 0.05f);
		Assert.Equal(90, Yaw(player));

		// Three coins picked up, then three hits: the death saves the HUD's coins and XP (fault
		// 2), and giving up keeps that score for the results (fault 3).
		for (int i = 0; i < 3; i++) GameObject.Find("uiManager").SendMessage("addItem", "coin");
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
