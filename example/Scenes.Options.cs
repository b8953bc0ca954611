// The "options" scene: optionsManager with a label per option, the credits, the back button and the
// Apple TV row selector that hands its row to optionsManager.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static void Options()
	{
		Leaderboard();
		Obj("Main Camera", null, new Vector3(0, 1, -10)).Add<Camera>();
		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		Fader(canvas);

		// The four options in optionsManager's (and TVOSOptions' row) order, each label localized.
		string[] options = { "music", "sounds", "dpad", "headbob" };
		Text[] labels = new Text[options.Length];
		string[][] names =
		{
			new[] { "MUSIC", "音乐", "MUSIQUE", "MUSIK", "MÚSICA", "MUSICA" },
			new[] { "SOUNDS", "音效", "SONS", "TÖNE", "SONIDOS", "SUONI" },
			new[] { "D-PAD", "方向键", "CROIX", "STEUERKREUZ", "CRUCETA", "CROCE" },
			new[] { "HEAD BOB", "镜头晃动", "BALANCEMENT", "KOPFWIPPEN", "BALANCEO", "OSCILLAZIONE" },
		};
		for (int i = 0; i < options.Length; i++)
		{
			string[] n = names[i];
			labels[i] = Text(options[i] + "Button", canvas, n[0]);
			labels[i].gameObject.Add<localizeText>(l => l.languageText = new[]
			{
				new localizedText { language = "Chinese", text = n[1] }, new localizedText { language = "French", text = n[2] },
				new localizedText { language = "German", text = n[3] }, new localizedText { language = "Spanish", text = n[4] },
				new localizedText { language = "Italian", text = n[5] },
			});
		}
		Text("credits", canvas, "- Game Design -\nThe team\n\n- Music -\nThe composer").gameObject.Add<localizeCredits>();
		Image back = Image("backButton", canvas);

		GameObject manager = Obj("optionsManager");
		manager.Add<optionsManager>();

		// The Apple TV selector removes itself on this build.
		GameObject tvos = UI("TVOSOptions", canvas);
		tvos.Sound();
		tvos.Add<soundEffects>();
		tvos.Add<TVOSOptions>(t => { t.textUI = labels; t.backButton = back; t.optionsManager = manager; t.beepSound = Clip("beep"); });
	}
}
