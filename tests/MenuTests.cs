using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class MenuTests
{
	[Fact]
	public void J1_boot_caps_the_frame_rate_loads_the_menu_and_starts_its_song()
	{
		Scenes.StartApp();
		Host.Frame();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("menu", Host.Scene);
		AudioSource music = GameObject.Find("musicManager").GetComponent<AudioSource>();
		Assert.Equal("menuSong", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(1, music.volume);
		Assert.NotNull(GameObject.Find("menuManager"));
		Assert.Empty(Host.Errors);
	}
}
