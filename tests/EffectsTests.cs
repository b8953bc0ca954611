/*
 * Each test here starts the app in the menu or the tutorial, builds its own objects inside
 * Host.Build with the Kit helpers, advances simulated time with Host.Run or Host.Frame, and then
 * asserts on the colours, positions, sprites, sounds and scene that result. The times passed to
 * Host.Run are chosen to fall on either side of the point where an effect should have changed, so
 * shortening or lengthening a run can flip an assertion. Each test ends by requiring Host.Errors
 * to be empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;
using static Kit;

public class EffectsTests
{
	/// <summary>
	/// Reads the alpha of the Image on the named object: 0 means fully clear, and values near 1
	/// mean nearly opaque.
	/// </summary>
	static float Alpha(string name) { return GameObject.Find(name).GetComponent<Image>().color.a; }

	/// <summary>A fresh app standing in the menu, where a test builds its own objects.</summary>
	static void InMenu()
	{
		// One frame after start lets the menu scene run its start-up before a test adds objects,
		// and the assert confirms that the load landed in the menu.
		Scenes.StartApp();
		Host.Frame();
		Assert.Equal("menu", Host.Scene);
	}

	[Fact]
	public void J31_TVOS_helpers_remove_themselves_at_start_and_the_data_components_keep_their_values()
	{
		InMenu();
		// A second frame gives the menu's TVOS selector time to make its single pass, so it can no
		// longer be found by name.
		Host.Frame();
		// The menu's selector made its one pass (play highlighted) and went.
		Assert.Null(GameObject.Find("TVOSMenu"));
		Assert.True(GameObject.Find("playSelection").GetComponent<Image>().enabled);
		Assert.False(GameObject.Find("shopSelection").GetComponent<Image>().enabled);
		Assert.False(GameObject.Find("optionsSelection").GetComponent<Image>().enabled);

		// These are declared outside the Build lambda so that the test can inspect the built
		// objects after the helpers have run.
		Text row = null;
		Image arrow = null, selector = null;
		TVOSRevive revive = null;
		Host.Build(() =>
		{
			GameObject canvas = UI("tvCanvas");
			canvas.Sound();
			row = Text("row1", canvas);
			row.color = Color.green;
			// The row is green before the helper starts, and it is still asserted green
			// afterwards, so removing the helper must leave the text colour untouched.
			UI("TVOSOptions", canvas).Add<TVOSOptions>(t => { t.textUI = new[] { row }; t.backButton = Image("back", canvas); t.optionsManager = canvas; });
			revive = UI("TVOSRevive", canvas).Add<TVOSRevive>(t => t.reviveManager = canvas);
			arrow = Image("leftArrow", canvas);
			arrow.color = Color.green;
			selector = Image("selector", canvas);
			UI("TVOSShop", canvas).Add<TVOSShop>(t =>
			{
				t.leftArrow = arrow; t.rightArrow = Image("rightArrow", canvas); t.shopSelector = selector;
				t.selectorRect = (RectTransform)selector.transform; t.playText = Text("play", canvas);
				t.buyText = Text("buy", canvas); t.buyOutline = Image("outline", canvas); t.shopManager = canvas;
			});
			GameObject data = Obj("tvData");
			// The four data components get non-default values so that the test can confirm that
			// they and their values survive while the helpers are removed.
			data.Add<TVOSActive>(t => t.isActive = true);
			data.Add<TVOSCamera>(t => t.viewportPos = new Vector2(0.5f, 0.25f));
			data.Add<TVOSMover>(t => t.position = new Vector3(1, 2, 3));
			data.Add<TVOSUIMover>(t => t.uiScale = new Vector2(2, 2));
		});
		// The transform is captured before time runs because the helper's object can no longer be
		// found by name afterwards, yet its local x of -470 is still checked.
		Transform reviveMarker = revive.transform;
		Host.Run(0.3f);
		// An S press and a Play button press come after the helpers are gone, and the scene is
		// still asserted to be the menu at the end.
		Host.Press(KeyCode.S);
		Host.Button("Play");
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("TVOSOptions"));
		Assert.Null(GameObject.Find("TVOSRevive"));
		Assert.Null(GameObject.Find("TVOSShop"));
		Assert.Equal(-470, reviveMarker.localPosition.x);
		Assert.Equal(Color.green, row.color);
		Assert.Equal(Color.green, arrow.color);
		// Unity's overloaded equality makes a destroyed Image compare equal to null, which is why
		// == is used rather than Assert.Null.
		Assert.True(selector == null);
		GameObject kept = GameObject.Find("tvData");
		Assert.True(kept.GetComponent<TVOSActive>().isActive);
		Assert.Equal(new Vector2(0.5f, 0.25f), kept.GetComponent<TVOSCamera>().viewportPos);
		Assert.Equal(new Vector3(1, 2, 3), kept.GetComponent<TVOSMover>().position);
		// Neither scale was set in Build, so these two assertions check the components' own
		// defaults: one for TVOSMover and zero for TVOSUIMover.
		Assert.Equal(Vector3.one, kept.GetComponent<TVOSMover>().scale);
		Assert.Equal(Vector3.zero, kept.GetComponent<TVOSUIMover>().scale);
		Assert.Equal(new Vector2(2, 2), kept.GetComponent<TVOSUIMover>().uiScale);
		Assert.Equal("menu", Host.Scene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J32_faders_fade_in_and_out_flash_on_a_hit_darken_on_death_and_blink_on_a_teleport()
	{
		TutorialTests.StartTutorial();
		// The tutorial opens behind an almost opaque fader that has cleared by 1.1 s.
		Assert.True(Alpha("fader") > 0.9f);
		Host.Run(1.1f);
		Assert.Equal(0, Alpha("fader"));

		GameObject player = GameObject.Find("Player"), canvas = GameObject.Find("Canvas");
		// A hit sets the blood fader to half alpha at once, and it is clear again within 0.6 s.
		player.SendMessage("gotHit");
		Assert.Equal(0.5f, Alpha("bloodFader"));
		Host.Run(0.6f);
		Assert.Equal(0, Alpha("bloodFader"));
		// The death fade holds the blood fader at 0.5 until reverseDeathFade is sent.
		canvas.BroadcastMessage("doDeathFade");
		Host.Run(1);
		Assert.Equal(0.5f, Alpha("bloodFader"));
		canvas.BroadcastMessage("reverseDeathFade");
		Host.Run(0.6f);
		Assert.Equal(0, Alpha("bloodFader"));

		// At a frame time that sums to exactly one second the fade-out ends before the fade-in starts.
		player.SendMessage("moveToPosition", new Vector3(2, 2, 1));
		// 1/64 is exact in binary, so 64 frames add up to exactly one second; a run of 1.05 s is
		// about 67 frames, which stops just past that boundary, and the fader must still read
		// nearly opaque there.
		Host.Run(1.05f, 1 / 64f);
		Assert.True(Alpha("fader") > 0.9f);
		Host.Run(1.1f, 1 / 64f);
		Assert.Equal(0, Alpha("fader"));
		// As the level tests use it, the vector's x and y are the target x and z, and its third
		// value is a facing.
		Assert.Equal(new Vector2(2, 2), new Vector2(player.transform.position.x, player.transform.position.z));

		canvas.BroadcastMessage("endLevelFade");
		canvas.BroadcastMessage("doFadeOut");
		Host.Run(1.1f);
		// After endLevelFade and doFadeOut, both faders reach full alpha within 1.1 s while the
		// scene stays the tutorial.
		Assert.Equal(1, Alpha("exitFader"));
		Assert.Equal(1, Alpha("fader"));
		Assert.Equal("tutorial", Host.Scene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_game_level_that_never_fades_in_is_reloaded_as_a_fresh_run()
	{
		Scenes.StartApp();
		int builds = 0;
		// Replacing the game scene's builder with one that makes only a canvas means the level
		// never fades in, and the counter records each load.
		Host.Register("game", () => { builds++; Scenes.Canvas(); });
		PlayerPrefs.SetInt("lastSeed", 42);
		Host.Load("game");
		// At 2.9 s the scene has been built once, and by 3.1 s it has been built again, so the
		// reload falls between those two times.
		Host.Run(2.9f);
		Assert.Equal(1, builds);
		Host.Run(0.2f);
		Assert.Equal(2, builds);
		// The reload clears lastSeed from 42 to 0, so the second build is a fresh run rather than
		// a continuation.
		Assert.Equal(0, PlayerPrefs.GetInt("lastSeed"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Popups_show_their_amount_rise_fade_and_go()
	{
		InMenu();
		Text ui = null;
		TextMesh mesh = null;
		Host.Build(() =>
		{
			// The Player is turned to a yaw of 90 so that the world popup can be seen to take that
			// yaw.
			Obj("Player").transform.eulerAngles = new Vector3(0, 90, 0);
			ui = Text("uiPopup", UI("popupCanvas"));
			ui.gameObject.Add<uiXpPopup>();
			mesh = Obj("popup", null, new Vector3(0, 1, 0)).Add<TextMesh>();
			mesh.gameObject.Add<textPopup>();
		});
		// Each popup shows its amount with a plus sign: 25 becomes "+25".
		ui.SendMessage("getAmount", 25);
		mesh.SendMessage("getAmount", 30);
		Host.Run(0.3f);
		Assert.Equal("+25", ui.text);
		// By 0.3 s the UI popup has risen above 40 and faded below 0.6 alpha.
		Assert.True(ui.transform.localPosition.y > 40 && ui.color.a < 0.6f);
		Assert.Equal("+30", mesh.text);
		Assert.Equal(90, mesh.transform.eulerAngles.y, 2);
		Assert.True(mesh.transform.position.y > 1.15f && mesh.color.a < 0.6f);
		Host.Run(0.5f);
		// By 0.8 s both popups have destroyed themselves, so each compares equal to null.
		Assert.True(ui == null && mesh == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Bounces_and_fades_move_and_fade_what_they_hold()
	{
		InMenu();
		Image bounce = null, arrow = null;
		Text banner = null;
		RectTransform mask = null;
		GameObject mapCam = null;
		Host.Build(() =>
		{
			GameObject canvas = UI("fxCanvas");
			bounce = Image("bounce", canvas);
			bounce.gameObject.Add<uiBounce>();
			arrow = Image("arrow", canvas);
			// With endPos at a y of 100, the arrow sits between 40 and 60 at 0.5 s with an alpha
			// of about half.
			arrow.gameObject.Add<uiMoveFade>(m => m.endPos = new Vector2(0, 100));
			banner = Text("banner", canvas);
			// The banner waits 0.5 s before fading in, then fades out again later.
			banner.gameObject.Add<textFade>(f => f.delay = 0.5f);
			mapCam = Obj("mapCam");
			mask = (RectTransform)UI("mask", canvas).Add<circleMask>(c => c.mapCam = mapCam).transform;
		});
		// After one frame, the arrow and the banner both start transparent.
		Host.Frame();
		Assert.Equal(0, arrow.color.a);
		Assert.Equal(0, banner.color.a, 1);
		bounce.SendMessage("doBounce");
		arrow.SendMessage("turnOn");
		mask.SendMessage("circleFade");
		// circleFade switches the map camera off as soon as it is sent.
		Assert.False(mapCam.activeSelf);
		Host.Frame();
		// The bounce dips below -5 on the next frame and is back at 0 by 0.5 s.
		Assert.True(bounce.transform.localPosition.y < -5);
		Host.Run(0.5f);
		Assert.Equal(0, bounce.transform.localPosition.y);
		Assert.InRange(arrow.color.a, 0.4f, 0.6f);
		Assert.InRange(arrow.transform.localPosition.y, 40, 60);
		Assert.InRange(banner.color.a, 0.4f, 0.6f);
		// By 0.5 s the mask has shrunk to zero size.
		Assert.Equal(Vector2.zero, mask.sizeDelta);
		Host.Run(0.7f);
		Assert.True(arrow.color.a > 0.7f, "the arrow's cycle restarts while on");
		Assert.Equal(1, banner.color.a, 1);
		// Once turned off, the arrow fades to 0 and stays there.
		arrow.SendMessage("turnOff");
		Host.Run(1.5f);
		Assert.Equal(0, arrow.color.a);
		Assert.True(banner.color.a <= 0, "the banner fades out after its delay");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Camera_shake_and_follow_move_the_camera_and_settle()
	{
		TutorialTests.StartTutorial();
		Host.Run(1);
		GameObject player = GameObject.Find("Player"), cam = GameObject.Find("Main Camera");
		Vector3 rest = cam.transform.localPosition;
		Transform follower = null;
		// The follower is a child of the Player at a height of 2: it copies the camera's x but
		// keeps its own y.
		Host.Build(() => follower = Obj("follower", player, new Vector3(0, 2, 0)).Add<followCam>(f => f.cam = cam).transform);
		// A hit shakes the camera away from rest, and both the camera and the follower are back at
		// rest by 0.4 s.
		player.SendMessage("gotHit");
		Host.Run(0.1f);
		Assert.NotEqual(rest, cam.transform.localPosition);
		Assert.Equal(cam.transform.localPosition.x, follower.localPosition.x);
		Assert.Equal(2, follower.localPosition.y);
		Host.Run(0.3f);
		Assert.Equal(rest, cam.transform.localPosition);
		Assert.Equal(rest.x, follower.localPosition.x);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_frozen_players_taps_add_cracks_and_five_break_the_ice()
	{
		TutorialTests.StartTutorial();
		Host.Run(1);
		GameObject player = GameObject.Find("Player");
		// Freezing shows the frozen text while the crack sprite is still fully transparent.
		player.SendMessage("freezeHit");
		GameObject crack = GameObject.Find("crackSprite");
		SpriteRenderer cracks = crack.GetComponent<SpriteRenderer>();
		Assert.Equal(0, cracks.color.a);
		Assert.True(GameObject.Find("frozenText").GetComponent<Text>().enabled);
		TutorialTests.Tap();
		Host.Run(0.1f);
		// The first tap shows the crack1 sprite at half alpha.
		Assert.Equal("crack1", cracks.sprite.name);
		Assert.Equal(0.5f, cracks.color.a);
		// These four taps bring the total to five, which breaks the ice: the crack object turns
		// off, its sprite is cleared, the text hides and freezeBreak plays.
		for (int i = 0; i < 4; i++) TutorialTests.Tap();
		Host.Run(0.2f);
		Assert.False(crack.activeSelf);
		Assert.Null(cracks.sprite);
		Assert.False(GameObject.Find("frozenText").GetComponent<Text>().enabled);
		Assert.Contains(player.GetComponent<AudioSource>().played, c => c.name == "freezeBreak");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Menu_decorations_animate_over_time()
	{
		InMenu();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		Animator eye = null;
		RectTransform bar = null, title = null;
		Text shine = null;
		moveUI corner = null;
		Host.Build(() =>
		{
			GameObject canvas = UI("decorCanvas");
			eye = Obj("menuEye").Add<Animator>();
			// There are two animations of 0.5 s each, and the eye's state is checked again 2.7 s
			// later, where it must have moved on from the first one.
			eye.gameObject.Add<menuEye>(m => m.animations = new[] { new animClass { name = "blink", length = 0.5f }, new animClass { name = "look", length = 0.5f } });
			// The bar starts at x 590, and after 0.2 s its x is negative.
			bar = (RectTransform)UI("bar", canvas, new Vector3(590, 0, 0)).Add<barScroll>().transform;
			// The title starts near -300, is still below -250 after one frame, and reaches 0 by
			// 0.7 s.
			title = (RectTransform)UI("title", canvas).Add<animateRect>(a => { a.start = -300; a.end = 0; }).transform;
			shine = Text("shine", canvas);
			shine.gameObject.Add<textColor>(t => t.textColors = new[] { Color.red, Color.green });
			// A strength of 2 has dropped to 1 after 2.7 s, and the corner is back at its x of
			// 400.
			corner = UI("corner", canvas, new Vector3(400, 0, 0)).Add<moveUI>(m => m.strength = 2);
		});
		Host.Frame();
		string first = eye.state;
		Assert.Equal(1, eye.speed);
		Assert.True(title.localPosition.y < -250);
		Host.Run(0.2f);
		Assert.True(bar.localPosition.x < 0, "the bar wraps from max back by the span");
		Assert.True(shine.color.r < 0.1f && shine.color.g > 0.9f, "the text went through red toward green");
		Host.Run(0.5f);
		Assert.Equal(0, eye.speed);
		Assert.Equal(0, title.localPosition.y, 3);
		Host.Run(2);
		Assert.NotEqual(first, eye.state);
		Assert.Equal(1, corner.strength);
		Assert.Equal(400, corner.transform.localPosition.x);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Small_animators_change_what_they_drive_over_time()
	{
		InMenu();
		Light lamp = null;
		Renderer flip = null, scroll = null;
		Transform spin = null, snow = null, icon = null;
		Image frames = null;
		Host.Build(() =>
		{
			lamp = Obj("lamp").Add<Light>();
			lamp.gameObject.Add<animateLight>();
			flip = Obj("flip").Add<MeshRenderer>();
			flip.gameObject.Add<animateObject>(a => a.textures = new[] { Texture("f0"), Texture("f1"), Texture("f2"), Texture("f3") });
			scroll = Obj("scroll").Add<MeshRenderer>();
			scroll.gameObject.Add<MaterialAnimation2>(m => m.u = true);
			spin = Obj("spin").Add<RegularSpinner>().transform;
			snow = Obj("snow").Add<snowSpin>(s => s.spin = new Vector3(0, 0, 180)).transform;
			icon = Obj("icon").Add<modelIcon>().transform;
			frames = Image("frames", UI("animCanvas"));
			frames.gameObject.Add<textureAnimation>(t => t.anim = new[] { Sprite("a"), Sprite("b"), Sprite("c") });
		});
		// Each rate below is read after about 0.5 s: the light is nearly dark, the four-frame
		// flipbook stops on f3 and disables itself, the u offset is about 0.25, the spinner is at
		// about 46 degrees, the snow is at about 90 from its 180 per second, and the icon is at
		// about 23.
		Host.Frame();
		Sprite shown = frames.sprite;
		Host.Run(0.5f);
		Assert.True(lamp.intensity < 0.05f);
		Assert.Equal("f3", flip.material.mainTexture.name);
		Assert.False(flip.GetComponent<animateObject>().enabled, "a flipbook that does not loop stops at its last frame");
		Assert.InRange(scroll.material.GetTextureOffset("_MainTex").x, 0.24f, 0.27f);
		Assert.InRange(spin.localEulerAngles.y, 45, 47);
		Assert.InRange(snow.localEulerAngles.z, 90, 94);
		Assert.InRange(icon.localEulerAngles.z, 22.5f, 24);
		Assert.NotEqual(shown, frames.sprite);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Particles_sounds_and_lifetimes_run_their_course()
	{
		InMenu();
		GameObject burst = null, shell = null, flame = null, fading = null, spark = null;
		MeshFilter rock = null;
		Host.Build(() =>
		{
			burst = Obj("burst");
			GameObject debris = Obj("debris", burst);
			debris.Add<MeshRenderer>().enabled = false;
			burst.Add<ParticleSystem>();
			// The debris is built with its renderer off; the manager turns it on at start, turns
			// it off after the 0.3 s life, and deactivates the whole burst once the 0.6 s lifetime
			// and the later runs have passed.
			burst.Add<manageParticles>(m => { m.lifeTime = 0.6f; m.particles = new[] { burst.GetComponent<ParticleSystem>() }; m.objects = new[] { new ObjectManager { @object = debris, life = 0.3f } }; });
			shell = Obj("firework");
			shell.Add<ParticleSystem>();
			shell.Sound();
			// With a delay of 0.2 s, beatBoss has the firework's particles and sound both playing
			// by 0.4 s.
			shell.Add<fireworks>(f => f.delay = 0.2f);
			flame = Obj("flame");
			flame.Sound();
			// After doFlameSound with 0.5, the volume lies between 0.25 and 0.4 at 0.4 s, and the
			// flame later ends silent and stopped.
			flame.Add<flameSound>(f => f.maxVolume = 0.8f);
			fading = Obj("fading");
			fading.Add<materialFade>();
			spark = Obj("spark");
			// After its 0.3 s life the spark is destroyed, leaving a clone of the smoke prefab in
			// its place.
			spark.Add<objectLife>(o => { o.life = 0.3f; o.spawnOnDeath = Host.Prefab("smoke"); });
			rock = Obj("rock").Add<MeshFilter>();
			rock.gameObject.Add<MeshRenderer>();
			// One of the two meshes is chosen at random, so the test accepts either name.
			rock.gameObject.Add<randomModelReplace>(r => r.models = new[] { new modelMat { model = Mesh("rockA"), mat = Material("a") }, new modelMat { model = Mesh("rockB"), mat = Material("b") } });
		});
		Host.Frame();
		Assert.True(burst.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(GameObject.Find("debris").GetComponent<Renderer>().enabled);
		Assert.Contains(rock.mesh.name, new[] { "rockA", "rockB" });
		shell.SendMessage("beatBoss");
		flame.SendMessage("doFlameSound", 0.5f);
		fading.SendMessage("fadeOut");
		Host.Run(0.4f);
		Assert.False(GameObject.Find("debris").GetComponent<Renderer>().enabled);
		Assert.True(shell.GetComponent<ParticleSystem>().isPlaying && shell.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(flame.GetComponent<AudioSource>().volume, 0.25f, 0.4f);
		Assert.True(spark == null);
		Assert.NotNull(GameObject.Find("smoke(Clone)"));
		Host.Run(1.3f);
		Assert.False(burst.activeSelf);
		Assert.Equal(0, flame.GetComponent<AudioSource>().volume);
		Assert.False(flame.GetComponent<AudioSource>().isPlaying);
		Assert.False(fading.GetComponent<materialFade>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_frame_rate_readout_shows_the_rate_and_the_connect_button_asks_the_service()
	{
		InMenu();
		Text readout = null;
		Host.Build(() =>
		{
			readout = Text("fps", UI("fpsCanvas"));
			readout.gameObject.Add<frameRate>();
			GameObject services = Obj("playServices");
			services.Add<GameServices>();
			services.Add<JSUseExample>();
		});
		// Running 0.5 s at frames of 1/30 s makes the readout show 30.
		Host.Run(0.5f, 1f / 30);
		Assert.Equal("30", readout.text);
		Host.ClickGUI("Connect");
		Host.Frame();
		// GameServices.sent is static and may hold entries from earlier tests, so the test only
		// checks that "connect" is present.
		Assert.Contains("connect", GameServices.sent);
		Assert.Empty(Host.Errors);
	}
}
