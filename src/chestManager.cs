/*
 * Runs one treasure chest. Start picks an unlocked weapon index, applies the normal model, enables
 * the collider after a short wait and restores an already-opened state from PlayerPrefs. The first
 * callEvent opens the lid, saves the chest as opened and starts spawnRewards, which throws coins
 * and possibly a key and a heart, then shows either a weapon or the quest book. A later callEvent
 * hands the shown weapon to the player's weaponsManager or opens the book. Update animates the
 * lid, the rising weapon and the book from the open, showReward and showBook flags, which share
 * one dropTime counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class chestManager : MonoBehaviour
{
	/// <summary>
	/// spawnRewards uses index 0 as the coin prefab, 1 as the key and 2 as the heart.
	/// </summary>
	public GameObject[] rewards;

	/// <summary>
	/// An index into this array is the drop choice passed to weaponsManager.updateWeaponChoice, and
	/// each entry's object is shown or hidden by setReward.
	/// </summary>
	public chestWeapon[] weapons;

	public GameObject questBook;

	/// <summary>
	/// Index 0 is the normal look and index 1 the gold look set by setGoldChest; updateChestType
	/// ignores indices past the end.
	/// </summary>
	public chestModels[] types;

	public GameObject bottom;

	public GameObject top;

	public Transform chestHinge;

	public AudioClip openSound;

	public AudioClip rewardSound;

	public bool tutorial;

	public bool tutorialHammer;

	public bool bossChest;

	public GameObject bossSpawner;

	public bool debugQuests;

	private bool open;

	private float goTime;

	/// <summary>
	/// Stays -1 until setReward sets it, which happens before showReward lets Update index weapons
	/// with it.
	/// </summary>
	private int dropChoice = (-1);

	private bool showReward;

	/// <summary>
	/// The weapon and book animations share this counter, and setReward, setQuest and putAwayItem
	/// reset it.
	/// </summary>
	private float dropTime;

	/// <summary>
	/// Becomes true only after the 0.25 s wait in setReward or setQuest, so the opening tap cannot
	/// also grab.
	/// </summary>
	private bool canGrabReward;

	private bool isGoldChest;

	private int randItem;

	private bool showBook;

	private bool forcingWeapon;

	private bool forcingQuest;

	private RaycastHit hit;

	private int chestNum;

	public chestManager() : base()
	{
	}

	public virtual IEnumerator Start()
	{
		transform.name = "chest";
		randItem = getValidWeapon();
		isGoldChest = false;
		updateChestType(0);
		yield return new WaitForSeconds(0.25f);
		GetComponent<BoxCollider>().enabled = true;
		// Tutorial and boss chests keep chestNum at 0, so spawnRewards writes their state under
		// "chestId0".
		if (!tutorial && !tutorialHammer && !bossChest)
		{
			setupChestId();
		}
		// If a boss death is recorded, the boss chest starts open with nothing to grab.
		if (bossChest && PlayerPrefs.GetInt("bossDead") > 0)
		{
			open = true;
			canGrabReward = false;
			goTime = 0f;
		}
	}

	/// <summary>
	/// A stored value of 2 means the chest was opened earlier: the lid opens, no reward appears and
	/// the parent's map square turns yellow. Without a mazeManager object, chestNum stays 0.
	/// </summary>
	public virtual void setupChestId()
	{
		GameObject mazeManagerObject = GameObject.Find("mazeManager");
		if (mazeManagerObject)
		{
			chestNum = mazeManagerObject.GetComponent<mazeManager>().getChestId();
			if (PlayerPrefs.GetInt("chestId" + chestNum.ToString()) == 2)
			{
				open = true;
				canGrabReward = false;
				goTime = 0f;
				if (transform.parent != null)
				{
					transform.parent.BroadcastMessage("activateMapSquare", Color.yellow, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// Draws random indices until one is unlocked, meaning an empty playerPref or a stored value
	/// above 0. Boss chests also reject "vision1". With three weapons and only index 0 unlocked, it
	/// loops until 0 is drawn.
	/// </summary>
	public virtual int getValidWeapon()
	{
		int result = default(int);
		bool found = false;
		while (!found)
		{
			result = UnityEngine.Random.Range(0, weapons.Length);
			bool unlocked = weapons[result].playerPref == string.Empty || PlayerPrefs.GetInt(weapons[result].playerPref) > 0;
			if (unlocked && (!bossChest || weapons[result].playerPref != "vision1"))
			{
				found = true;
			}
		}
		return result;
	}

	/// <summary>
	/// The 0.1 s wait lets this apply after Start, which resets isGoldChest and the model to type 0
	/// before its first yield.
	/// </summary>
	public virtual IEnumerator setGoldChest()
	{
		yield return new WaitForSeconds(0.1f);
		isGoldChest = true;
		updateChestType(1);
	}

	public virtual void updateChestType(int type)
	{
		if (type < types.Length)
		{
			bottom.GetComponent<MeshFilter>().mesh = types[type].chestBottomModel;
			bottom.GetComponent<Renderer>().material = types[type].chestBottomMaterial;
			top.GetComponent<MeshFilter>().mesh = types[type].chestTopModel;
			top.GetComponent<Renderer>().material = types[type].chestTopMaterial;
		}
	}

	public virtual void Update()
	{
		if (open)
		{
			// goTime grows by 1.25 per second and LerpAngle clamps its factor at 1, so the lid
			// reaches 80 degrees after about 0.8 s.
			goTime += Time.deltaTime * 1.25f;
			Vector3 eulerAngles = chestHinge.eulerAngles;
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x, 80f, goTime);
			chestHinge.eulerAngles = eulerAngles;
		}
		if (showReward)
		{
			// The weapon eases toward local height 1.4 while spinning 90 degrees per second.
			dropTime += Time.deltaTime * 0.5f;
			Vector3 localPosition = weapons[dropChoice].@object.transform.localPosition;
			localPosition.y = Mathf.Lerp(localPosition.y, 1.4f, dropTime);
			weapons[dropChoice].@object.transform.localPosition = localPosition;
			Vector3 eulerAngles = weapons[dropChoice].@object.transform.eulerAngles;
			eulerAngles.y = eulerAngles.y + Time.deltaTime * 90f;
			weapons[dropChoice].@object.transform.eulerAngles = eulerAngles;
		}
		// Unless the book is shown, any assigned book sinks toward -0.2. That branch also adds to
		// dropTime, so with a book present a rising weapon's factor grows at 1 per second instead
		// of 0.5.
		if (showBook)
		{
			dropTime += Time.deltaTime * 0.5f;
			Vector3 localPosition = questBook.transform.localPosition;
			localPosition.y = Mathf.Lerp(localPosition.y, 1.4f, dropTime);
			questBook.transform.localPosition = localPosition;
		}
		else if (questBook)
		{
			dropTime += Time.deltaTime * 0.5f;
			Vector3 localPosition = questBook.transform.localPosition;
			localPosition.y = Mathf.Lerp(localPosition.y, -0.2f, dropTime);
			questBook.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Only opens the chest and never grabs, because it does nothing once open is set.
	/// </summary>
	public virtual void autoCallEvent()
	{
		if (!open)
		{
			callEvent();
		}
	}

	public virtual void callEvent()
	{
		if (!open)
		{
			if (transform.parent != null)
			{
				transform.parent.BroadcastMessage("activateMapSquare", Color.yellow, SendMessageOptions.DontRequireReceiver);
			}
			open = true;
			GetComponent<AudioSource>().PlayOneShot(openSound);
			StartCoroutine_Auto(spawnRewards());
		}
		else if (canGrabReward)
		{
			// Grabbing gives 6 of the weapon from a gold chest and 3 otherwise. It then hides
			// every weapon and disables this component so Update stops.
			if (!showBook)
			{
				int quantity = 0;
				if (isGoldChest)
				{
					quantity = 6;
				}
				else
				{
					quantity = 3;
				}
				GameObject.Find("Player").GetComponent<weaponsManager>().updateWeaponChoice(dropChoice, quantity);
				canGrabReward = false;
				for (int i = 0; i < weapons.Length; i++)
				{
					weapons[i].@object.SetActive(false);
				}
				enabled = false;
			}
			else
			{
				// putAwayItem later clears showBook and canGrabReward, after which taps do
				// nothing.
				questBook.SendMessage("openBook");
			}
		}
	}

	public virtual IEnumerator spawnRewards()
	{
		// Saved at once so that setupChestId restores this chest as opened on reload.
		PlayerPrefs.SetInt("chestId" + chestNum.ToString(), 2);
		Debug.Log("更新宝箱" + chestNum + ": " + PlayerPrefs.GetInt("chestId" + chestNum.ToString()));
		GetComponent<AudioSource>().PlayOneShot(rewardSound);
		// A boss chest gives only its weapon, with no coins, experience, key, heart or quest, and
		// tells the spawner it was opened.
		if (bossChest)
		{
			StartCoroutine_Auto(setReward(randItem));
			if (bossSpawner)
			{
				bossSpawner.SendMessage("chestOpened", SendMessageOptions.DontRequireReceiver);
			}
			yield break;
		}

		GameObject uiManager = GameObject.Find("uiManager");
		if (uiManager)
		{
			uiManager.SendMessage("addExperience", 20, SendMessageOptions.DontRequireReceiver);
		}

		// Each looter pref adds 5 per point. With looter1 at 1 the bonus is 5, so a normal chest
		// gives Range(10, 16), which is 10 to 15 coins.
		int lootBonus = PlayerPrefs.GetInt("looter1") * 5 + PlayerPrefs.GetInt("looter2") * 5 + PlayerPrefs.GetInt("looter3") * 5;
		// The integer Range excludes its upper bound, so without a bonus a normal chest gives 5 to
		// 10 coins and a gold chest 15 to 30.
		int coinCount = isGoldChest ? UnityEngine.Random.Range(15 + lootBonus, 31 + lootBonus) : UnityEngine.Random.Range(5 + lootBonus, 11 + lootBonus);
		if (tutorial)
		{
			coinCount = 30;
		}
		if (tutorialHammer)
		{
			coinCount = 0;
		}
		for (int i = 0; i < coinCount; i++)
		{
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0.25f, UnityEngine.Random.Range(-0.15f, 0.15f));
			GameObject coin = (GameObject)UnityEngine.Object.Instantiate(rewards[0], transform.position + offset, transform.rotation);
			// Each coin ignores the chest's collider, and the coins come out one every 0.05 s.
			Physics.IgnoreCollision(coin.GetComponent<BoxCollider>(), GetComponent<BoxCollider>());
			coin.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(100, 200), UnityEngine.Random.Range(-50, 50));
			yield return new WaitForSeconds(0.05f);
		}

		// A gold chest rolls 0, so it drops a key whenever keyChance is above 0. The locksmith
		// checks run in ascending order, so the highest owned level sets the chance, for example
		// 30 gives a 30 in 100 hit.
		int keyRoll = isGoldChest ? 0 : UnityEngine.Random.Range(0, 100);
		int keyChance = 20;
		if (PlayerPrefs.GetInt("locksmith1") > 0)
		{
			keyChance = 30;
		}
		if (PlayerPrefs.GetInt("locksmith2") > 0)
		{
			keyChance = 40;
		}
		if (PlayerPrefs.GetInt("locksmith3") > 0)
		{
			keyChance = 50;
		}
		if (tutorialHammer)
		{
			keyChance = 0;
		}
		if (keyRoll < keyChance)
		{
			GameObject key = (GameObject)UnityEngine.Object.Instantiate(rewards[1], transform.position, transform.rotation);
			key.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(150, 300), UnityEngine.Random.Range(-50, 50));
			yield return new WaitForSeconds(0.05f);
		}

		// The heart follows the same rule as the key, with the healer prefs setting the chance.
		int heartRoll = isGoldChest ? 0 : UnityEngine.Random.Range(0, 100);
		int heartChance = 20;
		if (PlayerPrefs.GetInt("healer1") > 0)
		{
			heartChance = 30;
		}
		if (PlayerPrefs.GetInt("healer2") > 0)
		{
			heartChance = 40;
		}
		if (PlayerPrefs.GetInt("healer3") > 0)
		{
			heartChance = 50;
		}
		if (tutorialHammer)
		{
			heartChance = 0;
		}
		if (heartRoll < heartChance)
		{
			GameObject heart = (GameObject)UnityEngine.Object.Instantiate(rewards[2], transform.position, transform.rotation);
			heart.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(150, 300), UnityEngine.Random.Range(-50, 50));
			yield return new WaitForSeconds(0.05f);
		}

		// Tutorial chests end with a fixed weapon index and never offer a quest.
		if (tutorial || tutorialHammer)
		{
			if (tutorial)
			{
				StartCoroutine_Auto(setReward(0));
			}
			if (tutorialHammer)
			{
				StartCoroutine_Auto(setReward(2));
			}
			yield break;
		}

		GameObject questManagerObject = GameObject.Find("questManager");
		// A quest is offered only when a questManager exists and no quest is active, and then with
		// a roll of 0 out of 0 to 3, a 1 in 4 chance.
		if (questManagerObject && !questManagerObject.GetComponent<questManager>().checkQuestActive())
		{
			int questRoll = UnityEngine.Random.Range(0, 4);
			if (forcingQuest)
			{
				questRoll = 0;
				Debug.Log("Should be forcing the quest");
			}
			// This runs after the forced quest, so it overrides it; 4 never matches 0. It also
			// re-rolls randItem until it is not 2.
			if (forcingWeapon)
			{
				questRoll = 4;
				Debug.Log("Should be forcing the weapon that is NOT a hammer");
				while (randItem == 2)
				{
					randItem = getValidWeapon();
				}
			}
			if (questRoll == 0)
			{
				StartCoroutine_Auto(setQuest());
			}
			else
			{
				StartCoroutine_Auto(setReward(randItem));
			}
		}
		else
		{
			StartCoroutine_Auto(setReward(randItem));
		}
	}

	/// <summary>
	/// Shows only the chosen weapon, then after 0.25 s starts its rise and allows the grab.
	/// </summary>
	public virtual IEnumerator setReward(int type)
	{
		dropChoice = type;
		int i = 0;
		while (i < weapons.Length)
		{
			if (i == dropChoice)
			{
				weapons[i].@object.SetActive(true);
			}
			else
			{
				weapons[i].@object.SetActive(false);
			}
			i++;
		}
		yield return new WaitForSeconds(0.25f);
		showReward = true;
		dropTime = 0f;
		canGrabReward = true;
	}

	public virtual IEnumerator setQuest()
	{
		questBook.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		showBook = true;
		dropTime = 0f;
		canGrabReward = true;
	}

	/// <summary>
	/// Update's else branch then sinks the book, and a later callEvent does nothing because
	/// canGrabReward is false.
	/// </summary>
	public virtual void putAwayItem()
	{
		showBook = false;
		canGrabReward = false;
		dropTime = 0f;
	}

	public virtual void getBossSpawner(GameObject other)
	{
		bossSpawner = other;
	}

	/// <summary>
	/// Destroys the weapon objects and closes the grab, so a later tap on this chest gives nothing.
	/// </summary>
	public virtual void beatBoss()
	{
		if (bossChest)
		{
			showReward = false;
			canGrabReward = false;
			for (int i = 0; i < weapons.Length; i++)
			{
				UnityEngine.Object.Destroy(weapons[i].@object);
				Debug.Log("should have destroyed weapons");
			}
			open = true;
		}
	}

	/// <summary>
	/// The flag is read only in spawnRewards, so it must be set before the chest opens.
	/// </summary>
	public virtual void forceWeaponSpawn()
	{
		forcingWeapon = true;
		Debug.Log("Chest forcing weapon spawn!", gameObject);
	}

	public virtual void forceQuestSpawn()
	{
		forcingQuest = true;
		Debug.Log("Chest forcing quest spawn!", gameObject);
	}

	public virtual void Main()
	{
	}
}
