using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class RoomsTests
{
	/// <summary>Level 2 replayed from a saved seed whose maze places the wanted bonus pipe: the given
	/// seed does in this scene, and the ones after it are tried should the scene change.</summary>
	static GameObject LevelWithPipe(string pipe, int seed, int coins = 0, string weapon = "dagger", int uses = 0)
	{
		for (int tries = 0; tries < 100; tries++, seed++)
		{
			Scenes.StartApp();
			Host.Frame();
			PlayerPrefs.SetInt("coins", coins);
			PlayerPrefs.SetInt(weapon + "Quantity", uses);
			PlayerPrefs.SetInt("currentLevel", 1);
			PlayerPrefs.SetInt("lastSeed", seed);
			GameObject.Find("seedManager").SendMessage("setSavedSeed");
			Host.Load("game");
			Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("currentLevel") == 2, 5));
			Host.Run(0.5f);
			GameObject found = GameObject.Find(pipe + "(Clone)");
			if (found != null) return found;
		}
		throw new Xunit.Sdk.XunitException("no seed places a " + pipe);
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void J22_the_toad_pipe_takes_the_player_to_the_toad_room_and_its_pipe_back()
	{
		GameObject pipe = LevelWithPipe("portalPipe", 15, 0, "dagger", 3);
		Vector3 at = pipe.transform.position;
		Assert.Equal("toad", GameObject.Find("mazeManager").GetComponent<mazeManager>().getPortalType());
		GameObject player = GameObject.Find("Player");
		GameObject square = pipe.transform.parent.Find("mapSquare").gameObject;

		pipe.SendMessage("callEvent");
		Host.Run(2.5f);
		Assert.Equal(new Vector3(200, 0, 0), Flat(player));
		Assert.Null(GameObject.Find("portalPipe(Clone)"));
		Assert.True(square.activeSelf);
		Assert.Equal(new Color(0, 0.6f, 0.4f, 1), square.GetComponent<Renderer>().material.color);

		// J13: the dagger's hit and each bump take one of the toad's 5 lives and throw 25 coins that
		// he picks up; none costs a heart.
		enemyBehaviour thrower = GameObject.Find("toadRoom/toad").GetComponent<enemyBehaviour>();
		TapTheToad(() => thrower.health <= 2);
		Assert.Equal("2", Text("weaponQuantity"));
		Assert.Equal(2, thrower.health);
		Assert.Equal("75", Text("coinQuantity"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));

		// Back at the pipe's cell he stands facing +z till the fade ends, then walks on.
		GameObject.Find("toadRoom/exitPipe").SendMessage("callEvent");
		Host.Run(1.5f);
		Assert.Equal(new Vector3(at.x, 0, at.z), Flat(player));
		Assert.Equal(0, player.transform.eulerAngles.y, 2);
		Assert.Empty(Host.Errors);
	}

	static Vector3 Flat(GameObject o) { return new Vector3(o.transform.position.x, 0, o.transform.position.z); }

	/// <summary>In the toad room, until done: the first tap walks the player up to the exit pipe; he
	/// turns and walks to and fro before it, and taps when the roaming toad stands a step ahead.</summary>
	static void TapTheToad(System.Func<bool> done)
	{
		GameObject player = GameObject.Find("Player"), toad = GameObject.Find("toadRoom/toad");
		Host.Press(KeyCode.Space);
		Host.Run(1.5f);
		Host.Press(KeyCode.D);
		Vector3 last = Vector3.zero;
		for (int t = 0, still = 0; t < 1200 && !done(); t++, Host.Frame())
		{
			still = Flat(player) == last ? still + 1 : 0;
			last = Flat(player);
			if (still == 5) Host.Press(KeyCode.S);
			if (Vector3.Distance(Flat(toad), last + player.transform.forward) < 0.5f) Host.Press(KeyCode.Space);
		}
		Host.Run(1.5f);
	}

	[Fact]
	public void A_bomb_that_meets_the_toad_before_its_fuse_hits_it_once()
	{
		LevelWithPipe("portalPipe", 15, 0, "bomb", 3).SendMessage("callEvent");
		Host.Run(2.5f);
		enemyBehaviour toad = GameObject.Find("toadRoom/toad").GetComponent<enemyBehaviour>();
		TapTheToad(() => Text("weaponQuantity") == "2");
		// The bomb goes off on the toad: its 3 damage take 3 of the 5 lives, once, for 25 coins.
		Assert.Equal(2, toad.health);
		Assert.Equal("25", Text("coinQuantity"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J22_the_survival_pipe_charges_50_coins_and_the_room_ends_after_three_waves_killed_in_any_way()
	{
		GameObject pipe = LevelWithPipe("survivalPortal", 5, 49);
		GameObject player = GameObject.Find("Player");
		GameObject banner = GameObject.Find("Canvas/survivalBanner");
		Vector3 at = pipe.transform.position;

		pipe.SendMessage("callEvent");
		Host.Frame();
		Assert.Equal("花费50金币进入", Text("Canvas/survivalBanner/title"));
		Assert.True(banner.GetComponent<Image>().enabled);
		banner.SendMessage("accepted");
		Host.Run(2);
		Assert.Equal("金币不足!", Text("Canvas/survivalBanner/title"));
		Assert.True(banner.GetComponent<Image>().enabled);
		Assert.NotEqual(-200, player.transform.position.x);

		// One coin more, and the banner lets the player in.
		GameObject.Find("uiManager").SendMessage("addItem", "coin");
		Host.Run(0.1f);
		Assert.Equal("50", Text("coinQuantity"));
		banner.SendMessage("accepted");
		Host.Run(2.5f);
		Assert.False(banner.GetComponent<Image>().enabled);
		Assert.Equal("0", Text("coinQuantity"));
		Assert.Equal(new Vector3(-200, 0, 0), Flat(player));

		// The first tap walks the player over the plate, whose darts hit him from behind (a heart
		// gone before the first enemy comes), and into the trigger. Each wave's enemies die soon
		// after they come: the first by the weapon, the second by ice, the third bumped into.
		Text waveText = GameObject.Find("survivalRoom/roomCanvas/waveText").GetComponent<Text>();
		Collider[] doors = { GameObject.Find("survivalRoom/jailDoorLeft").GetComponent<Collider>(), GameObject.Find("survivalRoom/jailDoorRight").GetComponent<Collider>() };
		string[] waves = { "survivalGoblin(Clone)", "survivalSkeleton(Clone)", "survivalOgre(Clone)" };
		HashSet<GameObject> seen = new HashSet<GameObject>(), killed = new HashSet<GameObject>();
		List<string> shown = new List<string>();
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
		for (float t = 0; t < 60 && (doors[0].enabled || doors[1].enabled); t += 0.25f)
		{
			Host.Run(0.25f);
			if (t == 3) Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
			if (waveText.enabled && (shown.Count == 0 || shown[shown.Count - 1] != waveText.text)) shown.Add(waveText.text);
			for (int w = 0; w < waves.Length; w++)
			{
				GameObject enemy = GameObject.Find(waves[w]);
				if (enemy == null || seen.Add(enemy) || !killed.Add(enemy)) continue;
				if (w == 0) enemy.SendMessage("gotHit", 1);
				if (w == 1) { enemy.SendMessage("gotFrozen"); enemy.SendMessage("gotFrozen"); }
				if (w == 2) enemy.SendMessage("noXpGotHit", 10);
			}
		}
		Assert.False(doors[0].enabled || doors[1].enabled);
		Assert.Equal(new[] { "波浪 1/3", "Wave 1 完成", "波浪 2/3", "Wave 2 完成", "波浪 3/3", "所有波浪完成" }, shown);
		Assert.Equal(9, killed.Count);

		// The way to the exit pipe is open: the player walks up to it, and a tap goes back.
		Host.Run(1);
		Host.Press(KeyCode.Space);
		Host.Run(2.5f);
		Assert.Equal(new Vector3(at.x, 0, at.z), Flat(player));
		Assert.Empty(Host.Errors);
	}
}
