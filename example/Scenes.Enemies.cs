// Enemies, traps, hazards and one-shot effects placed by the maze's cells (and by the bonus rooms
// and bosses, which reuse the toad, the dart spawner and the slime ball).
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>A floor trap that hurts the player stepping on it; a jump from the cell's edge clears it.</summary>
	static GameObject Trap(GameObject cell)
	{
		GameObject trap = Obj("trap", cell, new Vector3(0, 0.1f, 0)).Inactive().Tagged("Trap");
		trap.Box(new Vector3(1, 0.3f, 1), true);
		trap.Add<trapManager>();
		return trap;
	}

	/// <summary>A one-shot effect that removes itself.</summary>
	static GameObject Effect(string name)
	{
		GameObject p = Host.Prefab(name);
		p.Add<objectLife>();
		return p;
	}

	/// <summary>An enemy that walks the corridors; questId makes it a quest target, shot makes it
	/// shoot the player it sees ahead.</summary>
	public static GameObject Enemy(string name, string questId = null, int health = 1, GameObject shot = null)
	{
		GameObject e = Host.Prefab(name).Tagged("Enemy");
		e.Box(new Vector3(0.8f, 1.5f, 0.8f), true);
		e.Body(true, false);
		e.Sound();
		GameObject hinge = Obj("modelHinge", e);
		GameObject model = Obj("model", hinge);
		Renderer r = model.Add<MeshRenderer>();
		r.material = Material(name);
		GameObject icon = Obj("mapIcon", e, new Vector3(0, 5, 0)).Inactive();
		e.Add<enemyBehaviour>(b =>
		{
			b.health = health; b.modelHinge = hinge; b.models = new[] { r };
			b.deathParticle = Effect("deathParticle"); b.xpPopup = Popup();
			b.deathSound = Clip("enemyDeath", 0.5f); b.frozenMaterial = Material("ice"); b.frozenParticle = Effect("ice");
			b.frozenSound = Clip("shatter", 0.5f); b.burnSound = Clip("burn", 0.5f);
			b.fireParticle = Effect("fire"); b.enemyHit = Material("hit"); b.mapIcon = icon;
			b.coinDrop = Coin(); b.heartDrop = Pickup("heart");
			b.questItem = questId != null; b.questId = questId ?? "";
			b.projectile = shot;
		});
		return e;
	}

	/// <summary>An enemy's shot: it hurts (or freezes) the player it meets; a melee swing stops it.</summary>
	public static GameObject EnemyShot(string name, bool freeze)
	{
		GameObject s = Host.Prefab(name).Tagged("EnemyProjectile");
		s.Box(new Vector3(0.3f, 0.3f, 0.3f), true);
		s.Body(false, false);
		s.Add<enemyProjectile>(p => { p.particle = Effect(name + "Hit"); p.freezePlayer = freeze; });
		return s;
	}

	/// <summary>The toad of the toad room: it never hurts, and every hit throws coins.</summary>
	static GameObject Toad()
	{
		GameObject t = Enemy("toad", "", 5);
		enemyBehaviour b = t.GetComponent<enemyBehaviour>();
		b.toad = true;
		b.questItem = true;
		b.bounceHeight = 3;
		return t;
	}

	// ---- the trap enemies of a hall (cellManager.trapEnemies) ----

	/// <summary>A pressure plate whose spikes rise under a player who stays on it.</summary>
	static GameObject SpikePlate()
	{
		GameObject plate = Host.Prefab("spikePlate");
		plate.Box(new Vector3(1.2f, 0.4f, 1.2f), true).center = new Vector3(0, -0.9f, 0);
		plate.Sound();
		// The model stands on the floor with its z axis up, the way the spikes rise.
		GameObject model = Obj("plateModel", plate, new Vector3(0, -1, 0));
		model.transform.localEulerAngles = new Vector3(-90, 0, 0);
		Spikes(plate, model, -0.8f, 0, 1.2f);
		return plate;
	}

	/// <summary>The pressurePlate on plate with its spikes under parent, rising along parent's z from
	/// start to end; width is the spikes' square.</summary>
	static void Spikes(GameObject plate, GameObject parent, float start, float end, float width)
	{
		GameObject spikes = Obj("spikes", parent, new Vector3(0, 0, start));
		BoxCollider hit = spikes.Box(new Vector3(width, width, 1.2f), true);
		spikes.Add<spikeHit>();
		plate.Add<pressurePlate>(p =>
		{
			p.spikes = spikes.transform; p.spikesCollider = hit; p.startPos = start; p.endPos = end;
			p.spikeSound = Clip("spikes"); p.plateSound = Clip("plate");
		});
	}

	/// <summary>A saw blade spinning across the hall; it hurts on every touch.</summary>
	static GameObject Saw()
	{
		GameObject saw = Host.Prefab("saw");
		GameObject blade = Obj("blade", saw).Tagged("Trap");
		blade.Box(new Vector3(0.1f, 1.2f, 1.2f), true);
		blade.Add<MeshRenderer>();
		blade.Add<sawSpinner>(s => s.speed = 360);
		blade.Add<spikeHit>(h => h.alwaysCollide = true);
		return saw;
	}

	/// <summary>A pot that breaks into coins when the player walks into it.</summary>
	static GameObject CoinPot()
	{
		GameObject pot = Host.Prefab("coinPot");
		pot.layer = 2;
		pot.Box(new Vector3(0.6f, 0.8f, 0.6f), true);
		pot.Sound();
		GameObject model = Obj("potModel", pot);
		model.Add<MeshRenderer>();
		pot.Add<breakableContainer>(c =>
		{
			c.model = model; c.particle = Effect("potBreak"); c.coin = Coin();
			c.breakSound = Clip("potBreak"); c.coinSound = Clip("coins");
		});
		return pot;
	}

	// ---- hazards left by weapons, bosses and rooms ----

	/// <summary>The flames a fire shot leaves on the floor: enemies walking in catch fire.</summary>
	static GameObject FirePatch()
	{
		GameObject f = Host.Prefab("firePatch");
		f.Box(new Vector3(1.8f, 1.5f, 1.8f), true);
		f.Add<fireHit>();
		f.Add<objectLife>(l => l.life = 3);
		return f;
	}

	/// <summary>A wall dart shooter of the survival room; its plate sends it shootDart.</summary>
	static GameObject DartSpawner(GameObject parent, Vector3 at, float yaw)
	{
		GameObject d = Obj("dartSpawner", parent, at);
		d.transform.localEulerAngles = new Vector3(0, yaw, 0);
		d.Sound();
		d.Add<dartSpawner>(s => { s.dartProjectile = EnemyShot("dart", false); s.shotSound = Clip("dartShot"); });
		return d;
	}

	/// <summary>A ball the slime boss spits at a target; where it lands it leaves sticky slime.</summary>
	public static GameObject SlimeBall()
	{
		GameObject ball = Host.Prefab("slimeBall");
		ball.Add<MeshRenderer>();
		GameObject splat = Host.Prefab("slimeSplat");
		splat.Box(new Vector3(1.4f, 1, 1.4f), true);
		splat.Add<slimeTrap>(s => s.splatParticle = Effect("slimeBurst"));
		ball.Add<slimeBall>(b => { b.splat = splat; b.splatParticle = Effect("slimeLand"); });
		return ball;
	}
}
