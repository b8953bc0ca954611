// Enemies, traps and one-shot effects placed by the maze's cells.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>A floor trap that hurts the player stepping on it.</summary>
	static GameObject Trap(GameObject cell)
	{
		GameObject trap = Obj("trap", cell, new Vector3(0, 0.1f, 0)).Inactive().Tagged("Trap");
		trap.Box(new Vector3(1.2f, 0.3f, 1.2f), true);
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

	/// <summary>An enemy that walks the corridors; questId makes it a quest target.</summary>
	public static GameObject Enemy(string name, string questId = null)
	{
		GameObject e = Host.Prefab(name).Tagged("Enemy");
		e.Box(new Vector3(0.8f, 1.5f, 0.8f), true);
		e.Body(true, false);
		e.Sound();
		GameObject hinge = Obj("modelHinge", e);
		GameObject model = Obj("model", hinge);
		Renderer r = model.Add<MeshRenderer>();
		GameObject icon = Obj("mapIcon", e, new Vector3(0, 5, 0)).Inactive();
		e.Add<enemyBehaviour>(b =>
		{
			b.modelHinge = hinge; b.models = new[] { r };
			b.deathParticle = Effect("deathParticle"); b.xpPopup = Popup();
			b.deathSound = Clip("enemyDeath"); b.frozenMaterial = Material("ice"); b.frozenParticle = Effect("ice");
			b.fireParticle = Effect("fire"); b.enemyHit = Material("hit"); b.mapIcon = icon;
			b.coinDrop = Coin(); b.heartDrop = Pickup("heart");
			b.questItem = questId != null; b.questId = questId ?? "";
		});
		return e;
	}
}
