// The "menu" scene: menuManager and what it finds by field or name.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static void Menu()
	{
		// The menu scene starts with the same Leaderboard() call that the options scene makes.
		Leaderboard();
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 1, -10));
		cam.Add<Camera>();

		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		// Fader here uses its defaults, unlike the Canvas built for a level, which passes a name
		// and a flag and then sets opaque black.
		Image fader = Fader(canvas);
		// The button text is created with the English "PLAY" and starts disabled. localizeText
		// lists only the five other languages and sets allCaps.
		Text ready = Text("readyButton", canvas, "PLAY");
		ready.enabled = false;
		ready.gameObject.Add<localizeText>(l =>
		{
			l.allCaps = true;
			l.languageText = new[]
			{
				new localizedText { language = "Chinese", text = "开始" }, new localizedText { language = "French", text = "Jouer" },
				new localizedText { language = "German", text = "Spielen" }, new localizedText { language = "Spanish", text = "Jugar" },
				new localizedText { language = "Italian", text = "Gioca" },
			};
		});
		// The title, drawn in each language's own lettering; English keeps the default.
		Image title = Image("title", canvas);
		title.sprite = Sprite("title");
		title.gameObject.Add<localizeSprite>(l => l.languageSprite = new[]
		{
			new localizedSprite { language = "Chinese", sprite = Sprite("titleChinese") }, new localizedSprite { language = "French", sprite = Sprite("titleFrench") },
			new localizedSprite { language = "German", sprite = Sprite("titleGerman") }, new localizedSprite { language = "Spanish", sprite = Sprite("titleSpanish") },
			new localizedSprite { language = "Italian", sprite = Sprite("titleItalian") },
		});
		GameObject play = UI("playButton", canvas);
		// Only playButton starts active. continueButton, newRunButton and depthObj are created
		// inactive and are handed to menuManager below.
		GameObject cont = UI("continueButton", canvas).Inactive();
		GameObject newRun = UI("newRunButton", canvas).Inactive();
		GameObject depth = UI("depthObj", canvas).Inactive();
		Text depthText = Text("depthText", depth);
		depth.Add<depthManager>(d => d.depthText = depthText);
		// The three bottom icons share y -400 and sit 600 apart: shop at x -600, crescent at 0,
		// options at 600.
		GameObject shopButton = UI("shopButton", canvas, new Vector3(-600, -400, 0));
		GameObject crescent = UI("crescentIcon", canvas, new Vector3(0, -400, 0));
		GameObject options = UI("optionsIcon", canvas, new Vector3(600, -400, 0));
		UI("gameServicesButton", canvas).Add<gameServicesButton>();

		// The intro: pop-ups, a shaken camera and a character that walks in.
		GameObject intro = Obj("intro");
		GameObject popups = Obj("dialogue", intro);
		GameObject bubble = Obj("speechBubble", popups);
		// dialogue gets a single speech bubble, a 0.5 delay and deactivateOnStart.
		popups.Add<dialogue>(d => { d.objs = new[] { bubble }; d.delay = 0.5f; d.deactivateOnStart = true; });
		GameObject shake = Obj("introShake", intro);
		shake.Add<introShake>(s => s.delay = 1);
		Obj("introCamera", shake, new Vector3(0, 1, -5)).Add<cameraManager>();
		// The character starts at x -4, matching startPos. It walks to the origin, so it covers 4
		// units along x, with totalTime 2 and speed 0.5, and it turns to 90 degrees around y.
		GameObject hero = Obj("character", intro, new Vector3(-4, 0, 0));
		hero.Add<Animator>();
		hero.Add<characterAnimator>(c =>
		{
			c.startPos = new Vector3(-4, 0, 0); c.endPos = new Vector3(0, 0, 0);
			c.endRot = new Vector3(0, 90, 0); c.animationBool = "walk"; c.totalTime = 2; c.speed = 0.5f;
		});

		// shopIcon is a world object at x -3, separate from the shopButton UI element; menuManager
		// receives both.
		GameObject shopIcon = Obj("shopIcon", null, new Vector3(-3, 0, 0));
		GameObject manager = Obj("menuManager");
		manager.Sound();
		manager.Add<soundEffects>();
		manager.Add<menuManager>(m =>
		{
			// GetComponent finds the CanvasScaler and Camera because both were added earlier in
			// this method. It would return null if those Add calls came after this initializer.
			m.readyButton = ready; m.canvas = canvas.GetComponent<CanvasScaler>(); m.fader = fader; m.cam = cam.GetComponent<Camera>();
			m.intro = intro; m.shopIcon = shopIcon; m.shopButton = (RectTransform)shopButton.transform;
			m.crescentIcon = (RectTransform)crescent.transform; m.optionsIcon = (RectTransform)options.transform;
			m.newRunButton = newRun; m.continueButton = cont; m.playButton = play; m.depthObj = depth;
			m.buttonSound = Clip("button");
		});

		// The Apple TV selector removes itself on this build.
		UI("TVOSMenu", canvas).Add<TVOSMenu>(t =>
		{
			// The three selection images are created under the canvas, not under the TVOSMenu
			// object.
			t.shopSelection = Image("shopSelection", canvas); t.playSelection = Image("playSelection", canvas);
			t.optionsSelection = Image("optionsSelection", canvas); t.menuManager = manager; t.beepSound = Clip("beep");
		});

		// The sleeping cat with its daily gift.
		GameObject cat = Obj("cat", null, new Vector3(3, 0, 0));
		// The cat sits at x 3, across from the shop icon at x -3, with its z particle one unit
		// above it.
		GameObject z = Obj("zParticle", cat, new Vector3(0, 1, 0));
		cat.Sound();
		cat.Add<catManager>(c =>
		{
			// zParticle receives a ParticleSystemRenderer added to the child here. Coin() builds a
			// new coin prefab for the cat.
			c.cat = cat.transform; c.zParticle = z.Add<ParticleSystemRenderer>(); c.dollarSign = Texture("dollarSign");
			c.zSign = Texture("zSign"); c.coin = Coin(); c.coinSound = Clip("coin"); c.dontTouch = Clip("dontTouch");
		});
	}
}
