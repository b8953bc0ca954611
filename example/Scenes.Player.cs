// The Player: swipe and d-pad controls, weapons, camera, light.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static GameObject Player(GameObject canvas)
	{
		// The player body is a 0.8 by 2 by 0.8 box tagged "Player".
		GameObject player = Obj("Player").Tagged("Player");
		player.Box(new Vector3(0.8f, 2, 0.8f));
		player.Body(true, false);
		// This one AudioSource is shared by both control components below.
		AudioSource sound = player.Sound();
		player.Add<soundEffects>();
		GameObject cam = Obj("Main Camera", player, new Vector3(0, 0.3f, -0.2f));
		Camera camera = cam.Add<Camera>();
		cam.Add<cameraManager>();
		// cornerCheck sits one unit ahead of the player.
		GameObject corner = Obj("cornerCheck", player, new Vector3(0, 0, 1));
		corner.Add<cornerCheck>();
		GameObject weaponsPos = Obj("weaponsPos", player, new Vector3(0.3f, -0.3f, 0.5f));
		GameObject light = Obj("playerLight", player, new Vector3(0, 1, 0));
		light.Add<Light>();
		GameObject dirLight = Obj("directionalLight");
		Light sun = dirLight.Add<Light>();
		lightManager lights = light.Add<lightManager>(l =>
		{
			// There is one colour set per biome, derived from its index. For i = 2: light (1, 0.8,
			// 0.7), intensity 1.2, camera colour (0.2, 0, 0) and fog (0, 0.2, 0).
			l.biomeColors = new biomeColor[Biomes.Length];
			for (int i = 0; i < Biomes.Length; i++)
				l.biomeColors[i] = new biomeColor { color = new Color(1, 0.9f - i * 0.05f, 0.7f), intensity = 1 + i * 0.1f, cameraColor = new Color(0.1f * i, 0, 0), fogColor = new Color(0, 0.1f * i, 0) };
			// There is a single directional entry, type 7, white at intensity 0.5.
			l.directionalColors = new[] { new dirColor { type = 7, color = Color.white, intensity = 0.5f } };
			l.hammerColors = new[] { Color.red, Color.yellow, Color.green, new Color(0, 0, 1) };
			l.dirLight = sun; l.cam = camera;
		});

		// weapons runs parallel to Weapons and WeaponPrefs. Because WeaponPrefs[i] is read for
		// each i and indices up to 11 are hard-coded below, Weapons must have exactly twelve
		// entries, in the order the calls below assume.
		weapon[] weapons = new weapon[Weapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
		{
			string name = Weapons[i];
			GameObject w = Obj(name, weaponsPos);
			// Layer 2 is Unity's built-in Ignore Raycast layer, the same layer the pickups use.
			w.layer = 2;
			weapons[i] = new weapon { name = name, @object = w, sound = Clip(name + "Sound"), playerPrefs = WeaponPrefs[i] };
		}
		// The epic skin goes to indices 0, 1 and 5: the dagger, arrow and mace slots by
		// WeaponPrefs.
		foreach (int i in new[] { 0, 1, 5 }) EpicSkin(weapons[i].@object);
		// Melee damage by slot: dagger 1, mace 2, shortsword 1, longsword 2, fish 1.
		MeleeWeapon(weapons[0], player, "Dagger", 1);
		// Projectile speeds by slot: arrow 600, bomb 200, crossbow bolt 900, fire 400, ice 500.
		Shooter(weapons[1], Arrow("arrow", false), 600);
		// Both the bow and the crossbow get a bow component holding a model child of their own
		// weapon object.
		weapons[1].@object.Add<bow>(b => b.arrow = Obj("arrowModel", weapons[1].@object));
		Hammer(weapons[2].@object);
		Shooter(weapons[3], Bomb(), 200);
		// The torch gets the same lightManager and camera that were built above.
		weapons[4].@object.Add<torch>(t => { t.lght = lights; t.cam = camera; });
		MeleeWeapon(weapons[5], player, "Mace", 2);
		Shooter(weapons[6], Arrow("bolt", true), 900);
		weapons[6].@object.Add<bow>(b => b.arrow = Obj("boltModel", weapons[6].@object));
		Shooter(weapons[7], Shot("fireShot", false), 400);
		Shooter(weapons[8], Shot("iceShot", true), 500);
		MeleeWeapon(weapons[9], player, "Shortsword", 1);
		MeleeWeapon(weapons[10], player, "Longsword", 2);
		MeleeWeapon(weapons[11], player, "Fish", 1);
		// weaponsManager is added only after every entry has been configured by the helpers.
		player.Add<weaponsManager>(m => { m.weapons = weapons; m.equipSound = Clip("equip"); });

		GameObject frozen = Image("frozenSprite", canvas).gameObject.Inactive();
		// The cracks are a sprite just before the camera; five taps break the ice.
		GameObject cracks = Obj("crackSprite", cam, new Vector3(0, 0, 0.5f)).Inactive();
		cracks.Add<SpriteRenderer>();
		// Five crack sprites, in order from crack1 to crack5.
		cracks.Add<crackedScreen>(c => c.cracks = new[] { Sprite("crack1"), Sprite("crack2"), Sprite("crack3"), Sprite("crack4"), Sprite("crack5") });
		Text frozenText = Text("frozenText", canvas, "TAP!");
		frozenText.enabled = false;
		GameObject mapIcon = Obj("mapIcon", player, new Vector3(0, 5, 0)).Inactive();
		// The swipe controls must be built first: the d-pad initializer reads swipe's clip fields,
		// which are already set once this Add's initializer has run.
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
			// The d-pad controls start disabled, so at first only the swipe controls run.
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
		// Each iteration of foreach gets a fresh b, so each button's lambda sees its own
		// direction. Exactly one of the four flags is true per button.
		foreach (string b in buttons)
			UI(b + "Button", dpadUI).Add<dpad>(d => { d.ctrls = pad; d.up = b == "up"; d.down = b == "down"; d.left = b == "left"; d.right = b == "right"; });
		// dpadManager gets both control components and the d-pad UI.
		Obj("dpadManager").Add<dpadManager>(m => { m.pControls = swipe; m.dControls = pad; m.dpadUI = dpadUI; });
		return player;
	}

	/// <summary>Where each weapon's count is saved, by the index of Weapons (the hammer's is not saved).</summary>
	static readonly string[] WeaponPrefs = { "daggerQuantity", "arrowQuantity", "", "bombQuantity", "torchQuantity", "maceQuantity", "crossbowQuantity", "fireQuantity", "iceQuantity", "shortswordQuantity", "longswordQuantity", "fishQuantity" };

	static void MeleeWeapon(weapon w, GameObject player, string id, int damage)
	{
		w.animation = true;
		// The melee collider is a 0.6 by 0.6 by 1.2 box that starts disabled.
		w.@object.Box(new Vector3(0.6f, 0.6f, 1.2f), true).enabled = false;
		w.@object.Add<Animator>();
		// quantityObj points at the player, not at the weapon.
		w.@object.Add<meleeManager>(m => { m.id = id; m.damage = damage; m.animationName = "attack"; m.quantityObj = player; m.spawnOnCollision = Effect("hitSpark"); });
		w.quantityOnHit = true;
	}

	/// <summary>A weapon that throws its projectile from its own place along the player's facing.</summary>
	static void Shooter(weapon w, GameObject projectile, float velocity)
	{
		w.projectile = projectile;
		// Projectiles start from the weapon object's own transform.
		w.projectilePosition = w.@object.transform;
		w.velocity = velocity;
	}

	/// <summary>The hammer: it swings and smashes while the rush lasts and blinks near its end.</summary>
	static void Hammer(GameObject w)
	{
		w.Box(new Vector3(0.6f, 0.6f, 1.2f), true).enabled = false;
		AudioSource swing = w.Sound();
		// The swing clip loops on the hammer's own AudioSource, not the player's.
		swing.clip = Clip("hammerSwing"); swing.loop = true;
		GameObject model = Obj("hammerModel", w);
		model.Add<MeshRenderer>();
		model.Add<hammerFlash>();
		// The tip at z 0.6 is half of the box's 1.2 length, so it lies at the box's front face.
		Transform tip = Obj("hammerTip", w, new Vector3(0, 0, 0.6f)).transform;
		w.Add<hammerAnimator>(h => { h.hammerSound = swing; h.hammerBreak = Effect("hammerBreak"); h.particlePos = tip; });
	}

	/// <summary>An arrow (or crossbow bolt): it flies straight, hits one enemy and sticks in walls.</summary>
	static GameObject Arrow(string name, bool crossbow)
	{
		GameObject a = Host.Prefab(name);
		a.Box(new Vector3(0.1f, 0.1f, 0.5f), true);
		a.Body(false, false);
		a.Add<projectile>(p =>
		{
			// bow and crossbow are always opposites. Damage is 2 for a bolt and 1 for an arrow.
			p.bow = !crossbow; p.crossbow = crossbow; p.damage = crossbow ? 2 : 1;
			// Each arrow prefab builds its own popup and blast prefab.
			p.xpPopup = ArrowPopup(); p.canExplode = true; p.explodeObj = Blast();
		});
		return a;
	}

	/// <summary>A fire shot falls and burns on the floor; an ice shot flies straight and freezes.</summary>
	static GameObject Shot(string name, bool ice)
	{
		GameObject s = Host.Prefab(name);
		s.Box(new Vector3(0.3f, 0.3f, 0.3f), true);
		// The Body flag flips with ice: the fire shot passes true and the ice shot false.
		s.Body(false, !ice);
		// On impact, ice spawns an iceBurst effect and fire spawns a fire patch.
		s.Add<projectile>(p => { p.fire = !ice; p.freezes = ice; p.destroyOnHit = true; p.impactParticle = ice ? Effect("iceBurst") : FirePatch(); });
		return s;
	}

	/// <summary>The "+1 Arrow" text on the Canvas.</summary>
	static GameObject ArrowPopup()
	{
		// This is the only prefab here made with the second Prefab argument set, and it carries a
		// UI Text.
		GameObject p = Host.Prefab("arrowPopup", true);
		p.Add<Text>();
		p.Add<uiXpPopup>();
		return p;
	}

	static GameObject Bomb()
	{
		GameObject b = Host.Prefab("bomb");
		b.Box(new Vector3(0.3f, 0.3f, 0.3f));
		// The bomb has a solid 0.3 box plus a trigger sphere of radius 0.3.
		b.Add<SphereCollider>(s => { s.radius = 0.3f; s.isTrigger = true; });
		b.Body(false);
		b.Add<bomb>(x => x.particle = Effect("explosion"));
		return b;
	}

	/// <summary>The blast of an exploding arrow (archer2): a bomb that goes off at once.</summary>
	static GameObject Blast()
	{
		GameObject b = Host.Prefab("arrowBlast");
		b.Add<SphereCollider>(s => { s.radius = 0.3f; s.isTrigger = true; });
		b.Body(true, false);
		// With fuseTime 0 and radius 1.5, the blast uses the bomb component with no fuse, and
		// unlike Bomb it has only a trigger sphere and no box.
		b.Add<bomb>(x => { x.particle = Effect("explosion"); x.forArrow = true; x.fuseTime = 0; x.radius = 1.5f; });
		return b;
	}
}
