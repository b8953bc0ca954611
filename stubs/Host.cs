// The host's side of the engine stand-in: what the engine itself does around the game's scripts.
// It registers the scenes (built in code, as no scene files exist), runs the frame loop, feeds in
// a player's input and keeps what was logged. The example and the tests play the host through it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
	public static class Host
	{
		/// <summary>Registers the builder of a scene; Application.LoadLevel(name) runs it.</summary>
		public static void Register(string scene, Action build)
		{
			if (!Runtime.sceneOrder.Contains(scene)) Runtime.sceneOrder.Add(scene);
			Runtime.scenes[scene] = build;
		}

		/// <summary>Forgets every object, save, log and queued input, as a fresh start of the app;
		/// registered scenes stay.</summary>
		public static void Reset()
		{
			Runtime.Reset();
			Input.queued.Clear(); Input.held.Clear(); Input.nextTouches.Clear(); GUI.clicked.Clear();
			Application.openedURLs.Clear(); Application.quit = false;
			Application.systemLanguage = SystemLanguage.English;
			Application.targetFrameRate = -1;
			GameServices.sent.Clear();
		}

		/// <summary>Loads a scene now, as the app's start does with its first scene.</summary>
		public static void Load(string scene) { Runtime.LoadNow(scene); }

		/// <summary>Builds objects as a scene file would hold them: Awake and OnEnable come after.</summary>
		public static void Build(Action build) { Runtime.Build(build); }

		/// <summary>A prefab: an object outside the scene, which only Instantiate brings in; ui gives
		/// it a RectTransform.</summary>
		public static GameObject Prefab(string name, bool ui = false)
		{
			GameObject go = new GameObject(name, ui);
			go.asset = true;
			// A scene's prefabs go with the scene; those the host makes outside a scene stay.
			go.keepOnLoad = Runtime.building == 0;
			return go;
		}

		/// <summary>A UI object, whose transform is a RectTransform.</summary>
		public static GameObject UIObject(string name) { return new GameObject(name, true); }

		public static void Frame(float dt = 1f / 60f) { Runtime.Frame(dt); }

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Runtime.Frame(dt);
		}

		/// <summary>Runs frames until the condition holds or the time is up; tells which.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < maxSeconds; t += dt)
			{
				if (done()) return true;
				Runtime.Frame(dt);
			}
			return done();
		}

		public static string Scene { get { return Application.loadedLevelName; } }
		public static IReadOnlyList<string> Log { get { return Runtime.log; } }
		/// <summary>Every error and exception that was logged.</summary>
		public static IReadOnlyList<string> Errors { get { return Runtime.errors; } }
		public static IReadOnlyList<string> OpenedURLs { get { return Application.openedURLs; } }
		public static bool QuitCalled { get { return Application.quit; } }

		// ---- input: each call takes effect in the next frame ----

		/// <summary>A key goes down in the next frame and up in the one after.</summary>
		public static void Press(KeyCode key) { Input.queued.Add((true, Input.Name(key), null)); Input.queued.Add((false, Input.Name(key), null)); }
		/// <summary>A named button (as "Play" or "Touchpad") is pressed and released.</summary>
		public static void Button(string name) { Input.queued.Add((true, "button " + name, null)); Input.queued.Add((false, "button " + name, null)); }

		/// <summary>The left mouse button (or a one-finger touch) goes down or up at a screen point.</summary>
		public static void Mouse(bool down, Vector2 position) { Input.queued.Add((down, "mouse0", position)); }
		/// <summary>The mouse (or finger) moves to a screen point in a frame of its own.</summary>
		public static void MouseMove(Vector2 position) { Input.queued.Add((null, "mouse0", position)); }

		/// <summary>A touch in the next frame.</summary>
		public static void Touch(TouchPhase phase, Vector2 position) { Input.nextTouches.Add(new Touch { phase = phase, position = position }); }

		/// <summary>A click on the immediate-mode GUI button with that label.</summary>
		public static void ClickGUI(string label) { GUI.clicked.Add(label); }
	}
}
