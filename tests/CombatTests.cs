// J12 weapons, J13 enemies, J14 traps and hazards, in a level of the game scene: the player walks
// a lane of the generated maze (cells in a row going +z) and meets what the cells place there.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>
/// Each test starts a fresh app through Level, then goes on with the helpers at the end: Lane picks
/// open cells, Spawn places enemies, Stand moves the player, and Tap or a key press gives input.
/// </summary>
public class CombatTests
{
	[Fact]
	public void J12_a_tap_swings_the_weapon_at_the_enemy_ahead_which_dies_for_xp_and_drops()
	{
		GameObject player = Level(1, true, ("daggerQuantity", 3));
		Assert.Equal("3", Hud("weaponQuantity"));
		cellManager[] lane = Lane(3);
		// The guard comes from enemies2 and stands in the middle cell; the goblin comes from
		// enemies and stands in the far cell.
		enemyBehaviour guard = Spawn(lane[1].enemies2[0], lane[1]), goblin = Spawn(lane[2].enemies[0], lane[2]);
		// This first call only sets the coin baseline; its result is thrown away.
		Coins();
		Stand(player, lane[0]);
		// The player keeps walking +z. The result is ignored, so the swing happens even if 1.45
		// isn't reached within 2 seconds.
		Host.RunUntil(() => Distance(player, guard) < 1.45f, 2);
		Tap();
		// One frame lets the animator flag and the hit material show.
		Host.Frame();
		Assert.True(player.transform.Find("weaponsPos/Dagger").GetComponent<Animator>().GetBool("attack"));
		// The first swing marks the guard with the hit material and uses up one dagger.
		Assert.Equal("hit", guard.models[0].material.name);
		Assert.Equal("2", Hud("weaponQuantity"));
		Host.RunUntil(() => Distance(player, goblin) < 1.45f, 2);
		Tap();
		// The seed is set after the second swing, before the kill's drops come out during the next
		// second.
		Random.seed = 53;
		Host.Run(1);
		// Unity's bool conversion makes a destroyed object false: the guard lives, the goblin is
		// dead.
		Assert.True(guard && !goblin);
		Assert.Equal("1", Hud("weaponQuantity"));
		Assert.Equal(1, PlayerPrefs.GetInt("enemiesKilled"));
		// Exactly one of the prefs enemyId1 to enemyId20 holds 2 after the kill.
		Assert.Equal(1, Enumerable.Range(1, 20).Count(i => PlayerPrefs.GetInt("enemyId" + i) == 2));
		// The player walks over the drops: 5 coins (a coin and an XP each) and a heart (5 XP; health is full).
		Assert.Equal(5, Coins());
		Assert.Equal("5", Hud("coinQuantity"));
		Assert.Null(GameObject.Find("heart(Clone)"));
		// 25 XP = 15 for the kill + 5 for the five coins + 5 for the heart.
		Assert.Equal("25", Hud("xpQuantity"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Chest_weapons_are_equipped_stored_in_a_slot_switched_and_replaced_when_used_up()
	{
		// traveler1 gives the HUD a second weapon slot, slot1.
		GameObject player = Level(1, true, ("traveler1", 1));
		OpenChest(1);
		Assert.Equal("BowIcon", Icon("weaponIcon"));
		Assert.Equal("3", Hud("weaponQuantity"));
		// Taking the dagger while holding the bow moves the bow into slot1.
		OpenChest(0);
		Assert.Equal("DaggerIcon", Icon("weaponIcon"));
		Assert.Equal("BowIcon", Icon("Canvas/hud/slot1/slotIcon"));
		Assert.Equal("Bow", PlayerPrefs.GetString("slot1Id"));
		// A second bow adds its arrows to the stored one, saved for the next level.
		OpenChest(1);
		Assert.Equal("DaggerIcon", Icon("weaponIcon"));
		// 3 stored arrows + 3 new ones = 6.
		Assert.Equal(6, PlayerPrefs.GetInt("slot1Quantity"));
		player.SendMessage("switchWeapon", 1);
		Assert.Equal("BowIcon", Icon("weaponIcon"));
		Assert.Equal("DaggerIcon", Icon("Canvas/hud/slot1/slotIcon"));
		Stand(player, Lane(2)[0]);
		// Six taps spend the arrows 6 → 0, and each tap is checked.
		for (int i = 6; i > 0; i--)
		{
			Tap();
			Assert.Equal(i - 1, PlayerPrefs.GetInt("arrowQuantity"));
		}
		Host.Run(0.1f);
		// The empty bow is replaced by the stored dagger with its 3 uses, and slot1 goes away.
		Assert.Equal("DaggerIcon", Icon("weaponIcon"));
		Assert.Equal("3", Hud("weaponQuantity"));
		Assert.Null(GameObject.Find("Canvas/hud/slot1"));
		// A grill's fish, flipped five times and then taken, is weapon 11 with 20 uses.
		GameObject grill = (GameObject)Object.Instantiate(Cells()[0].grillChest, new Vector3(-10, 0, -10), Quaternion.Euler(0, 0, 0));
		Host.Run(0.3f);
		// Seven taps, about a second apart, take the grill from unopened to handed over.
		for (int i = 0; i < 7; i++)
		{
			grill.SendMessage("callEvent");
			Host.Run(1.05f);
		}
		Assert.Equal("FishIcon", Icon("weaponIcon"));
		Assert.Equal("20", Hud("weaponQuantity"));
		// Taking the fish moves the dagger back into slot1.
		Assert.Equal("DaggerIcon", Icon("Canvas/hud/slot1/slotIcon"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_dagger_switched_away_mid_swing_comes_back_with_its_hit_window_shut()
	{
		// The dagger is in hand with 3 uses; traveler1 gives the slot that holds a mace with 2
		// uses.
		GameObject player = Level(1, true, ("daggerQuantity", 3), ("traveler1", 1), ("slot1Id", "Mace"), ("slot1Quantity", 2));
		GameObject dagger = player.transform.Find("weaponsPos/Dagger").gameObject;
		Tap();
		// The collider is enabled while the swing can hit.
		Assert.True(dagger.GetComponent<BoxCollider>().enabled);
		player.SendMessage("switchWeapon", 1);
		Assert.Equal("MaceIcon", Icon("weaponIcon"));
		// Switching twice brings the dagger back mid-swing. After a second, its collider must be
		// shut.
		player.SendMessage("switchWeapon", 1);
		Host.Run(1);
		Assert.Equal("DaggerIcon", Icon("weaponIcon"));
		Assert.False(dagger.GetComponent<BoxCollider>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Arrows_fly_and_hit_and_a_stuck_one_is_picked_back_up_only_with_archer3()
	{
		// The test runs twice, with archer3 set and then cleared. Each pass starts over through
		// Level.
		foreach (int archer3 in new[] { 1, 0 })
		{
			GameObject player = Level(1, true, ("arrowQuantity", 3), ("archer3", archer3));
			// The last cell has a wall ahead (upCollider), so the arrows stop there and stick.
			cellManager[] lane = Lane(3, l => l[2].upCollider.enabled);
			enemyBehaviour goblin = Spawn(lane[2].enemies[0], lane[2]);
			Stand(player, lane[0]);
			Tap();
			Tap();
			// Two taps spend 2 of the 3 arrows.
			Assert.Equal("1", Hud("weaponQuantity"));
			// Only with archer3 does a stuck arrow come back within 2 seconds. Without it,
			// RunUntil times out and returns false.
			Assert.Equal(archer3 > 0, Host.RunUntil(() => Hud("weaponQuantity") == "2", 2));
			// With no popup, the ?. chain yields null.
			Assert.Equal(archer3 > 0 ? "+1 Arrow" : null, GameObject.Find("Canvas/arrowPopup(Clone)")?.GetComponent<Text>().text);
			Assert.False(goblin);
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void Fire_shots_set_enemies_alight_and_leave_flames_that_burn_them_down()
	{
		GameObject player = Level(1, true, ("fireQuantity", 2));
		cellManager[] lane = Lane(3);
		// The goblin from enemies stands in the middle cell; the ogre from enemies3 stands in the
		// far cell.
		enemyBehaviour goblin = Spawn(lane[1].enemies[0], lane[1]), ogre = Spawn(lane[2].enemies3[0], lane[2]);
		Stand(player, lane[0]);
		Tap();
		Host.Run(1);
		Assert.False(goblin);
		GameObject flames = GameObject.Find("firePatch(Clone)");
		// The flames sit on a whole z value.
		Assert.Equal(0, flames.transform.position.z % 1);
		Host.Run(2.5f);
		Assert.False(ogre);
		Assert.False(flames);
		// Two kills of 15 XP each, plus 1 XP for each coin picked up.
		Assert.Equal((30 + int.Parse(Hud("coinQuantity"))).ToString(), Hud("xpQuantity"));
		Assert.Equal(2, PlayerPrefs.GetInt("enemiesKilled"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Ice_freezes_an_enemy_that_shatters_once_counted()
	{
		GameObject player = Level(1, true, ("iceQuantity", 2));
		// A wall ahead of the last cell stops the shot's flight.
		cellManager[] lane = Lane(3, l => l[2].upCollider.enabled);
		enemyBehaviour goblin = Spawn(lane[1].enemies[0], lane[1]);
		Stand(player, lane[0]);
		Tap();
		// A frozen enemy loses its tag within half a second.
		Assert.True(Host.RunUntil(() => goblin.tag == "Untagged", 0.5f));
		Assert.Equal("ice", goblin.models[0].material.name);
		Host.Run(1);
		Assert.False(goblin);
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		// The frozen goblin's shatter is paid like a kill: 15 XP.
		Assert.Equal("15", Hud("xpQuantity"));
		Assert.Equal(1, PlayerPrefs.GetInt("enemiesKilled"));
		// Left frozen, an enemy shatters after 5 s; one of a boss's never counts.
		Rest(player);
		lane = Lane(2);
		enemyBehaviour left = Spawn(lane[0].enemies[0], lane[0]), minion = Spawn(lane[1].enemies[0], lane[1]);
		// This message makes the minion count for nothing, so the totals below rise by only 15 XP
		// and 1 kill, both from the other enemy.
		minion.SendMessage("sendDeathMessage", null);
		left.SendMessage("gotFrozen");
		minion.SendMessage("gotFrozen");
		// Both enemies live at 4.9 seconds, and both are gone by 5.8.
		Host.Run(4.9f);
		Assert.True(left && minion);
		Host.Run(0.9f);
		Assert.False(left || minion);
		Assert.Equal("30", Hud("xpQuantity"));
		Assert.Equal(2, PlayerPrefs.GetInt("enemiesKilled"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_hammer_rush_is_fast_and_invincible_smashes_what_it_meets_and_ends_after_16_seconds()
	{
		// The hammer in the slot comes up equipped, with sprint1 set.
		GameObject player = Level(1, true, ("sprint1", 1), ("traveler1", 1), ("slot1Id", "Hammer"), ("slot1Quantity", 1));
		Assert.Equal("HammerIcon", Icon("weaponIcon"));
		cellManager[] lane = Lane(3);
		enemyBehaviour goblin = Spawn(lane[1].enemies[0], lane[1]);
		// Breakable wall 3 is switched on at the far cell's floor.
		lane[2].activateBreakableWall(3, lane[2].floor);
		GameObject wall = lane[2].brokenWalls[3];
		Light light = GameObject.Find("playerLight").GetComponent<Light>();
		Color biome = light.color;
		Stand(player, lane[0]);
		float z = player.transform.position.z;
		Tap();
		// In 18 frames at 60 per second (0.3 seconds), the rush covers more than 1.6 units.
		Host.Run(18 / 60f);
		Assert.True(player.transform.position.z - z > 1.6f);
		Assert.NotEqual(biome, light.color);
		// A trap hit during the rush costs nothing: health is still 3 below.
		player.SendMessage("trapHit");
		Host.Run(1.5f);
		Assert.False(goblin);
		// The kill's 15 XP and one for each coin it dropped that the rush ran over.
		Assert.Equal((15 + int.Parse(Hud("coinQuantity"))).ToString(), Hud("xpQuantity"));
		Assert.False(wall);
		Assert.Equal(3, PlayerPrefs.GetInt("currentHealth"));
		Renderer hammer = player.transform.Find("weaponsPos/Hammer/hammerModel").GetComponent<Renderer>();
		// 0.3 + 1.5 + 12.5 = 14.3 seconds have passed. The wait below covers the end of the rush
		// at 16 seconds.
		Host.Run(12.5f, 1 / 30f);
		Assert.True(Host.RunUntil(() => !hammer.enabled, 2));
		Host.Run(2);
		// After the rush, no weapon is held and the light's biome colour is back.
		Assert.Null(GameObject.Find("Canvas/hud/weaponIcon").GetComponent<Image>().sprite);
		Assert.Equal(biome, light.color);
		player.SendMessage("trapHit");
		// Outside the rush, a trap costs one heart.
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_torch_lights_the_way_and_burns_a_charge_every_10_seconds()
	{
		GameObject player = Level(1, true, ("vision1", 1), ("traveler1", 1));
		Light light = GameObject.Find("playerLight").GetComponent<Light>();
		float intensity = light.intensity;
		// The torch is chest weapon 4 and comes with 2 charges.
		OpenChest(4);
		Host.Frame();
		Assert.Equal("2", Hud("weaponQuantity"));
		Assert.Equal(5, light.intensity);
		// While the torch is held, fog is 0.125 and the camera's far clip plane is 12. After the
		// swap below they are back to 0.25 and 6.
		Assert.Equal(new[] { 0.125f, 12 }, new[] { RenderSettings.fogDensity, player.GetComponentInChildren<Camera>().farClipPlane });
		// At 9.9 seconds no charge is spent yet; by 10.1 seconds one is.
		Host.Run(9.9f, 1 / 30f);
		Assert.Equal("2", Hud("weaponQuantity"));
		Host.Run(0.2f);
		Assert.Equal("1", Hud("weaponQuantity"));
		OpenChest(0);
		Assert.Equal(intensity, light.intensity);
		Assert.Equal(new[] { 0.25f, 6 }, new[] { RenderSettings.fogDensity, player.GetComponentInChildren<Camera>().farClipPlane });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Bombs_explode_on_their_fuse_the_mace_breaks_walls_the_dagger_does_not()
	{
		// Each weapon gets a fresh saved level with 2 of it.
		foreach (string weapon in new[] { "bomb", "mace", "dagger" })
		{
			// The wall that shuts a gold chest's dead end (x2z0): the player walks up to it, facing west.
			LootTests.Saved(104, (weapon + "Quantity", 2));
			// The only active breakable wall of the cell at x 6, z 0.
			GameObject wall = At(new Vector3(6, 0, 0)).brokenWalls.Single(w => w.activeSelf);
			Tap();
			// The first tap starts the run; Walk.To then brings the player to the cell at x 4.
			Walk.To(At(new Vector3(4, 0, 0)));
			Tap();
			// At this tap, only the bomb's count drops.
			Assert.Equal(weapon == "bomb" ? "1" : "2", Hud("weaponQuantity"));
			Host.Run(0.5f);
			// At 0.5 seconds only the mace has broken the wall. By 4.1 seconds the bomb's fuse has
			// done so too, while the dagger never does.
			Assert.Equal(weapon == "mace", wall == null);
			Host.Run(3.6f);
			Assert.Equal(weapon != "dagger", wall == null);
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void J13_enemies_roam_once_started_hurt_on_touch_and_a_bump_kills_without_reward()
	{
		// Untapped at level 4, the maze keeps its own enemies.
		GameObject player = Level(4, false);
		enemyBehaviour[] enemies = GameObject.Find("mazeManager").GetComponentsInChildren<enemyBehaviour>();
		// cell is a separate copy that follows each enemy's nearest cell; at stays as the start
		// positions.
		Vector3[] at = enemies.Select(e => e.transform.position).ToArray(), cell = at.ToArray();
		Host.Run(1);
		// No enemy moves during the second before Space.
		Assert.Equal(at, enemies.Select(e => e.transform.position));
		Host.Press(KeyCode.Space);
		// Every frame, each living enemy must lie on a corridor line, with x or z on the 2-unit
		// grid. When its nearest cell changes, the old and new cells must have no wall between
		// them.
		for (int f = 0; f < 240; f++)
		{
			Host.Frame();
			for (int i = 0; i < enemies.Length; i++)
			{
				if (!enemies[i]) continue;
				// For p = (3.2, 0, 4), g = (4, 0, 4); z matches, so the enemy is on a corridor.
				Vector3 p = enemies[i].transform.position, g = new Vector3(Mathf.Round(p.x / 2) * 2, 0, Mathf.Round(p.z / 2) * 2);
				Assert.True(p.x == g.x || p.z == g.z, enemies[i].name + " off the corridor at " + p + " frame " + f);
				if (g != cell[i]) { Assert.True(Open(cell[i], g), enemies[i].name + " went through a wall"); cell[i] = g; }
			}
		}
		// At least one enemy has moved from where it started.
		Assert.Contains(enemies, e => e && e.transform.position != at[System.Array.IndexOf(enemies, e)]);
		foreach (enemyBehaviour e in enemies) if (e) Object.Destroy(e.gameObject);
		Rest(player);
		string xp = Hud("xpQuantity");
		int killed = PlayerPrefs.GetInt("enemiesKilled"), health = PlayerPrefs.GetInt("currentHealth");
		cellManager[] lane = Lane(3, l => l[2].upCollider.enabled);
		enemyBehaviour goblin = Spawn(lane[1].enemies[0], lane[1]);
		Coins();
		Stand(player, lane[0]);
		// The goblin bumps into the player, who stands in its lane.
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("currentHealth") < health, 2));
		Assert.True(GameObject.Find("bloodFader").GetComponent<Image>().color.a > 0.3f);
		// The heart at index health − 1 turns empty: from 3 hearts, heart2.
		Assert.Equal("emptyHeart", GameObject.Find("Canvas/hud/heart" + (health - 1)).GetComponent<Image>().sprite.name);
		Host.Run(1);
		Assert.False(goblin);
		Assert.Equal(xp, Hud("xpQuantity"));
		Assert.Equal(killed, PlayerPrefs.GetInt("enemiesKilled"));
		// The bump kill gives no XP, adds no kill and throws no coins.
		Assert.Equal(0, Coins());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void An_enemy_facing_the_player_shoots_and_its_shot_hurts_or_freezes()
	{
		// Shooter 1 is enemies2[1] and throws a bone; shooter 2 is enemies3[1] and throws frost.
		foreach (int shooter in new[] { 1, 2 })
		{
			GameObject player = Level(0, false);
			cellManager[] lane = Lane(2, l => l[1].upCollider.enabled);
			Spawn(shooter == 1 ? lane[0].enemies2[1] : lane[0].enemies3[1], lane[0]);
			Stand(player, lane[1]);
			Host.Press(KeyCode.Space);
			Host.Run(1.2f);
			// At 1.2 seconds, no shot is flying yet.
			Assert.Null(GameObject.Find(shooter == 1 ? "bone(Clone)" : "frost(Clone)"));
			Host.Run(0.5f);
			// The bone costs one heart. The frost costs none but shows the frozen text.
			Assert.Equal(shooter == 1 ? 2 : 3, PlayerPrefs.GetInt("currentHealth"));
			Assert.Equal(shooter == 2, GameObject.Find("Canvas/frozenText").GetComponent<Text>().enabled);
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void J14_a_trap_hurts_unless_jumped_or_dodged_by_the_trapper_skills()
	{
		GameObject player = Level(1, true);
		// fits calls setTrap on each lane that passes Lane's other checks, until one call returns
		// true.
		cellManager[] lane = Lane(2, l => l[1].setTrap());
		Stand(player, lane[0]);
		Host.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
		Rest(player);
		// The second lane's trap cell must differ from the first one's.
		lane = Lane(2, l => l[1] != lane[1] && l[1].setTrap());
		Stand(player, lane[0]);
		Host.RunUntil(() => player.transform.position.z >= lane[1].transform.position.z - 1, 1);
		// W is pressed when the player is within 1 unit of the trap cell.
		Host.Press(KeyCode.W);
		Host.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
		// The seed makes the skill's roll 33: trapper1 lets it hurt, trapper2 dodges it.
		foreach (string skill in new[] { "trapper1", "trapper2" })
		{
			PlayerPrefs.SetInt(skill, 1);
			Random.seed = 8;
			player.SendMessage("trapHit");
			Host.Run(0.6f);
			// The health must stay 1 after both skills.
			Assert.Equal(1, PlayerPrefs.GetInt("currentHealth"));
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Spikes_slime_and_saws_hurt_and_a_coin_pot_breaks_into_coins()
	{
		// With endure2, health starts at 5, as the first check shows.
		GameObject player = Level(1, true, ("endure2", 1));
		cellManager[] lane = Lane(2, l => l[1].upCollider.enabled);
		Spawn(lane[1].trapEnemies[0], lane[1]);
		Stand(player, lane[0]);
		// Still 5 at 2 seconds, 4 by 2.6.
		Host.Run(2);
		Assert.Equal(5, PlayerPrefs.GetInt("currentHealth"));
		Host.Run(0.6f);
		Assert.Equal(4, PlayerPrefs.GetInt("currentHealth"));
		GameObject ball = null;
		Host.Build(() => ball = Scenes.SlimeBall());
		// The ball is placed 3 up and 3 ahead of the player, then sent the player's position as
		// its target.
		ball = (GameObject)Object.Instantiate(ball, player.transform.position + new Vector3(0, 3, 3), Quaternion.Euler(0, 0, 0));
		ball.SendMessage("getTargetPos", player.transform.position);
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("currentHealth") == 3, 1));
		Host.Run(0.6f);
		lane = Lane(3);
		// trapEnemies[1] is the saw in the middle cell; trapEnemies[2] is the pot in the far cell.
		Spawn(lane[1].trapEnemies[1], lane[1]);
		Spawn(lane[2].trapEnemies[2], lane[2]);
		Coins();
		Transform blade = lane[1].transform.Find("saw(Clone)/blade");
		Vector3 facing = blade.forward;
		Stand(player, lane[0]);
		Host.Run(2);
		Assert.NotEqual(facing, blade.forward);
		Assert.Equal(2, PlayerPrefs.GetInt("currentHealth"));
		int coins = Coins();
		// The pot must give between 5 and 10 coins.
		Assert.InRange(coins, 5, 10);
		Assert.Empty(Host.Errors);
	}

	// ---- the level, its lanes and the player's input ----

	/// <summary>A fresh app in a level of the game scene (currentLevel and prefs as saved); when
	/// tapped, the maze's own enemies are gone and the first tap has started the run.</summary>
	static GameObject Level(int currentLevel, bool tapped, params (string key, object value)[] prefs)
	{
		Scenes.StartApp();
		// The seed is set before the level loads, so the maze comes out the same on every run.
		Random.seed = 11;
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		foreach (var p in prefs)
		{
			// String values are saved as strings; any other value is cast to int, which throws for
			// other types.
			if (p.value is string s) PlayerPrefs.SetString(p.key, s);
			else PlayerPrefs.SetInt(p.key, (int)p.value);
		}
		Host.Frame();
		Application.LoadLevel("game");
		Host.Run(1.5f);
		GameObject player = GameObject.Find("Player");
		if (!tapped) return player;
		// The maze's enemies are removed before Space starts the run.
		foreach (enemyBehaviour e in GameObject.Find("mazeManager").GetComponentsInChildren<enemyBehaviour>()) Object.Destroy(e.gameObject);
		Host.Press(KeyCode.Space);
		Rest(player);
		return player;
	}

	/// <summary>Runs until the player stands still (at a wall).</summary>
	static void Rest(GameObject player)
	{
		Vector3 last;
		// Takes 0.3-second steps until the position stops changing. A player who never stops keeps
		// this loop running.
		do { last = player.transform.position; Host.Run(0.3f); } while (player.transform.position != last);
	}

	/// <summary>
	/// Only cells active in the hierarchy are returned.
	/// </summary>
	static cellManager[] Cells() { return GameObject.Find("mazeManager").GetComponentsInChildren<cellManager>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

	/// <summary>
	/// Matches x and z exactly; returns null when no cell is there.
	/// </summary>
	static cellManager At(Vector3 p) { return Cells().FirstOrDefault(c => c.transform.position.x == p.x && c.transform.position.z == p.z); }

	/// <summary>n cells in a row going +z, with no wall, door or chest between them, all far from
	/// the player, that fit the given test.</summary>
	static cellManager[] Lane(int n, System.Func<cellManager[], bool> fits = null)
	{
		Vector3 player = GameObject.Find("Player").transform.position;
		// Tries start cells ordered by x, then z, and returns the first lane that fits, or null.
		foreach (cellManager c in Cells().OrderBy(c => c.transform.position.x).ThenBy(c => c.transform.position.z))
		{
			cellManager[] lane = new cellManager[n];
			bool ok = true;
			for (int i = 0; i < n && ok; i++)
			{
				lane[i] = At(c.transform.position + new Vector3(0, 0, 2 * i));
				// Cells are 2 units apart. Each one must exist and be more than 9 units from the
				// player, with no up wall on the previous cell and no down wall on this one. Every
				// active collider in it must be a trigger or tagged Terrain or Ground.
				ok = lane[i] != null && Vector3.Distance(lane[i].transform.position, player) > 9 && (i == 0 || !lane[i - 1].upCollider.enabled && !lane[i].downCollider.enabled)
					&& lane[i].GetComponentsInChildren<Collider>().All(k => !k.gameObject.activeInHierarchy || k.isTrigger || k.tag == "Terrain" || k.tag == "Ground");
			}
			if (ok && (fits == null || fits(lane))) return lane;
		}
		return null;
	}

	/// <summary>An enemy (or trap) placed in a cell as cellManager places them.</summary>
	static enemyBehaviour Spawn(GameObject prefab, cellManager cell)
	{
		GameObject e = (GameObject)Object.Instantiate(prefab, new Vector3(cell.transform.position.x, 0, cell.transform.position.z), Quaternion.Euler(0, 0, 0));
		e.transform.parent = cell.transform;
		// One frame lets the new object start.
		Host.Frame();
		// The result is null for a prefab without enemyBehaviour.
		return e.GetComponent<enemyBehaviour>();
	}

	/// <summary>The player, standing still, is put at a cell's middle (still facing +z).</summary>
	static void Stand(GameObject player, cellManager cell) { player.transform.position = new Vector3(cell.transform.position.x, 0, cell.transform.position.z); }

	/// <summary>A copy of a cell's unused chest, tapped open and tapped again to take its weapon; the
	/// seed makes it offer that one.</summary>
	static void OpenChest(int weapon)
	{
		// Any inactive chest is taken as a copy source.
		GameObject unused = Cells().First(c => !c.chest.activeSelf).chest;
		int seed = 0;
		// Tries seeds 1, 2, … until Random.Range picks the wanted index. If seed 3 is the first to
		// draw 1, it is set again before the chest's own draw, so that draw gives 1 too. An index
		// at or beyond the weapon count loops forever.
		do Random.seed = ++seed; while (Random.Range(0, unused.GetComponent<chestManager>().weapons.Length) != weapon);
		// The copy sits at (−10, 0, −10), outside the maze.
		GameObject chest = (GameObject)Object.Instantiate(unused, new Vector3(-10, 0, -10), Quaternion.Euler(0, 0, 0));
		Random.seed = seed;
		chest.SetActive(true);
		Host.Frame();
		// Forces a weapon, opens the chest, waits 1.5 seconds, then takes the weapon.
		chest.SendMessage("forceWeaponSpawn");
		chest.SendMessage("callEvent");
		Host.Run(1.5f);
		chest.SendMessage("callEvent");
	}

	/// <summary>Whether two neighbouring cells have no wall between them.</summary>
	static bool Open(Vector3 a, Vector3 b)
	{
		cellManager from = At(a), to = At(b);
		// Sign gives −1, 0 or 1 on each axis, the direction from a to b.
		return from != null && to != null && Walk.Open(from, to, System.Math.Sign(b.x - a.x), System.Math.Sign(b.z - a.z));
	}

	/// <summary>
	/// Holds the HUD coin count seen by the last call to Coins.
	/// </summary>
	static int hudCoins;

	/// <summary>Coins thrown since the last call: those lying (each counted one is renamed) and
	/// those the player picked up onto the HUD.</summary>
	static int Coins()
	{
		// n starts as the HUD's rise since the last call. Each coin still lying is then renamed so
		// no later call counts it again: a rise from 3 to 5 plus two lying coins gives 4.
		int hud = int.Parse(Hud("coinQuantity")), n = hud - hudCoins;
		hudCoins = hud;
		for (GameObject c; (c = GameObject.Find("coin(Clone)")) != null; n++) c.name = "counted coin";
		return n;
	}

	static void Tap()
	{
		Host.Mouse(true, new Vector2(960, 500));
		Host.Mouse(false, new Vector2(960, 500));
		// Two frames at 60 per second let the tap take effect.
		Host.Run(2 / 60f);
	}

	static float Distance(GameObject a, Component b) { return Vector3.Distance(a.transform.position, b.transform.position); }

	static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	static string Icon(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }
}
