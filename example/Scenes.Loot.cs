// Loot of the maze's cells: chests, prisoners, coins and the other pickups, popups.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>A chest with its lid, its weapon offers (in the player's weapon order) and a quest book;
	/// with no cell, a chest prefab.</summary>
	static GameObject Chest(GameObject cell)
	{
		GameObject chest = cell == null ? Host.Prefab("chest") : Obj("chest", cell, new Vector3(0, 1, 0)).Inactive();
		chest.tag = "Event";
		chest.Box(new Vector3(0.8f, 0.8f, 0.6f)).enabled = false;
		chest.Sound();
		GameObject bottom = Obj("bottom", chest);
		bottom.Add<MeshFilter>(); bottom.Add<MeshRenderer>();
		GameObject hinge = Obj("hinge", chest, new Vector3(0, 0.3f, -0.3f));
		GameObject top = Obj("top", hinge);
		top.Add<MeshFilter>(); top.Add<MeshRenderer>();
		chestWeapon[] offers = new chestWeapon[ChestWeapons];
		for (int i = 0; i < ChestWeapons; i++)
			offers[i] = new chestWeapon { playerPref = Weapons[i] == "Torch" ? "vision1" : "", @object = Obj(Weapons[i] + "Offer", chest, new Vector3(0, 0.5f, 0)).Inactive() };
		GameObject book = Obj("questBook", chest, new Vector3(0, -0.2f, 0)).Inactive();
		Transform left = Obj("leftHinge", book).transform, right = Obj("rightHinge", book).transform;
		book.Add<questBook>(b => { b.leftHinge = left; b.rightHinge = right; });
		chest.Add<chestManager>(c =>
		{
			c.rewards = new[] { Coin(), Pickup("key"), Pickup("heart") };
			c.weapons = offers; c.questBook = book;
			c.types = new[]
			{
				new chestModels { chestBottomModel = Mesh("chestBottom"), chestTopModel = Mesh("chestTop"), chestBottomMaterial = Material("wood"), chestTopMaterial = Material("wood") },
				new chestModels { chestBottomModel = Mesh("goldBottom"), chestTopModel = Mesh("goldTop"), chestBottomMaterial = Material("gold"), chestTopMaterial = Material("gold") },
			};
			c.bottom = bottom; c.top = top; c.chestHinge = hinge.transform;
			c.openSound = Clip("chestOpen"); c.rewardSound = Clip("reward");
		});
		return chest;
	}

	/// <summary>The grill that a breakable wall may hide in place of a gold chest: a fish to flip and take.</summary>
	static GameObject Grill()
	{
		GameObject grill = Host.Prefab("grillChest").Tagged("Event");
		grill.Box(new Vector3(0.8f, 0.8f, 0.6f)).enabled = false;
		grill.Sound();
		GameObject hinge = Obj("hinge", grill, new Vector3(0, 0.3f, -0.3f));
		Obj("top", hinge).Add<MeshRenderer>();
		GameObject fish = Obj("fish", grill, new Vector3(0, 0.3f, 0));
		fish.Add<MeshRenderer>();
		ParticleSystem fire = Obj("grillFire", grill).Add<ParticleSystem>();
		grill.Add<grillManager>(g => { g.chestHinge = hinge.transform; g.fish = fish; g.openSound = Clip("grillOpen"); g.sizzleSound = Clip("sizzle"); g.grillFire = fire; });
		return grill;
	}

	/// <summary>A prisoner behind bars, freed by a tap.</summary>
	static GameObject Prisoner(GameObject cell)
	{
		GameObject holder = Obj("savePeople", cell, new Vector3(0, 1, 0)).Inactive().Tagged("Event");
		holder.Box(new Vector3(1, 2, 1));
		holder.Sound();
		people[] models = new people[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject m = Obj("prisoner" + i, holder);
			models[i] = new people { obj = m, anim = m.Add<Animator>() };
		}
		GameObject help = Obj("helpText", holder, new Vector3(0, 1.5f, 0));
		holder.Add<savePeople>(s => { s.helpText = help; s.peopleModels = models; s.xpPopup = Popup(); s.saveSound = Clip("saved"); });
		return holder;
	}

	/// <summary>A coin: a small body that falls to the floor, with a trigger for the player.</summary>
	public static GameObject Coin() { return Pickup("coin"); }

	/// <summary>A coin, key or heart that the player picks up by touching it; its trigger reaches a
	/// player stopped before the chest that throws it, wherever in the dead end it lands.</summary>
	static GameObject Pickup(string name)
	{
		GameObject p = Host.Prefab(name);
		p.layer = 2;
		p.Box(new Vector3(0.3f, 0.3f, 0.3f));
		p.Add<SphereCollider>(s => { s.radius = 1.5f; s.isTrigger = true; });
		p.Body(false);
		p.Add<MeshRenderer>();
		p.Add<pickupItem>(i => i.type = name == "heart" ? "health" : name);
		return p;
	}

	/// <summary>The floating "+N" text.</summary>
	static GameObject Popup()
	{
		GameObject p = Host.Prefab("xpPopup");
		p.Add<TextMesh>();
		p.Add<textPopup>();
		return p;
	}
}
