// The start: plays the host. It boots the game, goes through the menu into a level and prints
// what the game computed, with every error the stand-in logged.
using System;
using System.Linq;
using UnityEngine;
using UnityHost;

public static class Program
{
	public static int Main()
	{
		Scenes.StartApp();
		Host.Run(1.5f);
		Console.WriteLine("== scene: " + Host.Scene);
		Console.WriteLine("== errors: " + Host.Errors.Count);
		foreach (string e in Host.Errors) Console.WriteLine(e);
		return Host.Errors.Count == 0 ? 0 : 1;
	}
}
