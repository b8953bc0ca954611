// The game's scenes, built in code as the scene files would hold them (no scene files exist).
// Each scene's objects are named and laid out as the game's scripts look them up.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>Registers every scene with the host.</summary>
	public static void RegisterAll()
	{
		Host.Register("boot", Boot);
		Host.Register("menu", Menu);
		Host.Register("game", Game);
		Host.Register("shop", Shop);
		Host.Register("experience", Experience);
		Host.Register("options", Options);
		Host.Register("tutorial", Tutorial);
		Host.Register("boss", Boss);
	}

	/// <summary>A fresh start of the app: empty save, the boot scene loaded.</summary>
	public static void StartApp()
	{
		Host.Reset();
		RegisterAll();
		Host.Load("boot");
	}

	/// <summary>The first scene: loaderManager and the objects kept across loads.</summary>
	public static void Boot()
	{
		Obj("loaderManager").Add<loaderManager>();
		GameObject music = Obj("musicManager");
		music.Sound();
		music.Add<musicManager>(m =>
		{
			m.menuSong = Clip("menuSong", 60);
			m.bossSong = Clip("bossSong", 60);
			m.shopSong = Clip("shopSong", 60);
			m.gameSongs = new[] { Clip("gameSong1", 120), Clip("gameSong2", 90), Clip("gameSong3", 100) };
		});
		Obj("seedManager").Add<seedManager>();
		Obj("settingsManager").Add<settingsManager>();
		Quests(Obj("questManager"));
	}

	/// <summary>The kept questManager: a rescue quest and a hunt whose target the maze spawns.</summary>
	static void Quests(GameObject go)
	{
		go.Sound();
		go.Add<questManager>(q =>
		{
			q.startSound = Clip("questStart"); q.completedSound = Clip("questDone");
			q.quests = new[]
			{
				new quest { id = "rescue", description = "Free 2 prisoners", quantity = 2, requiredTaskId = "soldier" },
				new quest { id = "hunt", description = "Slay the thief", quantity = 1, specialSpawn = true, requiredTaskId = "thief" },
			};
		});
	}

	/// <summary>The object named AndroidLeaderboard that each scene holds: the game-services stand-in.</summary>
	static void Leaderboard() { Obj("AndroidLeaderboard").Add<GameServices>(); }

	/// <summary>A full-screen black Image with faderManager.</summary>
	static Image Fader(GameObject canvas, string name = "fader", bool autoFadeIn = true)
	{
		Image img = Image(name, canvas);
		img.color = new Color(0, 0, 0, autoFadeIn ? 1 : 0);
		img.gameObject.Add<faderManager>(f => f.autoFadeIn = autoFadeIn);
		return img;
	}
}
