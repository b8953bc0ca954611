// The Player: swipe and d-pad controls, weapons, camera, light.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static GameObject Player(GameObject canvas, out GameObject light)
	{
		GameObject player = Obj("Player").Tagged("Player");
		player.Box(new Vector3(0.8f, 2, 0.8f));
		player.Body(true, false);
		AudioSource sound = player.Sound();
		player.Add<soundEffects>();
		GameObject cam = Obj("Main Camera", player, new Vector3(0, 0.3f, -0.2f));
		Camera camera = cam.Add<Camera>();
		cam.Add<cameraManager>();
		GameObject corner = Obj("cornerCheck", player, new Vector3(0, 0, 1));
		corner.Add<cornerCheck>();
		GameObject weaponsPos = Obj("weaponsPos", player, new Vector3(0.3f, -0.3f, 0.5f));
		light = Obj("playerLight", player, new Vector3(0, 1, 0));
		light.Add<Light>();
		GameObject dirLight = Obj("directionalLight");
		Light sun = dirLight.Add<Light>();
		lightManager lights = light.Add<lightManager>(l =>
		{
			l.biomeColors = new biomeColor[Biomes.Length];
			for (int i = 0; i < Biomes.Length; i++)
				l.biomeColors[i] = new biomeColor { color = new Color(1, 0.9f - i * 0.05f, 0.7f), intensity = 1 + i * 0.1f, cameraColor = new Color(0.1f * i, 0, 0), fogColor = new Color(0, 0.1f * i, 0) };
			l.directionalColors = new[] { new dirColor { type = 7, color = Color.white, intensity = 0.5f } };
			l.hammerColors = new[] { Color.red, Color.yellow, Color.green, new Color(0, 0, 1) };
			l.dirLight = sun; l.cam = camera;
		});

		weapon[] weapons = new weapon[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
		{
			string name = Weapons[i];
			GameObject w = Obj(name, weaponsPos);
			w.layer = 2;
			weapons[i] = new weapon { name = name, @object = w, sound = Clip(name + "Sound"), playerPrefs = name == "Hammer" ? "" : name.ToLower() + "Quantity" };
		}
		foreach (int i in new[] { 0, 1, 5 }) EpicSkin(weapons[i].@object);
		MeleeWeapon(weapons[0], player, "Dagger", 1);
		MeleeWeapon(weapons[5], player, "Mace", 2);
		weapons[1].projectile = Arrow();
		weapons[1].projectilePosition = weapons[1].@object.transform;
		weapons[1].velocity = 600;
		weapons[1].@object.Add<bow>(b => b.arrow = Obj("arrowModel", weapons[1].@object));
		weapons[3].projectile = Bomb();
		weapons[3].projectilePosition = weapons[3].@object.transform;
		weapons[3].velocity = 200;
		weapons[4].@object.Add<torch>(t => { t.lght = lights; t.cam = camera; });
		player.Add<weaponsManager>(m => { m.weapons = weapons; m.equipSound = Clip("equip"); });

		GameObject frozen = Image("frozenSprite", canvas).gameObject.Inactive();
		GameObject cracks = Image("crackSprite", canvas).gameObject.Inactive();
		cracks.Add<crackedScreen>();
		Text frozenText = Text("frozenText", canvas, "TAP!");
		frozenText.enabled = false;
		GameObject mapIcon = Obj("mapIcon", player, new Vector3(0, 5, 0)).Inactive();
		playerControls swipe = player.Add<playerControls>(p =>
		{
			p.footStep = Clip("step"); p.weaponsPos = weaponsPos; p.playerSound = sound;
			p.startSound = Clip("start"); p.hurtSound = Clip("hurt"); p.deathSound = Clip("death");
			p.reverseDeathSound = Clip("revive"); p.exitSound = Clip("exit"); p.jumpSound = Clip("jump");
			p.mapIcon = mapIcon; p.cam = cam; p.cornerCheck = corner; p.canStart = false;
			p.frozenSprite = frozen; p.crackSprite = cracks; p.frozenText = frozenText;
			p.freezeTap = Clip("freezeTap"); p.freezeBreak = Clip("freezeBreak");
		});
		// The same player with d-pad input; dpadManager keeps one of the two.
		dpadControls pad = player.Add<dpadControls>(p =>
		{
			p.enabled = false;
			p.footStep = swipe.footStep; p.weaponsPos = weaponsPos; p.playerSound = sound;
			p.startSound = swipe.startSound; p.hurtSound = swipe.hurtSound; p.deathSound = swipe.deathSound;
			p.reverseDeathSound = swipe.reverseDeathSound; p.exitSound = swipe.exitSound; p.jumpSound = swipe.jumpSound;
			p.mapIcon = mapIcon; p.cam = cam; p.cornerCheck = corner; p.canStart = false;
			p.frozenSprite = frozen; p.crackSprite = cracks; p.frozenText = frozenText;
			p.freezeTap = swipe.freezeTap; p.freezeBreak = swipe.freezeBreak;
		});
		GameObject dpadUI = UI("dpad", canvas).Inactive();
		string[] buttons = { "up", "down", "left", "right" };
		foreach (string b in buttons)
			UI(b + "Button", dpadUI).Add<dpad>(d => { d.ctrls = pad; d.up = b == "up"; d.down = b == "down"; d.left = b == "left"; d.right = b == "right"; });
		Obj("dpadManager").Add<dpadManager>(m => { m.pControls = swipe; m.dControls = pad; m.dpadUI = dpadUI; });
		return player;
	}

	static void MeleeWeapon(weapon w, GameObject player, string id, int damage)
	{
		w.animation = true;
		w.@object.Box(new Vector3(0.6f, 0.6f, 1.2f), true).enabled = false;
		w.@object.Add<Animator>();
		w.@object.Add<meleeManager>(m => { m.id = id; m.damage = damage; m.animationName = "attack"; m.quantityObj = player; });
		w.quantityOnHit = true;
	}

	static GameObject Arrow()
	{
		GameObject a = Host.Prefab("arrow");
		a.Box(new Vector3(0.1f, 0.1f, 0.5f), true);
		a.Body(false, false);
		a.Add<projectile>(p => { p.bow = true; p.destroyOnHit = true; p.xpPopup = Popup(); });
		return a;
	}

	static GameObject Bomb()
	{
		GameObject b = Host.Prefab("bomb");
		b.Box(new Vector3(0.3f, 0.3f, 0.3f));
		b.Body(false);
		b.Add<bomb>(x => x.particle = Effect("explosion"));
		return b;
	}
}
