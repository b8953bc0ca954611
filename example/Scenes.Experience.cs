// The "experience" scene: the results screen after a level or a death. experienceManager with its
// fader, texts, XP bar, the level-up chest, the character shown on a game over and the score panel
// with its share, rate and cancel buttons (buttons are wired by the scene to the manager's methods).
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static void Experience()
	{
		Leaderboard();
		Obj("Main Camera", null, new Vector3(0, 1, -10)).Add<Camera>();
		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		Image fader = Fader(canvas, "fader", false);
		fader.color = new Color(0, 0, 0, 1);
		GameObject manager = UI("experienceManager", canvas);

		GameObject bar = UI("gradientBar", canvas, new Vector3(-291, 0, 0));
		Image barImage = bar.Add<Image>();
		string[] rows = { "crystalXp", "rescueXp", "enemyXp", "timeXp", "questXp" };
		textClass[] xpText = new textClass[rows.Length];
		for (int i = 0; i < rows.Length; i++)
		{
			Text t = Text(rows[i], canvas);
			t.enabled = false;
			xpText[i] = new textClass { name = rows[i], text = t, rect = (RectTransform)t.transform };
		}
		Text Hidden(string name) { Text t = Text(name, canvas); t.enabled = false; return t; }
		Text leveledUp = Hidden("leveledUp"), xpTotal = Hidden("xpTotal"), gameOverText = Hidden("gameOverText");

		GameObject chest = UI("levelUpChest", canvas).Inactive();
		chest.Add<Image>();
		chest.Add<experienceChest>(c => c.manager = manager);
		GameObject hero = Obj("gameOverCharacter", null, new Vector3(0, 0, -5)).Inactive();
		hero.Add<Animator>();

		GameObject post = UI("postPanel", canvas).Inactive();
		Text scoreText = Text("scoreText", post);
		GameObject twitter = UI("twitterButton", post), facebook = UI("facebookButton", post);
		UI("rateButton", post);
		UI("cancelButton", post);
		GameObject sharing = Obj("androidPost");
		sharing.Add<Sharing>();

		manager.Sound().clip = Clip("tally", 1);
		manager.Add<experienceManager>(m =>
		{
			m.gradientBar = (RectTransform)bar.transform; m.gradientImage = barImage;
			m.currentLevel = Text("currentLevel", canvas); m.targetLevel = Text("targetLevel", canvas);
			m.colors = new[] { Color.white, new Color(0, 1, 1), Color.green, Color.red, Color.yellow, new Color(1, 0, 1) };
			m.xpText = xpText; m.leveledUp = leveledUp; m.levelComplete = Text("levelComplete", canvas);
			m.fader = fader.gameObject; m.levelUpSound = Clip("levelUp"); m.chest = chest.GetComponent<experienceChest>();
			m.xpTotal = xpTotal; m.gameOverText = gameOverText; m.scoreText = scoreText; m.sirHammerBomb = hero;
			m.post = post; m.activeTwitter = new[] { twitter }; m.activeFacebook = new[] { facebook };
			m.androidPost = sharing;
		});
	}
}
