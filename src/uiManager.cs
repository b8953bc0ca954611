/*
 * Drives the in-game HUD: weapon icon and count, coin, key and experience counters, hearts, two
 * weapon slots, a level banner and a crystal counter. Start loads experience, keys and coins from
 * PlayerPrefs, and the add coroutines change those totals, redraw the text and grant bonus
 * experience. Keys are written back to PlayerPrefs on every addKeys, while coins and experience
 * are only written by saveContent. Update animates the weapon count color and fades the level
 * banner that showLevel sets. Crystal totals must be registered with addTotalCrystal before
 * pickups, since the exit is broadcast once the collected count reaches the total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class uiManager : MonoBehaviour {
	
	public Image weaponIcon;
	public Text weaponQuantity;
	
	public Image coinIcon;
	public Text coinQuantity;
	
	public Image keyIcon;
	public Text keyQuantity;
	
	/// <summary>
	/// Index 0 is the base color for the weapon count and icon; all entries are cycled through
	/// while weapon type 2 is held.
	/// </summary>
	public Color[] quantityColor;
	
	public Sprite[] weaponIcons;
	
	//experience, health, level, name
	public Text xpQuantity;
	public Text levelUI;
	
	public Image[] hearts;
	public Sprite fullHeart;
	public Sprite emptyHeart;
	
	//temporary weapon slots
	public slot[] weaponSlots;
	
	public Text crystalText;
	
	//debug
	public bool debugKeys;
	
	//weapon meter
	private int curWeapon = -1;
	/// <summary>
	/// curColor indexes quantityColor and goTime is the 0–1 progress of the lerp toward that color.
	/// </summary>
	private int curColor;
	private float goTime;
	
	/// <summary>
	/// fadeLevel is set by showLevel; levelCounter accumulates seconds while it is set.
	/// </summary>
	private bool fadeLevel;
	private float levelCounter;
	
	private int coinAmount;
	private int keyAmount;
	
	private int totalCrystals;
	private int crystalCount;
	
	private bool showingHammer;
	
	//experience
	private int totalExp;
	
	
	
	
	/// <summary>
	/// Reads stored totals, then calls each add coroutine with 0 so the text is drawn without
	/// changing any total. addKeys rereads PlayerPrefs each time, so repeating it with 0 leaves the
	/// count unchanged.
	/// </summary>
	public IEnumerator Start (){
		
		
		totalExp = PlayerPrefs.GetInt("experience");
		keyAmount = PlayerPrefs.GetInt("keys");
		coinAmount = PlayerPrefs.GetInt("coins");
		
		StartCoroutine(addCoins(0));
		StartCoroutine(addKeys(0));
		StartCoroutine(addExperience(0));
		
		if(debugKeys){
			// Because addKeys writes PlayerPrefs, these ten debug keys are stored and carry into
			// later loads.
			StartCoroutine(addKeys(10));
		}

		
		//initialize our slots and their weapons.
		showSlots();
		
		// The refresh loop below runs after this delay, once the text components can be updated.
		yield return new WaitForSeconds(0.1f);
		//update everything a couple times to be sure it works.
		for(int i = 0; i < 10; i++){
			StartCoroutine(addCoins(0));
			StartCoroutine(addKeys(0));
			StartCoroutine(addExperience(0));
		}
		
		
	}
	
	public void Update (){
		
		// At 60 fps goTime gains about 0.133 per frame, so each color target is reached in about 8
		// frames (1/8 s) before moving to the next.
		if (curWeapon == 2){
			goTime += (Time.deltaTime*8);
			weaponQuantity.color = Vector4.Lerp(weaponQuantity.color, quantityColor[curColor],goTime);
			if (goTime>= 1f){
				goTime = 0;
				curColor +=1;
				if (curColor>= quantityColor.Length){
					curColor = 0;
				}
			}
		} else {
			weaponQuantity.color = quantityColor[0];
		}
		
		if (fadeLevel){
			levelCounter += Time.deltaTime;
			// The banner stays fully visible for 2 seconds; alpha then drops by deltaTime per
			// frame, so from 1 it reaches 0 about one second later and the text is cleared.
			if (levelCounter>2){
				
				Color levelColor = levelUI.color;
				levelColor.a -= Time.deltaTime;
				levelUI.color = levelColor;
				if (levelUI.color.a<=0){
					fadeLevel = false;
					levelUI.text = string.Empty;
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// type -1 clears the weapon display and restores the slots. Otherwise a positive quantity
	/// shows the count, and zero or less shows a localized label and hides the slots.
	/// </summary>
	public void updateWeapon ( int type ,   int quantity  ){
		//update the current weapon...
		
		
		if (type == -1){
			//clear the weapon
			showingHammer = false;
			weaponIcon.sprite = null;
			weaponIcon.color = Color.clear;
			weaponQuantity.text = string.Empty;
			showSlots();
			
			
		} else {
			curWeapon = type;
			
			
			weaponIcon.sprite = weaponIcons[type];
			//bounce
			weaponIcon.gameObject.SendMessage("doBounce",SendMessageOptions.DontRequireReceiver);
			
			if (quantity > 0){
				weaponQuantity.text = quantity.ToString();
				showSlots();
			} else {
				// Default label, replaced below for French, German, Spanish and Italian system
				// languages.
				weaponQuantity.text = "锤子时间";
				
				var getLocalLanguage = Application.systemLanguage.ToString();
				if (getLocalLanguage == "French"){
					weaponQuantity.text = "TEMPS DE MARTEAU";
				}
				if (getLocalLanguage == "German"){
					weaponQuantity.text = "HAMMERZEIT";
				}
				if (getLocalLanguage == "Spanish"){
					weaponQuantity.text = "HORA DEL MARTILLO";
				}
				if (getLocalLanguage == "Italian"){
					weaponQuantity.text = "TEMPO DI MARTELLO";
				}
				
				hideSlots();
			}
			
			// Restores the icon to visible after a clear had set it to Color.clear.
			weaponIcon.color = quantityColor[0];
		}
		
		
	}
	
	/// <summary>
	/// A type of 0 or more shows that weapon's sprite at full alpha in the slot; a negative type
	/// zeroes alpha, drops the sprite and deactivates the slot object.
	/// </summary>
	public void updateSlots ( int slotNum ,   int type  ){
		
		if(type >= 0 ){
			//this slot is active
			weaponSlots[slotNum].slotRect.gameObject.SetActive (true);
			weaponSlots[slotNum].slotIcon.sprite = weaponIcons[type];
			Color shownColor = weaponSlots[slotNum].slotIcon.color;
			shownColor.a = 1;
			weaponSlots[slotNum].slotIcon.color = shownColor;
			
		} else {
			
			
			Color hiddenColor = weaponSlots[slotNum].slotIcon.color;
			hiddenColor.a = 0;
			weaponSlots[slotNum].slotIcon.color = hiddenColor;
			weaponSlots[slotNum].slotIcon.sprite = null;
			weaponSlots[slotNum].slotRect.gameObject.SetActive (false);
		}
		
	}
	
	/// <summary>
	/// Slot 0 and slot 1 are gated by the stored traveler1 and traveler2 values; a value of 0 or
	/// less deactivates the slot object. A positive value re-enables the images but does not
	/// reactivate the object, which is left to updateSlots.
	/// </summary>
	public void showSlots (){
		
		int trav1 = PlayerPrefs.GetInt("traveler1");
		int trav2 = PlayerPrefs.GetInt("traveler2");
		
		//disable if no travelers
		
		if(trav1<=0){
			weaponSlots[0].slotRect.gameObject.SetActive (false);
		}
		if (trav2<=0){
			weaponSlots[1].slotRect.gameObject.SetActive (false);
		}
		
		
		if(trav1>0){
			weaponSlots[0].active = true;
			weaponSlots[0].slotRect.GetComponent<Image>().enabled = true;
			weaponSlots[0].slotIcon.enabled = true;
		}
		if (trav2>0){
			weaponSlots[1].active = true;
			weaponSlots[1].slotRect.GetComponent<Image>().enabled = true;
			weaponSlots[1].slotIcon.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Disables only the Image components and leaves the slot objects active, so showSlots can turn
	/// them back on.
	/// </summary>
	public void hideSlots (){
		//if hammer mode, hide all weapons
		
		weaponSlots[0].slotRect.GetComponent<Image>().enabled = false;
		weaponSlots[0].slotIcon.enabled = false;
		weaponSlots[1].slotRect.GetComponent<Image>().enabled = false;
		weaponSlots[1].slotIcon.enabled = false;
		
		
	}
	
	/// <summary>
	/// Each row holds the French, German, Spanish and Italian names of a biome name that
	/// mazeManager.showLevel sends.
	/// </summary>
	public void showLevel ( string type  ){
		
		string[] getTypes = null;
		
		if (type == "地牢"){
			getTypes = new string[]{"Donjon","Kerker","Mazmorra","Segrete"};
		}
		if (type == "寺庙"){
			getTypes = new string[]{"寺庙","寺庙","Templo","Tempio"};
		}
		if (type == "迷宫"){
			getTypes = new string[]{"Labyrinthe","Labyrinth","Laberinto","Labirinto"};
		}
		if (type == "Corridor Z"){
			getTypes = new string[]{"Corridor","Korridor","Pasillo","Corridoio"};
		}
		if (type == "墓穴"){
			getTypes = new string[]{"墓穴","Katakomben","Catacumbas","墓穴"};
		}
		if (type == "地窖"){
			getTypes = new string[]{"洞","Keller","Bodega","Cantina"};
		}
		if (type == "洞"){
			getTypes = new string[]{"La Grotte","Höhlen","Cuevas","Grotte"};
		}
		if (type == "废墟"){
			getTypes = new string[]{"Ruines","Ruinen","Restos","Rovine"};
		}
		if (type == "冻原"){
			getTypes = new string[]{"Toundra","Tundra","Tundra","Tundra"};
		}
		
		
		// Each call advances the stored level: a stored 4 is shown as level 5 and 5 is saved back.
		int curLev = PlayerPrefs.GetInt("currentLevel");
		curLev +=1;
		
		string introUI = "关卡"+curLev+" - "+type;
		
		
		var getLocalLanguage = Application.systemLanguage.ToString();
		
		if (getLocalLanguage == "French"){
			introUI = "关卡"+curLev+" - "+getTypes[0];
		}
		
		if(getLocalLanguage == "German"){
			introUI = "Level "+curLev+" - "+getTypes[1];
		}
		
		if (getLocalLanguage == "Spanish"){
			introUI = "Nivel "+curLev+" - "+getTypes[2];
		}
		
		if (getLocalLanguage == "Italian"){
			introUI = "关卡"+curLev+" - "+getTypes[3];
		}
		
		levelUI.text = introUI;
		levelUI.color = Color.white;
		
		fadeLevel = true;
		
		PlayerPrefs.SetInt("currentLevel",curLev);
		
		PlayerPrefs.SetString("lastLevelName", introUI);
		
		
	}
	
	/// <summary>
	/// Maps a pickup name to one unit of the matching resource; unknown names do nothing.
	/// </summary>
	public IEnumerator addItem ( string type  ){
		// The body runs after this yield, not in the caller's frame.
		yield return typeof(WaitForEndOfFrame);
		
		if(type == "coin"){
			StartCoroutine(addCoins(1));
		}
		if(type == "key"){
			StartCoroutine(addKeys(1));
		}
		
		if(type == "experience"){
			StartCoroutine(addExperience(1));
		}
		
		if(type == "health"){
			StartCoroutine(addHealth(1));
		}
		
	}
	
	public IEnumerator addExperience ( int amount  ){
		yield return typeof(WaitForEndOfFrame);
		
		totalExp += amount;
		
		StartCoroutine(updateExpUI());
		
	}
	
	public IEnumerator updateExpUI (){
		yield return typeof(WaitForEndOfFrame);
		xpQuantity.text = totalExp.ToString();
		
	}
	
	/// <summary>
	/// Coins add the same amount to experience, so addCoins(3) gives +3 coins and +3 experience. A
	/// count at or below zero is shown as "0".
	/// </summary>
	public IEnumerator addCoins ( int amount  ){
		yield return typeof(WaitForEndOfFrame);
		
		coinIcon.gameObject.SendMessage("doBounce",SendMessageOptions.DontRequireReceiver);
		
		coinAmount += amount;
		if(coinAmount > 0){
		coinQuantity.text = (coinAmount).ToString();
		} else {
		coinQuantity.text = "0";
		}
		
		if(amount > 0){
		//exp
		totalExp += amount;
		StartCoroutine(updateExpUI());
		}
	}
	
	
	public int getTotalCoins (){
		return coinAmount;
	}
	
	
	
	public IEnumerator addKeys ( int amount  ){
		yield return typeof(WaitForEndOfFrame);
		
		keyIcon.gameObject.SendMessage("doBounce",SendMessageOptions.DontRequireReceiver);
		
		
		// The count is reread from PlayerPrefs rather than kept in memory, then written back
		// below.
		keyAmount = PlayerPrefs.GetInt("keys");
		keyAmount += amount;
		if(keyAmount>0){
		keyQuantity.text = (keyAmount).ToString();
		} else {
		keyQuantity.text = "0";
		}
		
		
		if(amount>0){
		// Each key is worth 5 experience, so addKeys(2) adds 10.
		totalExp += (amount*5);
		}
		
		PlayerPrefs.SetInt("keys",keyAmount);
		
		StartCoroutine(updateExpUI());
	}
	
	public IEnumerator addHealth ( int amount  ){
		
		yield return typeof(WaitForEndOfFrame);
		
		// Requires an object named "Player" in the scene; it receives the amount through its
		// addHealth message.
		GameObject.Find("Player").SendMessage("addHealth", amount);
		
		//also give some exp
		if(amount>0){
		totalExp += (amount*5);
		}
		
		StartCoroutine(updateExpUI());
	}
	
	
	/// <summary>
	/// Enables the first amount hearts; amount must not exceed hearts.Length.
	/// </summary>
	public void healthTotal ( int amount  ){
		
		for(int i = 0; i < amount; i++){
			hearts[i].enabled = true;
		}
		
	}
	
	/// <summary>
	/// With 5 hearts and amount 3, hearts 0–2 get the full sprite and 3–4 the empty one.
	/// </summary>
	public void updateHealth ( int amount  ){
		Debug.Log("update health happened: "+amount);
		for (int i = 0; i < hearts.Length; i ++){
			
			
			
			if (i < amount){
				hearts[i].sprite = fullHeart;
			} else {
				hearts[i].sprite = emptyHeart;
			}
		}
	}
	
	
	public void addTotalCrystal (){
		totalCrystals +=1;
	}
	
	public void gotCrystal (){
		//update the UI
		crystalCount +=1;
		//if the quantity is full show exit
		
		//show the counter
		StartCoroutine(showCrystalCount());
		
		// Reached when the count catches up with the registered total, for example on the 5th of 5
		// crystals; the exit is shown and the achievement is submitted if those objects exist.
		if (crystalCount>= totalCrystals){
			GameObject manager = GameObject.Find("mazeManager");
			if (manager){
				manager.BroadcastMessage("showExit",SendMessageOptions.DontRequireReceiver);
			}
			GameObject leaderboard = GameObject.Find("AndroidLeaderboard");
			if (leaderboard){
				leaderboard.SendMessage("submitAchievement","findallcrystals");
			}
		}
		
	}
	
	/// <summary>
	/// Same count and exit check as gotCrystal, but without the on-screen counter or the
	/// achievement.
	/// </summary>
	public void gotCrystalnoUI (){
		crystalCount +=1;
		if (crystalCount>= totalCrystals){
			GameObject manager = GameObject.Find("mazeManager");
			if (manager){
				manager.BroadcastMessage("showExit",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// With no crystals registered the exit is shown at once, since no pickup would ever trigger
	/// it.
	/// </summary>
	public void checkTotalCrystals (){
		if (totalCrystals == 0){
			GameObject manager = GameObject.Find("mazeManager");
			if (manager){
				manager.BroadcastMessage("showExit",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public IEnumerator showCrystalCount (){
		if (crystalText){
			
			string tempText = " 水晶发现";
			
			var getLocalLanguage = Application.systemLanguage.ToString();
			
			if (getLocalLanguage == "French"){
				tempText = " cristal trouvé";
			}
			
			if(getLocalLanguage == "German"){
				tempText = " kristalle gefunden";
			}
			if (getLocalLanguage == "Spanish"){
				tempText = " cristales encontrados";
			}
			if (getLocalLanguage == "Italian"){
				tempText = " cristalli trovati";
			}
			
		
			// Produces, for example, "2/5" followed by the localized suffix, shown for 1.5
			// seconds.
			crystalText.text = crystalCount+"/"+totalCrystals+tempText;
			crystalText.enabled = true;
			yield return new WaitForSeconds(1.5f);
			
			crystalText.enabled = false;
		}
	}
	
	/// <summary>
	/// Coins and experience reach PlayerPrefs only here; keys are also saved on every addKeys.
	/// </summary>
	public void saveContent (){
		Debug.Log("Save Content Called");
		
		PlayerPrefs.SetInt("experience",totalExp);
		PlayerPrefs.SetInt("keys",keyAmount);
		PlayerPrefs.SetInt("coins",coinAmount);
	}
}
