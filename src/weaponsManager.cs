/*
 * Keeps the player's weapons, with quantities saved in PlayerPrefs and two storage slots. Start
 * restores the slots and quantities. updateWeaponChoice equips a picked-up or switched weapon and
 * stores the one it replaces. callEvent uses and consumes the equipped weapon. updateWeapons
 * matches objects, UI and saves to the equipped flags after each change. The hammer at index 2 is
 * a timed invincible state run from Update, and the torch fires callEvent by itself every ten
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class weaponsManager : MonoBehaviour {
	public weapon[] weapons;
	public AudioClip equipSound;
	public bool tutorial;
	private bool hitObj;
	/// <summary>
	/// Seconds left in hammer state; Update only counts it down while usingHammer and weapons[2] is
	/// equipped.
	/// </summary>
	private float hammerTime;
	private bool usingHammer;
	/// <summary>
	/// Slots mirror the slot1Id/slot1Quantity and slot2 prefs; a quantity of 0 means empty whatever
	/// the id holds.
	/// </summary>
	private storageSlot slot1;
	private storageSlot slot2;
	private bool usingTorch;
	private float torchCounter;
	private bool startedAnim;
	/// <summary>
	/// Set by switchWeapon so a hammer taken from a slot is not given an extra charge; cleared at
	/// the end of updateWeaponChoice.
	/// </summary>
	private bool fromSwitch;
	private bool canUse = true;
	/// <summary>
	/// Slot that tvosWeaponSwitch pulls next when both travelers are owned; alternates 1, 2, 1.
	/// </summary>
	private int tvosSwitch = 1;

	void Start () {
		slot1 = new storageSlot();
		slot2 = new storageSlot();
		slot1.quantity = 0;
		slot2.quantity = 0;
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		slot1.id = PlayerPrefs.GetString("slot1Id");
		slot1.quantity = PlayerPrefs.GetInt("slot1Quantity");
		slot2.id = PlayerPrefs.GetString("slot2Id");
		slot2.quantity = PlayerPrefs.GetInt("slot2Quantity");
		// Both slot icons are cleared first and redrawn only when a weapon name matches a slot id
		// with a positive quantity.
		setUI.updateSlots(0, -1);
		setUI.updateSlots(1, -1);
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].name == slot1.id && slot1.quantity > 0) {
				setUI.updateSlots(0, i);
			}
			if (weapons[i].name == slot2.id && slot2.quantity > 0) {
				setUI.updateSlots(1, i);
			}
			// On level 0, each weapon's saved quantity is zeroed before being read back.
			if (PlayerPrefs.GetInt("currentLevel") == 0) {
				PlayerPrefs.SetInt(weapons[i].playerPrefs, 0);
			}
			if (weapons[i].playerPrefs != string.Empty) {
				weapons[i].quantity = PlayerPrefs.GetInt(weapons[i].playerPrefs);
			} else {
				if (weapons[i].name != "Hammer") {
					Debug.LogWarning("No PlayerPrefs set up for: " + weapons[i].name);
				}
			}
			if (weapons[i].quantity > 0) {
				weapons[i].equipped = true;
			}
		}
		updateWeapons();
	}
	void Update () {
		if (usingHammer) {
			if (weapons[2].equipped) {
				hammerTime -= Time.deltaTime;
				// The hammer animation is broadcast once, when two seconds remain; startedAnim
				// blocks repeats.
				if (hammerTime <= 2f && !startedAnim) {
					startedAnim = true;
					BroadcastMessage("doHammerAnimation", SendMessageOptions.DontRequireReceiver);
				}
				if (hammerTime <= 0) {
					stopHammer();
				}
			}
		}
		if (usingTorch) {
			// updateWeapons sets torchCounter to 10, so the torch fires on the next frame and then
			// every ten seconds.
			torchCounter += Time.deltaTime;
			if (torchCounter > 10f) {
				callEvent();
				torchCounter = 0;
			}
		}
	}

	public void playEquipSound() {
		GetComponent<AudioSource>().PlayOneShot(equipSound);
	}

	/// <summary>
	/// Equips the first non-hammer weapon with quantity left, in array order; if there is none,
	/// updateWeapons may pull from storage.
	/// </summary>
	public void checkPreviousWeapon() {
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].name != "Hammer") {
				if (weapons[i].quantity > 0) {
					weapons[i].equipped = true;
					updateWeapons();
					return;
				}
			}
		}
		updateWeapons();
	}

	public void updateWeaponChoice(int type, int quantity) {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		// A weapon already stacked in a non-empty slot is only added to that slot, and nothing is
		// equipped.
		bool hasStorage = checkStorage(weapons[type].name, quantity);
		if (hasStorage) {
			return;
		}
		// Other equipped weapons are unequipped and, unless the hammer is active, offered to
		// storeWeapon with their current quantity.
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].equipped) {
				if (i != type) {
					weapons[i].equipped = false;
					if (!usingHammer) {
						storeWeapon(i, weapons[i].name, weapons[i].quantity);
					}
				}
			}
		}
		weapons[type].equipped = true;
		if (weapons[type].name != "Hammer") {
			if (quantity > 0) {
				// A pickup adds its amount plus three bonus prefs; for example, 5 with bonuses 1,
				// 0 and 2 adds 8. A switch passes 0, so the quantity restored from the slot stays.
				int pref1Quantity = PlayerPrefs.GetInt(weapons[type].quantityPref1);
				int pref2Quantity = PlayerPrefs.GetInt(weapons[type].quantityPref2);
				int pref3Quantity = PlayerPrefs.GetInt(weapons[type].quantityPref3);
				weapons[type].quantity = weapons[type].quantity + (quantity + pref1Quantity + pref2Quantity + pref3Quantity);
			}
		} else {
			// A picked-up hammer adds one charge, and a hammer taken from a slot keeps its count.
			if (!usingHammer && !fromSwitch) {
				weapons[type].quantity = weapons[type].quantity + 1;
			}
		}
		playEquipSound();
		setUI.updateWeapon(type, weapons[type].quantity);
		// Equipping the hammer ends any running hammer state and arms a fresh timer of 16 seconds,
		// or 4.5 in the tutorial.
		if (weapons[type].name == "Hammer") {
			weapons[type].@object.SetActive(true);
			BroadcastMessage("endInvincible");
			BroadcastMessage("endHammerTime");
			usingHammer = false;
			startedAnim = false;
			hammerTime = 16f;
			if (tutorial) {
				hammerTime = 4.5f;
			}
		}
		if (weapons[type].name == "Torch") {
			usingTorch = true;
		} else {
			usingTorch = false;
		}
		updateWeapons();
		fromSwitch = false;
	}

	/// <summary>
	/// Equipped weapons are shown and sent to the UI. Others are hidden and their quantity zeroed,
	/// and then everything is saved. If nothing is equipped, equipNewWeapon pulls from storage on
	/// the next frame.
	/// </summary>
	public void updateWeapons() {
		bool hasWeapon = false;
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].equipped) {
				hasWeapon = true;
				if (weapons[i].name == "Hammer") {
					for (int j = 0; j < weapons.Length; j++) {
						if (weapons[j].name != weapons[i].name) {
							weapons[j].@object.SetActive(false);
						}
					}
				}
				if (weapons[i].name == "Torch") {
					usingTorch = true;
					torchCounter = 10f;
				}
				setUI.updateWeapon(i, weapons[i].quantity);
				weapons[i].@object.SetActive(true);
			} else {
				weapons[i].@object.SetActive(false);
				// Zeroing here means a weapon that is neither equipped nor stored is lost.
				weapons[i].quantity = 0;
				// An unequipped hammer also ends invincibility and hammer time; the UI display is
				// cleared only when no weapon is equipped at all.
				if (weapons[i].name == "Hammer") {
					bool anyEquipped = false;
					BroadcastMessage("endInvincible");
					BroadcastMessage("endHammerTime");
					usingHammer = false;
					startedAnim = false;
					weapons[i].@object.SetActive(false);
					for (int j = 0; j < weapons.Length; j++) {
						if (weapons[j].equipped) {
							anyEquipped = true;
						}
					}
					if (!anyEquipped) {
						setUI.updateWeapon(-1, 0);
					}
				}
			}
		}
		saveItems();
		if (!hasWeapon) {
			StartCoroutine(equipNewWeapon());
		}
	}

	/// <summary>
	/// Waits one frame, then takes slot 1 if it holds anything, else slot 2; with both empty,
	/// nothing is equipped.
	/// </summary>
	IEnumerator equipNewWeapon() {
		yield return null;
		if (slot1.quantity == 0) {
			if (slot2.quantity > 0) {
				switchWeapon(2);
			}
		} else {
			switchWeapon(1);
		}
	}

	/// <summary>
	/// Slot 1 is checked before slot 2, and a stored hammer gains exactly one charge whatever
	/// quantity is passed.
	/// </summary>
	public bool checkStorage(string id, int quantity) {
		if (slot1.id == id && slot1.quantity > 0) {
			if (slot1.id == "Hammer") {
				quantity = 1;
			}
			slot1.quantity = slot1.quantity + quantity;
			PlayerPrefs.SetInt("slot1Quantity", slot1.quantity);
			playEquipSound();
			return true;
		} else if (slot2.id == id && slot2.quantity > 0) {
			if (slot2.id == "Hammer") {
				quantity = 1;
			}
			slot2.quantity = slot2.quantity + quantity;
			PlayerPrefs.SetInt("slot2Quantity", slot2.quantity);
			playEquipSound();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// A slot is usable only when its traveler pref is above 0 and it is empty, with slot 1 tried
	/// first. If neither slot qualifies, the weapon is not stored, and the next updateWeapons
	/// zeroes it.
	/// </summary>
	public void storeWeapon(int type, string id, int quantity) {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		int traveler1 = PlayerPrefs.GetInt("traveler1");
		int traveler2 = PlayerPrefs.GetInt("traveler2");
		if (traveler1 > 0 && slot1.quantity == 0) {
			slot1.id = id;
			slot1.quantity = quantity;
			setUI.updateSlots(0, type);
			PlayerPrefs.SetString("slot1Id", id);
			PlayerPrefs.SetInt("slot1Quantity", quantity);
			Debug.Log("Filled slot 1 with: " + id + " " + quantity);
		} else if (traveler2 > 0 && slot2.quantity == 0) {
			slot2.id = id;
			slot2.quantity = quantity;
			setUI.updateSlots(1, type);
			PlayerPrefs.SetString("slot2Id", id);
			PlayerPrefs.SetInt("slot2Quantity", quantity);
			Debug.Log("Filled slot 2 with: " + id + " " + quantity);
		}
	}

	/// <summary>
	/// With only traveler1, slot 1 is always pulled; with both, the slots alternate starting at 1;
	/// with only traveler2, nothing happens.
	/// </summary>
	public void tvosWeaponSwitch() {
		int traveler1 = PlayerPrefs.GetInt("traveler1");
		int traveler2 = PlayerPrefs.GetInt("traveler2");
		if (traveler1 > 0 && traveler2 == 0) {
			switchWeapon(1);
		}
		if (traveler1 > 0 && traveler2 > 0) {
			if (tvosSwitch == 1) {
				switchWeapon(1);
				tvosSwitch = 2;
			} else {
				switchWeapon(2);
				tvosSwitch = 1;
			}
		}
	}

	/// <summary>
	/// The slot is emptied in memory, UI and prefs before updateWeaponChoice runs, so the weapon
	/// being replaced can go into the slot just freed. A slot id matching no weapon does nothing.
	/// </summary>
	public void switchWeapon(int slotNum) {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		for (int i = 0; i < weapons.Length; i++) {
			if (slotNum == 1 && weapons[i].name == slot1.id) {
				slot1.id = string.Empty;
				weapons[i].quantity = slot1.quantity;
				slot1.quantity = 0;
				setUI.updateSlots(0, -1);
				PlayerPrefs.SetString("slot1Id", string.Empty);
				PlayerPrefs.SetInt("slot1Quantity", 0);
				fromSwitch = true;
				updateWeaponChoice(i, 0);
				break;
			}
			if (slotNum == 2 && weapons[i].name == slot2.id) {
				slot2.id = string.Empty;
				weapons[i].quantity = slot2.quantity;
				slot2.quantity = 0;
				setUI.updateSlots(1, -1);
				PlayerPrefs.SetString("slot2Id", string.Empty);
				PlayerPrefs.SetInt("slot2Quantity", 0);
				fromSwitch = true;
				updateWeaponChoice(i, 0);
				break;
			}
		}
	}

	public void callEvent() {
		if (canUse) {
			if (!usingHammer) {
				uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
				for (int i = 0; i < weapons.Length; i++) {
					if (weapons[i].equipped) {
						if (weapons[i].animation == true) {
							weapons[i].@object.BroadcastMessage("doAnimation");
							// Melee cooldowns are 0.35 s for Dagger and Shortsword, 0.425 s for
							// Longsword and 0.5 s for Mace.
							if (weapons[i].name == "Dagger") {
								StartCoroutine(resetUse(0.35f));
							}
							if (weapons[i].name == "Shortsword") {
								StartCoroutine(resetUse(0.35f));
							}
							if (weapons[i].name == "Longsword") {
								StartCoroutine(resetUse(0.425f));
							}
							if (weapons[i].name == "Mace") {
								StartCoroutine(resetUse(0.5f));
							}
						}
						if (weapons[i].name == "Bow" || weapons[i].name == "Crossbow") {
							BroadcastMessage("slowPlayer");
							weapons[i].@object.BroadcastMessage("usedBow");
						}
						if (weapons[i].name == "Bomb") {
							StartCoroutine(sendBombMessage());
						}
						// The hammer only starts hammer state here; stopHammer spends its charge
						// later.
						if (weapons[i].name == "Hammer") {
							if (!usingHammer) {
								startHammer();
								saveItems();
								return;
							}
						}
						if (weapons[i].projectile != null) {
							GameObject weaponEffect = (GameObject)Instantiate(weapons[i].projectile, weapons[i].projectilePosition.position, weapons[i].projectilePosition.rotation);
							Rigidbody getRig = weaponEffect.GetComponent<Rigidbody>();
							if (getRig) {
								// The force follows this object's forward axis, while position and
								// rotation come from projectilePosition.
								getRig.AddForce(transform.forward * weapons[i].velocity);
							}
						}
						GetComponent<AudioSource>().PlayOneShot(weapons[i].sound);
						if (!weapons[i].quantityOnHit) {
							weapons[i].quantity = weapons[i].quantity - 1;
						}
						setUI.updateWeapon(i, weapons[i].quantity);
						// Running out unequips the weapon, and updateWeapons may then pull the
						// next one from storage; a Bomb with stock left is hidden for 0.2 s.
						if (weapons[i].quantity <= 0) {
							weapons[i].quantity = 0;
							weapons[i].equipped = false;
							updateWeapons();
						} else {
							if (weapons[i].name == "Bomb") {
								StartCoroutine(resetItem(i));
							}
						}
					}
				}
				saveItems();
			}
		}
	}

	IEnumerator resetUse(float delay) {
		canUse = false;
		yield return new WaitForSeconds(delay);
		canUse = true;
	}

	/// <summary>
	/// Takes one from each weapon named id, equipped or not, with the same empty and Bomb handling
	/// as callEvent.
	/// </summary>
	public void reduceQuantity(string id) {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].name == id) {
				weapons[i].quantity = weapons[i].quantity - 1;
				setUI.updateWeapon(i, weapons[i].quantity);
				if (weapons[i].quantity <= 0) {
					weapons[i].quantity = 0;
					weapons[i].equipped = false;
					updateWeapons();
				} else {
					if (weapons[i].name == "Bomb") {
						StartCoroutine(resetItem(i));
					}
				}
			}
		}
	}

	public void startHammer() {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		usingHammer = true;
		BroadcastMessage("startInvincible");
		BroadcastMessage("startHammerTime");
		hammerTime = 16f;
		if (tutorial) {
			hammerTime = 4.5f;
		}
		setUI.updateWeapon(2, -1);
	}

	/// <summary>
	/// Spends one hammer charge and ends hammer state; at 0 charges the hammer is unequipped before
	/// updateWeapons runs.
	/// </summary>
	public void stopHammer() {
		hammerTime = 0f;
		weapons[2].quantity = weapons[2].quantity - 1;
		BroadcastMessage("endInvincible");
		BroadcastMessage("endHammerTime");
		usingHammer = false;
		startedAnim = false;
		if (weapons[2].quantity <= 0) {
			weapons[2].equipped = false;
			updateWeapons();
		} else {
			updateWeapons();
		}
	}

	/// <summary>
	/// stopForBomb is broadcast one frame after the bomb use.
	/// </summary>
	IEnumerator sendBombMessage() {
		yield return null;
		BroadcastMessage("stopForBomb");
	}

	/// <summary>
	/// Only the first equipped Bow or Crossbow gains the arrow; without one, the pickup is ignored.
	/// </summary>
	public void pickUpArrow() {
		uiManager setUI = GameObject.Find("uiManager").GetComponent<uiManager>();
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].equipped) {
				if (weapons[i].name == "Bow" || weapons[i].name == "Crossbow") {
					playEquipSound();
					weapons[i].quantity = weapons[i].quantity + 1;
					setUI.updateWeapon(i, weapons[i].quantity);
					saveItems();
					break;
				}
			}
		}
	}

	public void saveItems() {
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].playerPrefs != string.Empty) {
				PlayerPrefs.SetInt(weapons[i].playerPrefs, weapons[i].quantity);
			}
		}
	}

	public void deleteItems() {
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].playerPrefs != string.Empty) {
				PlayerPrefs.SetInt(weapons[i].playerPrefs, 0);
			}
		}
	}

	/// <summary>
	/// The object reappears after 0.2 s only if the weapon is still equipped.
	/// </summary>
	IEnumerator resetItem(int type) {
		weapons[type].@object.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		if (weapons[type].equipped) {
			weapons[type].@object.SetActive(true);
		}
	}

	/// <summary>
	/// With a Dagger equipped, this calls callEvent and returns true, even during a cooldown when
	/// callEvent does nothing.
	/// </summary>
	public bool tryDaggerLock() {
		Debug.Log("Try Lock Called");
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons[i].equipped && weapons[i].name == "Dagger") {
				callEvent();
				return true;
			}
		}
		Debug.Log("Returning False");
		return false;
	}

	/// <summary>
	/// Zeroing the timer lets the next Update call stopHammer, as long as weapons[2] is still
	/// equipped.
	/// </summary>
	public void breakHammer() {
		if (usingHammer) {
			hammerTime = 0f;
		}
	}
}
