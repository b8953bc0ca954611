// The bonus rooms of the "game" scene, far off the maze: the toad room at x 200 and the survival room
// at x -200, where the entry pipes (portalPipe, survivalPortal) send the player, each with an exit
// pipe back to the maze; and the survival banner on the Canvas, which charges for the survival room.
// Both rooms stay inactive until mazeManager places a pipe and activates its room.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>Builds the rooms, the entry pipe prefabs and the banner, and hands them to mazeManager.</summary>
	static void BonusRooms(mazeManager maze, GameObject canvas)
	{
		maze.portalPipe = PortalPipe();
		maze.survivalPipe = SurvivalPortal();
		maze.toadRoom = ToadRoom();
		maze.survivalRoom = SurvivalRoom();
		SurvivalBanner(canvas);
	}

	/// <summary>The toad pipe a maze corner gets: a tap sends the player to the toad room.</summary>
	static GameObject PortalPipe()
	{
		GameObject pipe = Host.Prefab("portalPipe").Tagged("Event");
		pipe.Box(new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
		pipe.Sound();
		pipe.Add<portalPipe>(p => p.pipeSound = Clip("pipe"));
		return pipe;
	}

	/// <summary>The survival pipe with its shopkeeper: a tap opens the banner, paying sends the player in.</summary>
	static GameObject SurvivalPortal()
	{
		GameObject pipe = Host.Prefab("survivalPortal").Tagged("Event");
		pipe.Box(new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
		pipe.Sound();
		Transform keeper = Obj("shopKeeper", pipe, new Vector3(0, 1, 0.3f)).transform;
		pipe.Add<survivalPortal>(p => { p.forSurvival = true; p.pipeSound = Clip("pipe"); p.shopKeeper = keeper; });
		return pipe;
	}

	/// <summary>The pipe in a room that takes the player back to the entry pipe's cell.</summary>
	static void ExitPipe(GameObject room, Vector3 at, bool forToad)
	{
		GameObject pipe = Obj("exitPipe", room, at).Tagged("Event");
		pipe.Box(new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
		pipe.Sound();
		pipe.Add<portalPipe>(p => { p.exitPipe = true; p.forToad = forToad; p.forSurvival = !forToad; p.pipeSound = Clip("pipe"); });
	}

	/// <summary>A floor (tagged Ground) or wall (tagged Terrain) block of a room, at a local position.</summary>
	static void RoomBlock(GameObject room, string name, Vector3 at, Vector3 size)
	{
		GameObject block = Obj(name, room, at).Tagged(name == "floor" ? "Ground" : "Terrain");
		block.Box(size);
		block.Add<MeshRenderer>();
	}

	/// <summary>The toad room: the player lands at its near end facing the exit pipe; a toad roams it.</summary>
	static GameObject ToadRoom()
	{
		GameObject room = Obj("toadRoom", null, new Vector3(200, 0, 0)).Inactive();
		RoomBlock(room, "floor", new Vector3(0, -1, 2), new Vector3(6, 0.1f, 6));
		RoomBlock(room, "backWall", new Vector3(0, 0, -1), new Vector3(6, 2, 0.1f));
		RoomBlock(room, "farWall", new Vector3(0, 0, 5), new Vector3(6, 2, 0.1f));
		RoomBlock(room, "leftWall", new Vector3(-3, 0, 2), new Vector3(0.1f, 2, 6));
		RoomBlock(room, "rightWall", new Vector3(3, 0, 2), new Vector3(0.1f, 2, 6));
		ExitPipe(room, new Vector3(0, -1, 4), true);
		GameObject toad = (GameObject)Object.Instantiate(Toad(), Vector3.zero, Quaternion.Euler(0, 0, 0));
		toad.name = "toad";
		toad.transform.SetParent(room.transform, false);
		toad.transform.localPosition = new Vector3(2, 0, 2);
		return room;
	}

	/// <summary>The survival room: an arena with a dart plate and the trigger ahead of the landing spot,
	/// two spawners, and the exit pipe in an alcove behind the two-leaf jail door.</summary>
	static GameObject SurvivalRoom()
	{
		GameObject room = Obj("survivalRoom", null, new Vector3(-200, 0, 0)).Inactive();
		RoomBlock(room, "floor", new Vector3(0, -1, 3.25f), new Vector3(6, 0.1f, 8.5f));
		RoomBlock(room, "backWall", new Vector3(0, 0, -1), new Vector3(6, 2, 0.1f));
		RoomBlock(room, "leftWall", new Vector3(-3, 0, 2), new Vector3(0.1f, 2, 6));
		RoomBlock(room, "rightWall", new Vector3(3, 0, 2), new Vector3(0.1f, 2, 6));
		RoomBlock(room, "farWallLeft", new Vector3(-2, 0, 5), new Vector3(2, 2, 0.1f));
		RoomBlock(room, "farWallRight", new Vector3(2, 0, 5), new Vector3(2, 2, 0.1f));
		RoomBlock(room, "alcoveLeft", new Vector3(-1, 0, 6.25f), new Vector3(0.1f, 2, 2.5f));
		RoomBlock(room, "alcoveRight", new Vector3(1, 0, 6.25f), new Vector3(0.1f, 2, 2.5f));
		RoomBlock(room, "alcoveEnd", new Vector3(0, 0, 7.5f), new Vector3(2, 2, 0.1f));
		ExitPipe(room, new Vector3(0, -1, 6.5f), false);

		GameObject manager = Obj("survivalManager", room);
		manager.Sound();
		GameObject[] doors = { JailDoor(room, "jailDoorLeft", -0.5f), JailDoor(room, "jailDoorRight", 0.5f) };
		GameObject[] waves = { Enemy("survivalGoblin"), Enemy("survivalSkeleton"), Enemy("survivalOgre") };
		GameObject[] spawners = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject s = Obj("survivalSpawner" + (i + 1), room, new Vector3(i == 0 ? -2 : 2, 0, 3));
			s.Sound();
			ParticleSystem glow = Obj("spawnParticle", s).Add<ParticleSystem>();
			Transform point = Obj("spawnPoint", s).transform;
			s.Add<survivalSpawner>(p =>
			{
				p.spawnTarget = point; p.enemies = waves; p.survivalManager = manager; p.particle = glow;
				p.spawnSound = Clip("spawn"); p.startSpawnSound = Clip("startSpawn");
			});
			spawners[i] = s;
		}
		Text waveText = Text("waveText", UI("roomCanvas", room, new Vector3(0, 1.5f, 4)));
		waveText.enabled = false;
		manager.Add<survivalManager>(m => { m.jailDoors = doors; m.spawners = spawners; m.waveText = waveText; m.newWaveSound = Clip("newWave"); });

		GameObject trigger = Obj("survivalTrigger", room, new Vector3(0, 0, 2));
		trigger.Box(new Vector3(6, 2, 1), true);
		trigger.Add<survivalTrigger>(t => t.manager = manager);

		// The plate on the floor between the landing spot and the trigger; its two dart shooters in
		// the back wall shoot along the room, over the plate, at the player who walked on.
		GameObject plate = Obj("survivalPressurePlate", room, new Vector3(0, -1, 1));
		plate.Box(new Vector3(1, 0.4f, 1), true);
		plate.Sound();
		GameObject[] darts = { DartSpawner(room, new Vector3(-0.2f, 0, -1), 0), DartSpawner(room, new Vector3(0.2f, 0, -1), 0) };
		plate.Add<survivalPressurePlate>(p => { p.plateSound = Clip("plate"); p.dartSpawners = darts; });
		return room;
	}

	/// <summary>A jail door leaf: shut until survivalManager opens it.</summary>
	static GameObject JailDoor(GameObject room, string name, float x)
	{
		return Gate(room, name, new Vector3(x, 0, 5), new Vector3(1, 2, 0.2f), new Vector3(x < 0 ? -0.5f : 0.5f, 0, 0), false, false);
	}

	/// <summary>A door with bossDoor: its collider (tagged Door) blocks while it is shut, its hinge swings.</summary>
	static GameObject Gate(GameObject parent, string name, Vector3 at, Vector3 size, Vector3 hingeAt, bool autoOpen, bool exitDoor)
	{
		GameObject door = Obj(name, parent, at).Tagged("Door");
		door.Box(size);
		door.Sound();
		GameObject hinge = Obj("hinge", door, hingeAt);
		Obj("bars", hinge, -hingeAt).Add<MeshRenderer>();
		door.Add<bossDoor>(d =>
		{
			d.doorHinge = hinge; d.autoOpen = autoOpen; d.exitDoor = exitDoor;
			d.openSound = Clip("doorOpen"); d.closeSound = Clip("doorClose");
		});
		return door;
	}

	/// <summary>The survival banner under the Canvas: its images and texts show while it asks for 50 coins.</summary>
	static void SurvivalBanner(GameObject canvas)
	{
		GameObject banner = UI("survivalBanner", canvas);
		banner.Sound();
		Image panel = banner.Add<Image>();
		Text title = Text("title", banner);
		Image coin = Image("coinIcon", banner);
		Image yes = Image("acceptButton", banner), no = Image("rejectButton", banner);
		Text yesText = Text("acceptText", yes.gameObject, "OK"), noText = Text("rejectText", no.gameObject, "X");
		banner.Add<survivalBanner>(b =>
		{
			b.images = new[] { panel, coin, yes, no }; b.texts = new[] { title, yesText, noText };
			b.title = title; b.blipSound = Clip("blip");
		});
	}
}
