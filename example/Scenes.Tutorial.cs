// The "tutorial" scene: a fixed corridor (no generated maze; mazeManager runs with tutorial set),
// the Player and Canvas of a level, tutorialManager with its hint graphics, the trigger zones that
// start and stop each hint, two tutorial chests, a tutorial trap and the exit. Triggers sit on
// layer 2 so the player's rays pass through them, as the traps do.
//
//   x:  -4     -2      0      2      4      6      8
//   z=4                                           [hammer chest, lastChest]
//   z=2 [chest] chest [left] [trap] (trap)  [map]  [ T ]
//   z=0                [start]                    [exit]
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	public static void Tutorial()
	{
		Leaderboard();
		GameObject canvas = Canvas();
		canvas.transform.Find("fader").GetComponent<faderManager>().autoFadeIn = true;
		GameObject player = Player(canvas);
		player.GetComponent<playerControls>().canStart = true;
		player.GetComponent<dpadControls>().canStart = true;
		player.GetComponent<weaponsManager>().tutorial = true;
		Obj("mapCamera", null, new Vector3(4, 20, 2)).Add<Camera>().gameObject.Add<mapManager>();

		GameObject maze = Obj("mazeManager");
		maze.Add<mazeManager>(m => m.tutorial = true);
		TutorialCell(maze, 0, 0, "u");
		TutorialCell(maze, 0, 2, "dlr");
		TutorialCell(maze, -2, 2, "lr");
		GameObject chestCell = TutorialCell(maze, -4, 2, "r");
		TutorialCell(maze, 2, 2, "lr");
		GameObject trapCell = TutorialCell(maze, 4, 2, "lr");
		TutorialCell(maze, 6, 2, "lr");
		TutorialCell(maze, 8, 2, "lud");
		GameObject hammerCell = TutorialCell(maze, 8, 4, "d");
		GameObject exitCell = TutorialCell(maze, 8, 0, "u");
		TutorialChest(chestCell, false);
		TutorialChest(hammerCell, true);
		GameObject trap = Trap(trapCell);
		trap.SetActive(true);
		trap.GetComponent<trapManager>().tutorial = true;
		cellManager exit = exitCell.GetComponent<cellManager>();
		exit.tutorialExit = true;
		exit.exit = Exit(exitCell);
		exit.exit.SetActive(true);

		GameObject manager = Obj("tutorialManager");
		GameObject Hint(string name)
		{
			GameObject hint = Image(name, canvas).gameObject;
			hint.Add<uiMoveFade>(f => { f.endPos = new Vector2(0, 100); f.endScale = 1.25f; });
			return hint;
		}
		GameObject Direction(int n, bool on)
		{
			GameObject arrow = Obj("direction" + n, manager);
			arrow.Add<MeshRenderer>();
			arrow.SetActive(on);
			return arrow;
		}
		GameObject back = TutorialTrigger("back", manager, new Vector3(-3, 0, 2), true, true).gameObject.Inactive();
		manager.Add<tutorialManager>(t =>
		{
			t.leftArrow = Hint("leftArrow"); t.rightArrow = Hint("rightArrow"); t.downArrow = Hint("downArrow");
			t.upArrow = Hint("upArrow"); t.mapArrow = Hint("mapArrow"); t.tap = Hint("tap");
			t.direction1 = Direction(1, false); t.direction2 = Direction(2, false); t.direction3 = Direction(3, true);
			t.direction4 = Direction(4, true); t.direction5 = Direction(5, false); t.direction6 = Direction(6, true);
			t.backTrigger = back; t.txt = Text("tutorialText", canvas);
		});
		TutorialTrigger("left", manager, new Vector3(0, 0, 2), true, true);
		TutorialTrigger("chest", manager, new Vector3(-2, 0, 2), false, false, 0.8f);
		TutorialTrigger("trap", manager, new Vector3(2, 0, 2), true, true);
		TutorialTrigger("map", manager, new Vector3(6, 0, 2), false, false);
		TutorialTrigger("lastChest", manager, new Vector3(8, 0, 3), false, false);
		TutorialTrigger("exit", manager, new Vector3(8, 0, 0.5f), false, false);
	}

	/// <summary>A fixed cell at (x, z); open names its open sides (l -x, r +x, u +z, d -z). Closed
	/// sides get a wall with its collider; open sides keep no collider, which is how activateMap tells
	/// them in the tutorial.</summary>
	static GameObject TutorialCell(GameObject maze, int x, int z, string open)
	{
		GameObject cell = Obj("x" + x + "z" + z, maze, new Vector3(x, -1, z));
		GameObject floor = Obj("floor", cell).Tagged("Ground");
		floor.Box(new Vector3(2, 0.1f, 2));
		floor.Add<MeshRenderer>();
		Collider Side(string side, Vector3 at, Vector3 size)
		{
			if (open.Contains(side.Substring(0, 1))) return null;
			GameObject wall = Obj(side + "Wall", cell, at).Tagged("Terrain");
			wall.Add<MeshRenderer>();
			return wall.Box(size);
		}
		GameObject[] map = new GameObject[4];
		for (int i = 0; i < 4; i++) { map[i] = Obj("mapWall" + i, cell, new Vector3(0, 5, 0)).Inactive(); map[i].Add<MeshRenderer>(); }
		GameObject square = Obj("mapSquare", cell, new Vector3(0, 5, 0)).Inactive();
		square.Add<MeshRenderer>();
		cell.Add<cellManager>(c =>
		{
			c.tutorial = true; c.floor = floor; c.mapWalls = map; c.mapCrystal = square;
			c.leftCollider = Side("left", new Vector3(-1, 1, 0), new Vector3(0.1f, 2, 2));
			c.rightCollider = Side("right", new Vector3(1, 1, 0), new Vector3(0.1f, 2, 2));
			c.upCollider = Side("up", new Vector3(0, 1, 1), new Vector3(2, 2, 0.1f));
			c.downCollider = Side("down", new Vector3(0, 1, -1), new Vector3(2, 2, 0.1f));
		});
		return cell;
	}

	/// <summary>A chest of the game's make with a tutorial flag: the dagger chest or the hammer one.</summary>
	static void TutorialChest(GameObject cell, bool hammer)
	{
		GameObject chest = Chest(cell);
		chest.SetActive(true);
		chestManager c = chest.GetComponent<chestManager>();
		c.tutorial = !hammer; c.tutorialHammer = hammer;
	}

	/// <summary>A hint zone: entering starts its hint; with ends, leaving stops it.</summary>
	static tutorialTrigger TutorialTrigger(string type, GameObject manager, Vector3 at, bool ends, bool swipe, float size = 1)
	{
		GameObject zone = Obj(type + "Trigger", null, at);
		zone.layer = 2;
		zone.Box(new Vector3(size, 2, size), true);
		return zone.Add<tutorialTrigger>(t => { t.starts = true; t.ends = ends; t.triggerType = type; t.manager = manager; t.dpadAffected = swipe; });
	}
}
