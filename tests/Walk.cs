// The player's way through a level: the shortest way along open sides to a cell, walked with the
// keys a player presses (A and D turn at the next cell, S turns round), nothing moved by hand.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

static class Walk
{
	static GameObject Player { get { return GameObject.Find("Player"); } }

	static Dictionary<(int, int), cellManager> Maze()
	{
		return GameObject.Find("mazeManager").GetComponentsInChildren<cellManager>().Where(c => c.gameObject.activeInHierarchy)
			.ToDictionary(Key);
	}

	static int R(float v) { return (int)System.Math.Round(v); }

	static (int, int) Key(cellManager c) { return (R(c.transform.position.x / 2), R(c.transform.position.z / 2)); }

	/// <summary>Whether the player can pass from a cell to its neighbour one step (dx, dz) away.</summary>
	internal static bool Open(cellManager a, cellManager b, int dx, int dz)
	{
		if (dx == 1) return !a.rightCollider.enabled && !b.leftCollider.enabled;
		if (dx == -1) return !a.leftCollider.enabled && !b.rightCollider.enabled;
		if (dz == 1) return !a.upCollider.enabled && !b.downCollider.enabled;
		return !a.downCollider.enabled && !b.upCollider.enabled;
	}

	/// <summary>The cells from one to the other along open sides, both included.</summary>
	internal static List<(int, int)> Path((int, int) from, (int, int) to)
	{
		var maze = Maze();
		var back = new Dictionary<(int, int), (int, int)> { [from] = from };
		var next = new Queue<(int, int)>(new[] { from });
		while (next.Count > 0 && !back.ContainsKey(to))
		{
			var c = next.Dequeue();
			foreach (var (dx, dz) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
			{
				var n = (c.Item1 + dx, c.Item2 + dz);
				if (maze.TryGetValue(n, out cellManager nc) && !back.ContainsKey(n) && Open(maze[c], nc, dx, dz)) { back[n] = c; next.Enqueue(n); }
			}
		}
		Assert.True(back.ContainsKey(to), "no way to " + to);
		var path = new List<(int, int)> { to };
		while (path[0] != from) path.Insert(0, back[path[0]]);
		return path;
	}

	/// <summary>Walks the started player to the cell; he stops there, before what stands in it (a chest,
	/// the exit, a prisoner) or before what stands in his way (a door, a chest).</summary>
	internal static void To(cellManager target, float maxSeconds = 40)
	{
		var goal = Key(target);
		GameObject player = Player;
		(int, int)? decidedAt = null;
		Vector3 last = Vector3.one * -999, lastAngles = last;
		int still = 0;
		for (float t = 0; t < maxSeconds; t += 1 / 60f)
		{
			Vector3 p = player.transform.position, angles = player.transform.eulerAngles;
			float yaw = (float)System.Math.Round(angles.y / 90) * 90 % 360;
			Vector3 f = Quaternion.Euler(0, yaw, 0) * new Vector3(0, 0, 1);
			int fx = R(f.x), fz = R(f.z);
			// The next cell centre he reaches (or stands on) along his facing.
			float u = p.x * fx + p.z * fz, ahead = 2 * (float)System.Math.Ceiling(u / 2 - 1e-3f) - u;
			var centre = (R((p.x + fx * ahead) / 2), R((p.z + fz * ahead) / 2));
			still = p == last && angles == lastAngles ? still + 1 : 0;
			last = p; lastAngles = angles;
			if (still == 10) decidedAt = null;
			if (still > 3 && centre == goal) return;
			if (still > 3)
			{
				// Stopped before something on his way: there he is; or he turns round.
				var at = ahead > 0.5f ? (centre.Item1 - fx, centre.Item2 - fz) : centre;
				if (Path(at, goal)[1] == (at.Item1 + fx, at.Item2 + fz)) return;
				if (still == 5 && ahead > 0.5f) Host.Press(KeyCode.S);
			}
			if (ahead < 1 - 1e-3f && decidedAt != centre && centre != goal)
			{
				// Once a cell: the way on from the next centre, and the key for a turn there.
				decidedAt = centre;
				List<(int, int)> path = Path(centre, goal);
				int dx = path[1].Item1 - centre.Item1, dz = path[1].Item2 - centre.Item2;
				if (dx != fx || dz != fz)
				{
					if (dx == -fx && dz == -fz) Host.Press(KeyCode.S);
					else Host.Press(dx == fz && dz == -fx ? KeyCode.D : KeyCode.A);
				}
			}
			Host.Frame();
		}
		Assert.Fail("the player, at " + player.transform.position + ", did not reach " + target.name);
	}
}
