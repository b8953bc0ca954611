using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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

	// ---- J2 main menu ----

	/// <summary>The app started and the menu ready for input (menuManager waits a second).</summary>
	static GameObject Menu()
	{
		Scenes.StartApp();
		Host.Run(1.5f);
		return GameObject.Find("menuManager");
	}

	static Text Banner() { return GameObject.Find("levelUI").GetComponent<Text>(); }

	[Fact]
	public void J2_first_launch_plays_the_intro_then_the_skip_leads_to_the_tutorial()
	{
		GameObject menu = Menu();
		Random.seed = 1;
		Transform intro = GameObject.Find("intro").transform;
		GameObject bubble = intro.Find("dialogue/speechBubble").gameObject;
		Transform cam = intro.Find("introShake/introCamera");
		Transform hero = intro.Find("character");
		menu.SendMessage("playButtonPressed");
		Assert.Equal(1, PlayerPrefs.GetInt("firstTimePlaying"));
		Host.Run(0.6f);
		Assert.True(bubble.activeInHierarchy);
		Assert.True(hero.position.x > -4);
		Host.Run(0.5f);
		Assert.NotEqual(new Vector3(0, 1, -5), cam.localPosition);
		Host.Run(1.2f);
		Assert.False(intro.Find("dialogue").gameObject.activeSelf);
		Assert.Equal("finished", hero.GetComponent<characterAnimator>().inUse);
		Assert.True(hero.position.x > -1);
		Assert.Equal(new Vector3(0, 1, -5), cam.localPosition);

		menu.SendMessage("doSkip");
		Assert.True(Host.RunUntil(() => Host.Scene == "tutorial", 2));
		Assert.Equal(1, PlayerPrefs.GetInt("firstTimePlaying"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>A saved run: level 3 with a seed, keys, a bow in hand and a dagger in the first slot.</summary>
	static void SavedRun()
	{
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		PlayerPrefs.SetInt("currentLevel", 3);
		PlayerPrefs.SetInt("lastSeed", 12345);
		PlayerPrefs.SetInt("keys", 2);
		PlayerPrefs.SetInt("arrowQuantity", 4);
		PlayerPrefs.SetString("slot1Id", "Dagger");
		PlayerPrefs.SetInt("slot1Quantity", 1);
	}

	static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void J2_continue_keeps_the_saved_run_and_a_new_run_clears_it()
	{
		GameObject menu = Menu();
		SavedRun();
		menu.SendMessage("playButtonPressed");
		Assert.True(GameObject.Find("continueButton") && GameObject.Find("newRunButton"));
		Assert.Null(GameObject.Find("playButton"));
		menu.SendMessage("loadGameSelected");
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 5));
		Host.Run(0.5f);
		Assert.Equal("关卡3 - ", Banner().text.Substring(0, 6));
		Assert.Equal(3, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(12345, PlayerPrefs.GetInt("lastSeed"));
		Assert.Equal("2", Hud("keyQuantity"));
		Assert.Equal("4", Hud("weaponQuantity"));
		Assert.Equal("Dagger", PlayerPrefs.GetString("slot1Id"));

		menu = Menu();
		SavedRun();
		menu.SendMessage("playButtonPressed");
		menu.SendMessage("newGameSelected");
		Assert.Equal(0, PlayerPrefs.GetInt("keys"));
		Assert.Equal("", PlayerPrefs.GetString("slot1Id"));
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 5));
		Host.Run(0.5f);
		Assert.Equal("关卡1 - ", Banner().text.Substring(0, 6));
		Assert.Equal("0", Hud("keyQuantity"));
		Assert.Equal(0, PlayerPrefs.GetInt("bowQuantity"));
		Assert.NotEqual(12345, PlayerPrefs.GetInt("lastSeed"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J2_with_a_depth_saved_the_depth_choice_shows_it_and_starts_there()
	{
		GameObject menu = Menu();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		PlayerPrefs.SetInt("depth", 5);
		menu.SendMessage("playButtonPressed");
		Host.Frame();
		Assert.Equal("关5", Hud("depthText"));
		Assert.Null(GameObject.Find("continueButton"));
		menu.SendMessage("setDepth", 1);
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 5));
		Host.Run(0.5f);
		Assert.Equal("关卡5 - ", Banner().text.Substring(0, 6));
		Assert.Equal(5, PlayerPrefs.GetInt("currentLevel"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J2_shop_options_and_the_more_games_link_leave_the_menu()
	{
		GameObject menu = Menu();
		menu.SendMessage("loadLorriTecGames");
		Assert.Equal("http://www.moregames.example/", Host.OpenedURLs.Single());
		menu.SendMessage("loadShop");
		Host.Run(0.5f);
		Assert.True(GameObject.Find("fader").GetComponent<Image>().color.a > 0.4f);
		Assert.True(Host.RunUntil(() => Host.Scene == "shop", 1));
		Assert.Equal("menu", PlayerPrefs.GetString("shopLoadScene"));

		menu = Menu();
		menu.SendMessage("loadOptions");
		Assert.True(Host.RunUntil(() => Host.Scene == "options", 1.5f));
		Assert.NotNull(GameObject.Find("optionsManager"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J2_escape_closes_a_sub_menu_and_quits_from_the_main_menu()
	{
		GameObject menu = Menu();
		SavedRun();
		menu.SendMessage("playButtonPressed");
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Null(GameObject.Find("continueButton"));
		Assert.NotNull(GameObject.Find("playButton"));
		Assert.False(Host.QuitCalled);
		Host.Run(0.1f);
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.QuitCalled);
		Assert.Empty(Host.Errors);
	}

	// ---- J4 music ----

	[Fact]
	public void J4_the_menu_song_fades_and_the_first_tap_in_a_level_starts_a_game_song()
	{
		GameObject menu = Menu();
		AudioSource music = GameObject.Find("musicManager").GetComponent<AudioSource>();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		menu.SendMessage("playButtonPressed");
		Host.Run(2.8f);
		Assert.True(music.volume < 1);
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 3));
		Assert.False(music.isPlaying);
		Assert.Equal(1, music.volume);
		Host.Run(2);
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
		Host.Run(0.1f);
		Assert.True(music.isPlaying);
		Assert.False(music.loop);
		Assert.StartsWith("gameSong", music.played.Last(c => c != null).name);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J4_game_songs_shuffle_without_repeats_and_the_experience_scene_stops_them()
	{
		Menu();
		GameObject manager = GameObject.Find("musicManager");
		AudioSource music = manager.GetComponent<AudioSource>();
		Random.seed = 7;
		for (int i = 0; i < 20; i++) manager.SendMessage("startNewGameSong");
		string[] songs = music.played.Where(c => c != null && c.name.StartsWith("gameSong")).Select(c => c.name).ToArray();
		Assert.Equal(20, songs.Length);
		for (int i = 1; i < songs.Length; i++) Assert.NotEqual(songs[i - 1], songs[i]);

		// The next song starts 3 seconds after the last one's length (the longest is 120 s).
		int played = music.played.Count;
		Host.Run(124, 0.5f);
		Assert.True(music.played.Count > played);

		// A song that ends while the results screen shows is not followed by another.
		manager.SendMessage("startNewGameSong");
		Host.Run(music.played.Last(c => c != null).length + 2, 0.5f);
		Host.Load("experience");
		Assert.False(music.isPlaying);
		played = music.played.Count;
		Host.Run(2, 0.5f);
		Assert.Equal("experience", Host.Scene);
		Assert.Equal(played, music.played.Count);
		Assert.Empty(Host.Errors);
	}

	// ---- J5 localisation ----

	static readonly SystemLanguage[] Languages = { SystemLanguage.Chinese, SystemLanguage.English, SystemLanguage.French, SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Spanish };

	[Fact]
	public void J5_menu_and_options_texts_sprites_and_credits_follow_the_system_language()
	{
		string[] ready = { "开始", "PLAY", "JOUER", "SPIELEN", "GIOCA", "JUGAR" };
		string[] music = { "音乐", "MUSIC", "MUSIQUE", "MUSIK", "MUSICA", "MÚSICA" };
		string[] credits = { "Design", "Design", "翻译", "Künstler", "翻译", "Artistas" };
		for (int i = 0; i < Languages.Length; i++)
		{
			Scenes.StartApp();
			Application.systemLanguage = Languages[i];
			Host.Frame();
			Host.Frame();
			Assert.Equal(ready[i], GameObject.Find("readyButton").GetComponent<Text>().text);
			Sprite title = GameObject.Find("title").GetComponent<Image>().sprite;
			Assert.Equal(Languages[i] == SystemLanguage.English ? "title" : "title" + Languages[i], title.name);

			Host.Load("options");
			Host.Frame();
			Assert.Equal(music[i], GameObject.Find("musicButton").GetComponent<Text>().text);
			Assert.Contains(credits[i], GameObject.Find("credits").GetComponent<Text>().text);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J5_the_level_banner_of_every_biome_and_the_hammer_label_show_in_every_language()
	{
		string[] hammer = { "锤子时间", "锤子时间", "TEMPS DE MARTEAU", "HAMMERZEIT", "TEMPO DI MARTELLO", "HORA DEL MARTILLO" };
		// The banner's biome name per biome (mazeManager's order) for Chinese/English, French,
		// German, Spanish and Italian.
		string[][] names =
		{
			new[] { "地牢", "Donjon", "Kerker", "Mazmorra", "Segrete" },
			new[] { "地窖", "洞", "Keller", "Bodega", "Cantina" },
			new[] { "迷宫", "Labyrinthe", "Labyrinth", "Laberinto", "Labirinto" },
			new[] { "寺庙", "寺庙", "寺庙", "Templo", "Tempio" },
			new[] { "墓穴", "墓穴", "Katakomben", "Catacumbas", "墓穴" },
			new[] { "洞", "La Grotte", "Höhlen", "Cuevas", "Grotte" },
			new[] { "废墟", "Ruines", "Ruinen", "Restos", "Rovine" },
			new[] { "冻原", "Toundra", "Tundra", "Tundra", "Tundra" },
			new[] { "Corridor Z", "Corridor", "Korridor", "Pasillo", "Corridoio" },
		};
		Scenes.StartApp();
		Host.Frame();
		Host.Load("game");
		Host.Run(0.5f);
		GameObject maze = GameObject.Find("mazeManager");
		Text banner = Banner();
		var biomeType = typeof(mazeManager).GetField("biomeType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		uiManager ui = GameObject.Find("uiManager").GetComponent<uiManager>();
		for (int i = 0; i < Languages.Length; i++)
		{
			SystemLanguage language = Languages[i];
			Application.systemLanguage = language;
			ui.updateWeapon(2, 0);
			Assert.Equal(hammer[i], GameObject.Find("weaponQuantity").GetComponent<Text>().text);
			int column = language == SystemLanguage.French ? 1 : language == SystemLanguage.German ? 2 : language == SystemLanguage.Spanish ? 3 : language == SystemLanguage.Italian ? 4 : 0;
			string prefix = language == SystemLanguage.German ? "Level " : language == SystemLanguage.Spanish ? "Nivel " : "关卡";
			for (int b = 0; b < names.Length; b++)
			{
				biomeType.SetValue(maze.GetComponent<mazeManager>(), b);
				PlayerPrefs.SetInt("currentLevel", 6);
				maze.SendMessage("showLevel");
				Assert.Equal(prefix + "7 - " + names[b][column], banner.text);
				Assert.Equal(banner.text, PlayerPrefs.GetString("lastLevelName"));
				Assert.Equal(7, PlayerPrefs.GetInt("currentLevel"));
			}
		}
		Assert.Empty(Host.Errors);
	}
}
