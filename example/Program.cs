// The start: plays the host. It boots the game, presses Play on the menu, plays a short run in the
// first level with scripted input and prints what the game computed, with every error the
// stand-in logged.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

public static class Program
{
	public static int Main()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		Host.Run(1.5f);
		Console.WriteLine("== " + Host.Scene + ": pressing Play");
		GameObject.Find("menuManager").SendMessage("playButtonPressed");
		Host.RunUntil(() => Host.Scene == "game", 10);
		Host.Run(2);

		GameObject player = GameObject.Find("Player");
		Vector3 before = player.transform.position;
		Console.WriteLine("== " + Host.Scene + ": the first tap, then a swipe wherever the player stands still");
		Tap();
		// Each pass samples the position, runs one second of play and swipes only if the player
		// has not moved, so a player already walking is left alone.
		for (int i = 0; i < 8; i++)
		{
			Vector3 at = player.transform.position;
			Host.Run(1);
			// A 400-pixel horizontal drag from x 900 to x 500, moving leftward on the screen at a
			// fixed height.
			if (player.transform.position == at) Swipe(new Vector2(900, 500), new Vector2(500, 500));
		}
		Host.Press(KeyCode.S);
		Host.Run(2);
		Console.WriteLine();
		Console.WriteLine("== summary");
		Console.WriteLine("banner:    " + PlayerPrefs.GetString("lastLevelName"));
		// Counts only the direct children of mazeManager that are themselves active, not deeper
		// descendants.
		Console.WriteLine("maze cells: " + GameObject.Find("mazeManager").transform.Cast<Transform>().Count(c => c.gameObject.activeSelf));
		Console.WriteLine("player:    from " + before + " to " + player.transform.position + ", facing " + player.transform.eulerAngles.y);
		Console.WriteLine("hearts:    " + PlayerPrefs.GetInt("currentHealth"));
		Console.WriteLine("coins:     " + GameObject.Find("coinQuantity").GetComponent<Text>().text);
		Console.WriteLine("xp:        " + GameObject.Find("xpQuantity").GetComponent<Text>().text);
		Console.WriteLine("errors:    " + Host.Errors.Count);
		foreach (string e in Host.Errors) Console.WriteLine(e);
		// The exit code reports failure whenever the host logged any error, even if the run itself
		// reached the summary.
		return Host.Errors.Count == 0 ? 0 : 1;
	}

	static void Tap()
	{
		// A tap is a press and release at one point with no movement between them.
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
	}

	static void Swipe(Vector2 from, Vector2 to)
	{
		// The move between press and release is what makes this a drag rather than a tap.
		Host.Mouse(true, from);
		Host.MouseMove(to);
		Host.Mouse(false, to);
	}
}
