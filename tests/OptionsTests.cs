/*
 * Tests of the options scene, reached through the menu, and of how its switches carry into later
 * scenes. Each switch is toggled by sending its handler and then checked through PlayerPrefs and
 * the components the next scene enables. A 1 in musicOption means music off: toggling it once
 * gives the music manager volume 0, and toggling it twice returns volume 1.
 */
using UnityEngine;
using UnityHost;
using Xunit;

public class OptionsTests
{
	/// <summary>The options scene, reached through the menu's Options button.</summary>
	static GameObject Options()
	{
		Scenes.StartApp();
		Host.Run(1.5f);
		GameObject.Find("menuManager").SendMessage("loadOptions");
		Assert.True(Host.RunUntil(() => Host.Scene == "options", 1.5f));
		Host.Frame();
		return GameObject.Find("optionsManager");
	}

	[Fact]
	public void J3_options_switch_off_music_and_sounds_and_switch_on_the_dpad_for_the_next_level()
	{
		GameObject options = Options();
		options.SendMessage("toggleMusic");
		options.SendMessage("toggleSounds");
		// Turning on the dpad swaps the player's controls in the next level: playerControls is
		// absent and dpadControls is enabled.
		options.SendMessage("toggleDpad");
		options.SendMessage("backToMenu");
		Host.Frame();
		Assert.Equal("menu", Host.Scene);
		AudioSource music = GameObject.Find("musicManager").GetComponent<AudioSource>();
		Assert.Equal(0, music.volume);
		Host.Run(1.5f);
		// With sounds off, the AudioSources of both the menuManager and the player are disabled,
		// and music stays at volume 0 across the scene change.
		Assert.False(GameObject.Find("menuManager").GetComponent<AudioSource>().enabled);

		PlayerPrefs.SetInt("firstTimePlaying", 1);
		GameObject.Find("menuManager").SendMessage("playButtonPressed");
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 5));
		Host.Run(0.5f);
		GameObject player = GameObject.Find("Player");
		Assert.Null(player.GetComponent<playerControls>());
		Assert.True(player.GetComponent<dpadControls>().enabled);
		Assert.NotNull(GameObject.Find("dpad"));
		Assert.False(player.GetComponent<AudioSource>().enabled);
		Assert.Equal(0, music.volume);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J3_tvos_rows_1_to_4_switch_the_options_in_order_and_row_6_goes_back()
	{
		GameObject options = Options();
		string[] keys = { "musicOption", "soundsOption", "dpadOption", "headbobOption" };
		for (int row = 1; row <= 4; row++)
		{
			// Row r toggles option r - 1, so after row r exactly the first r options read 1.
			options.SendMessage("tvosSelect", row);
			for (int k = 0; k < 4; k++) Assert.Equal(k < row ? 1 : 0, PlayerPrefs.GetInt(keys[k]));
		}
		// A second pass over rows 1 to 4 turns all four back off. Row 5 changes none of the four
		// keys and does not leave the scene.
		for (int row = 1; row <= 5; row++) options.SendMessage("tvosSelect", row);
		foreach (string key in keys) Assert.Equal(0, PlayerPrefs.GetInt(key));
		Host.Frame();
		Assert.Equal("options", Host.Scene);
		options.SendMessage("tvosSelect", 6);
		Host.Frame();
		Assert.Equal("menu", Host.Scene);
		Assert.Equal(1, GameObject.Find("musicManager").GetComponent<AudioSource>().volume);
		Assert.Empty(Host.Errors);
	}
}
