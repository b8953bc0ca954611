/*
 * Runs the end-of-level results screen. Start reads the saved level, leftover experience and
 * game-over flag from PlayerPrefs, then starts addExperience. That coroutine reads and clears each
 * category's counter and, for each nonzero category, reveals a label and sets a new start width,
 * end width and color for the bar. Update animates the bar between those values over goTime and
 * calls levelUp whenever the width reaches 582. After the tally the leftover experience is saved
 * and control passes to an ad check, the score panel or the menu loader, which continue to doLoad
 * to pick the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



[System.Serializable]
public class experienceManager : MonoBehaviour
{
	public RectTransform gradientBar;
	public UnityEngine.UI.Image gradientImage;
	public UnityEngine.UI.Text currentLevel;
	public UnityEngine.UI.Text targetLevel;

	public Color[] colors;
	public textClass[] xpText;

	public UnityEngine.UI.Text leveledUp;
	public UnityEngine.UI.Text levelComplete;
	public GameObject fader;

	/// <summary>
	/// Zero-based stored level. It is shown as level playerLevel+1, with playerLevel+2 as the
	/// target.
	/// </summary>
	private int playerLevel;

	/// <summary>
	/// Interpolation factor for bar width, bar color and label count-up. It is reset to 0 at each
	/// new segment and grows by deltaTime, so a segment takes about one second; Lerp clamps values
	/// above 1.
	/// </summary>
	private float goTime;
	public AudioClip levelUpSound;
	/// <summary>
	/// oldBarPos and newBarPos are bar widths in pixels, and xpScale is pixels per experience point
	/// at the current level.
	/// </summary>
	float oldBarPos;
	float newBarPos;
	float currentXp;
	float xpScale;

	Color oldColor;
	Color newColor;

	float leftoverExp;

	/// <summary>
	/// addExperience sets one of these at a time. The flagged label tracks the bar's right end and
	/// counts its category up.
	/// </summary>
	bool followCrystal;
	bool followFamily;
	bool followEnemy;
	bool followTime;
	bool followQuest;

	public experienceChest chest;

	public UnityEngine.UI.Text xpTotal;
	private float crystalTotal;
	private float familyTotal;
	private float enemyTotal;
	private float timeTotal;
	private float questTotal;

	private int isGameOver;

	public UnityEngine.UI.Text gameOverText;
	public UnityEngine.UI.Text scoreText;

	public GameObject sirHammerBomb;

	public GameObject post;
	public GameObject[] activeTwitter;
	public GameObject[] activeFacebook;
	public GameObject iosPost;
	public GameObject androidPost; 
	public GameObject iosLeaderboard; 
	public GameObject androidLeaderboard; 
	
	private AudioSource audioSrc;

	public bool debug;

	/// <summary>
	/// Labels stack downward 60 units per shown category from this y, so the first sits at 150 and
	/// the second at 90.
	/// </summary>
	private int textStartPos = 210;
	private int totalCount;
	private bool gotBonus;
	private int totalCrystal;
	private int totalFamily;
	private int totalEnemy;
	private int totalTime;
	private int totalQuest;
	private bool loadShop;
	/// <summary>
	/// Index order: 0 completed suffix, 1 died prefix, 2 to 7 category labels, 8 level-up prefix, 9
	/// score prefix.
	/// </summary>
	private string[] languageText;
	private bool setMenu;
	private string getLocalLanguage;
	private bool tallied;
	
	public void  Start (){
		androidLeaderboard = GameObject.Find("AndroidLeaderboard");
		getLocalLanguage = Application.systemLanguage.ToString();
		// This set applies to any language not matched below. Each match replaces the whole array,
		// so every set must keep ten entries in the same order.
		languageText = new string[] {" 完成", "死亡", "水晶", "救援", "敌人", "Boss", "时间奖励", "搜寻任务奖励", "升级", "得分"};
		
		if(getLocalLanguage == "French") {
			languageText = new string[] {" Achevé", "Mort en", "Cristaux", "Sauvés", "Ennemies", "Boss", "Temps en plus", "Bonus de Quête", "Leveled jusqu'à ", "得分"};
		}
		
		if(getLocalLanguage == "German") {
			languageText = new string[] {" komplett", "Starb in", "Kristall", "Rettungen", "Gegner", "Boss", "Zeit Bonus", "任务奖励", "Leveled bis ", "得分"};
		}
		
		if(getLocalLanguage == "Spanish") {
			languageText = new string[] {" completar", "Murio en", "Cristales", "Rescates", "Enemigos", "Boss", "Tiempo Extra", "Bono Búsqueda", "Leveled up to ", "Puntuación: "};
		}
		
		if(getLocalLanguage == "Italian") {
			languageText = new string[] {" completare", "Morto nel", "Cristalli", "Salvataggi", "Nemici", "Boss", "Tempo Bonus", "任务奖励", "Nivelado hasta ", "Punteggio: "};
		}		
		
		// WaitForSeconds and Time.deltaTime both use scaled time, so the waits and the bar
		// animation need a nonzero scale.
		Time.timeScale = 1;
		audioSrc = GetComponent<AudioSource>();
		isGameOver = PlayerPrefs.GetInt("isGameOver");
		
		fader.SendMessage("doFadeIn");
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		currentLevel.text = "等级" + (playerLevel + 1);
		targetLevel.text = "等级" + (playerLevel + 2);

		// The bar starts at the width of the saved leftover experience. For example, 50 xp at
		// level 1 (about 4.16 px per xp) gives about 208 px.
		leftoverExp = PlayerPrefs.GetInt("leftoverXp");
		xpScale = getExpScale();
		oldBarPos = leftoverExp * xpScale;
		newBarPos = oldBarPos;
		
		oldColor = colors[0];
		newColor = oldColor;
		
		StartCoroutine(addExperience());
		
		if(isGameOver == 0) {
			levelComplete.text =  PlayerPrefs.GetString("lastLevelName")  + languageText[0];
		} else {
			levelComplete.text = languageText[1] + " " + PlayerPrefs.GetString("lastLevelName");
			gameOverText.enabled = true;
			sirHammerBomb.SetActive(true);
		}
			

	}
	
	public void  Update (){
		if(Input.GetKeyUp(KeyCode.Escape) && !setMenu) {
			doMenu();
		}
		
		goTime += Time.deltaTime * 1f;
		
		float barPos  = Mathf.Lerp(oldBarPos, newBarPos, goTime);
		float posX;
		int xpValue;
		Vector2 barSize = gradientBar.sizeDelta;
		barSize.x = barPos;
		gradientBar.sizeDelta = barSize;
		gradientImage.color = Vector4.Lerp(oldColor, newColor, goTime);
		// The tally sound plays while a segment animates and stops once the lerp completes.
		if(goTime >= 1) {
			audioSrc.Stop();
		}
		// 582 px is a full bar, one level. On overflow the animation restarts from 0 toward the
		// excess width, and levelUp then rescales that excess for the new level. For example, a
		// target of 700 becomes 118 before rescaling.
		if(gradientBar.sizeDelta.x >= 582) {
			oldBarPos = 0;
			newBarPos = newBarPos - 582;
			goTime = 0;
			levelUp();
		}
		if(followCrystal) {
			// 291 is half of 582, so the label's x follows the bar end relative to the bar's
			// centre. It is clamped to ±250 (±230 for family and quest) to keep it on screen.
			posX = gradientBar.sizeDelta.x - 291;
			posX = Mathf.Clamp(posX, -250, 250);
			Vector3 textPos = xpText[0].rect.localPosition;
			textPos.x = posX;
			xpText[0].rect.localPosition = textPos;
			// Counts from 0 to the category total as goTime runs from 0 to 1. Once the flag
			// clears, the last count stays in its total and keeps contributing to the sum below.
			xpValue = Mathf.FloorToInt(Mathf.Lerp(0, crystalTotal, goTime));
			totalCrystal = xpValue;
			xpText[0].text.text = languageText[2];
		}
		if(followFamily) {
			posX = gradientBar.sizeDelta.x - 291;
			posX = Mathf.Clamp(posX, -230, 230);
			Vector3 textPos = xpText[1].rect.localPosition;
			textPos.x = posX;
			xpText[1].rect.localPosition = textPos;
			xpValue = Mathf.FloorToInt(Mathf.Lerp(0, familyTotal, goTime));
			totalFamily = xpValue;
			xpText[1].text.text = languageText[3];
		}
		if(followEnemy) {
			posX = gradientBar.sizeDelta.x - 291;
			posX = Mathf.Clamp(posX, -250, 250);
			Vector3 textPos = xpText[2].rect.localPosition;
			textPos.x = posX;
			xpText[2].rect.localPosition = textPos;
			xpValue = Mathf.FloorToInt(Mathf.Lerp(0, enemyTotal, goTime));
			totalEnemy = xpValue;
			if(PlayerPrefs.GetInt("defeatedBoss") == 0) {
				xpText[2].text.text = languageText[4];
			} else {
				xpText[2].text.text = languageText[5];
			}
		}
		if(followTime) {
			posX = gradientBar.sizeDelta.x - 291;
			posX = Mathf.Clamp(posX, -250, 250);
			Vector3 textPos = xpText[3].rect.localPosition;
			textPos.x = posX;
			xpText[3].rect.localPosition = textPos;
			xpValue = Mathf.FloorToInt(Mathf.Lerp(0, timeTotal, goTime));
			totalTime = xpValue;
			xpText[3].text.text = languageText[6];
		}
		if(followQuest) {
			posX = gradientBar.sizeDelta.x - 291;
			posX = Mathf.Clamp(posX, -230, 230);
			Vector3 textPos = xpText[4].rect.localPosition;
			textPos.x = posX;
			xpText[4].rect.localPosition = textPos;
			xpValue = Mathf.FloorToInt(Mathf.Lerp(0, questTotal, goTime));
			totalQuest = xpValue;
			xpText[4].text.text = languageText[7];
		}

		int totalXp = totalCrystal + totalFamily + totalEnemy + totalTime + totalQuest;
		
		// The total text stays unchanged until some category has counted above zero.
		if(totalXp > 0) {
			xpTotal.text =  totalXp  + " xp";
		}
	}
	
	/// <summary>
	/// A level needs (level+1)*20+100 experience to fill 582 px. For example, level 1 needs 140 xp,
	/// giving 582/140 ≈ 4.16 px per xp; level 0 uses a fixed 38.8 instead of the formula. The level
	/// is reread from PlayerPrefs, so levelUp must save the new level before calling this.
	/// </summary>
	public float getExpScale() {
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		Debug.Log("Player Level: " + playerLevel);
		float pl = playerLevel;
		float pxScale = 582/((pl+1)*20+100);
		Debug.Log("XP Scale: " + pxScale);
		if(playerLevel == 0)
			pxScale = 38.8f;
		return pxScale;
	}
	
	/// <summary>
	/// Categories run in a fixed order: crystal, family, enemy, time, quest. Each getter clears its
	/// PlayerPrefs counter, so a second run, such as through test, finds zeros. A category whose
	/// score is not positive is skipped entirely, with no label, no wait and no change to the bar.
	/// While setMenu is set, every wait is skipped and the targets are set immediately.
	/// </summary>
	public IEnumerator addExperience() {
		oldBarPos = leftoverExp * xpScale;
		newBarPos = oldBarPos;
		float crystalScore = getCrystalExp();
		
		if(crystalScore > 0) {
			totalCount++;
			float posY = textStartPos - (totalCount*60);
			Vector3 xpTextPos = xpText[0].rect.localPosition;
			xpTextPos.y = posY;
			xpText[0].rect.localPosition = xpTextPos;
			if(!setMenu)
				yield return new WaitForSeconds(1);
			followCrystal = true;
			audioSrc.Play();
			xpText[0].text.enabled = true;
			// Each segment's color starts from whatever the bar currently shows, so tints blend on
			// from the previous segment.
			oldColor = gradientImage.color;
			newColor = colors[1];
			goTime = 0;
			xpTotal.enabled = true;
			if(crystalScore == 0) {
				if(!setMenu)
					yield return new WaitForSeconds(audioSrc.clip.length);
				audioSrc.Stop();	
			}
				
			// The first segment extends from the leftover width. Later segments first set
			// oldBarPos to the previous target, so each category's bar grows from where the last
			// one ended.
			newBarPos = (crystalScore * xpScale) + oldBarPos;
			
		}
		float familyScore = getFamilyExp();
		if(familyScore > 0){
			totalCount++;
			float posY = textStartPos - (totalCount*60);
			Vector3 xpTextPos = xpText[1].rect.localPosition;
			xpTextPos.y = posY;
			xpText[1].rect.localPosition = xpTextPos;
			if(!setMenu)
				yield return new WaitForSeconds(1.5f);
			followCrystal = false;
			followFamily = true;
			audioSrc.Play();
			xpText[1].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[2];
			goTime = 0;
			xpTotal.enabled = true;
			oldBarPos = newBarPos;
			if(familyScore == 0) {
				if(!setMenu)
					yield return new WaitForSeconds(audioSrc.clip.length);
				audioSrc.Stop();	
			}
			newBarPos = (familyScore * xpScale) + oldBarPos;
		}
		float enemyScore = getEnemyExp();
		if(enemyScore > 0){
			totalCount++;
			float posY = textStartPos - (totalCount*60);
			Vector3 xpTextPos = xpText[2].rect.localPosition;
			xpTextPos.y = posY;
			xpText[2].rect.localPosition = xpTextPos;
			if(!setMenu)
				yield return new WaitForSeconds(1.5f);
			followCrystal = false;
			followFamily = false;
			followEnemy = true;
			audioSrc.Play();
			xpText[2].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[3];
			goTime = 0;
			xpTotal.enabled = true;
			oldBarPos = newBarPos;
			if(enemyScore == 0) {
				if(!setMenu)
					yield return new WaitForSeconds(audioSrc.clip.length);
				audioSrc.Stop();	
			}
			newBarPos = (enemyScore * xpScale) + oldBarPos;
		}
		float timeScore = getTimeExp();
		if(timeScore > 0){
			totalCount++;
			float posY = textStartPos - (totalCount*60);
			Vector3 xpTextPos = xpText[3].rect.localPosition;
			xpTextPos.y = posY;
			xpText[3].rect.localPosition = xpTextPos;
			if(!setMenu)
				yield return new WaitForSeconds(1.5f);
			followCrystal = false;
			followFamily = false;
			followEnemy = false;
			followTime = true;
			audioSrc.Play();
			xpText[3].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[4];
			goTime = 0;
			xpTotal.enabled = true;
			oldBarPos = newBarPos;
			if(timeScore == 0) {
				if(!setMenu)
					yield return new WaitForSeconds(audioSrc.clip.length);
				audioSrc.Stop();	
			}
			newBarPos = (timeScore * xpScale) + oldBarPos;
		}
		float questScore = getQuestExp();
		if(questScore > 0){
			totalCount++;
			float posY = textStartPos - (totalCount*60);
			Vector3 xpTextPos = xpText[4].rect.localPosition;
			xpTextPos.y = posY;
			xpText[4].rect.localPosition = xpTextPos;
			if(!setMenu)
				yield return new WaitForSeconds(1.5f);
			followCrystal = false;
			followFamily = false;
			followEnemy = false;
			followTime = false;
			followQuest = true;
			audioSrc.Play();
			xpText[4].text.enabled = true;
			oldColor = gradientImage.color;
			newColor = colors[5];
			goTime = 0;
			xpTotal.enabled = true;
			oldBarPos = newBarPos;
			if(questScore == 0) {
				if(!setMenu)
					yield return new WaitForSeconds(audioSrc.clip.length);
				audioSrc.Stop();	
			}
			newBarPos = (questScore * xpScale) + oldBarPos;
		}
		// This last wait lets the final segment, and any level-up it causes, finish before the
		// leftover is measured.
		if(!setMenu)
			yield return new WaitForSeconds(2);
		
		followQuest = false;
		
		// Converts the final width back to experience at the current scale and truncates it to an
		// int for storage.
		float leftoverXp = newBarPos/xpScale;
		PlayerPrefs.SetInt("leftoverXp",(int)leftoverXp);
		tallied = true;
		
		if(!setMenu) {
			// gotBonus is set by levelUp. After a level-up, neither the ad check nor the score
			// panel starts here.
			if(!gotBonus) {
				if(isGameOver == 0) {
					StartCoroutine(checkForAd());
				} else {
					showPost();
				}	
			}	
		} else {
			StartCoroutine(loadToMenu());	
		}
	}
	
	public void test() {
		StartCoroutine(addExperience());
	}
	
	/// <summary>
	/// The leftover is measured at the old scale before the level increments, then re-expressed at
	/// the new scale. For example, 118 px at 4.157 px/xp is 28.4 xp, which becomes about 103 px at
	/// level 2 (582/160).
	/// </summary>
	public void levelUp() {
		audioSrc.PlayOneShot(levelUpSound);
		if(getLocalLanguage != "French")
			leveledUp.text =  languageText[8] + (playerLevel + 2) + "!";
		else
			leveledUp.text =  "Niveau " + (playerLevel + 2) + " acquit!";
		leveledUp.enabled = true;
		oldColor = gradientImage.color;
		float leftoverXp = newBarPos/xpScale;
		
		playerLevel++;
		PlayerPrefs.SetInt("playerLevel",playerLevel);
		xpScale = getExpScale();
		newBarPos = leftoverXp * xpScale;
		// A level-up after the tally saved its leftover (all waits skipped) saves it again.
		PlayerPrefs.SetInt("leftoverXp",(int)leftoverXp);
		currentLevel.text = "等级" + (playerLevel + 1);
		targetLevel.text = "等级" + (playerLevel + 2);
		StartCoroutine(chest.showChest());
		gotBonus = true;
		
		// A level-up hides the game-over visuals even on a lost run.
		sirHammerBomb.SetActive(false);
		gameOverText.enabled = false;
	}
	
	public float getCrystalExp() {
		// Each academic value adds 5 to the worth of every crystal, which is 10 + bonus. For
		// example, 3 crystals with academic1 = 1 give 3 × 15 = 45.
		int academic1 = PlayerPrefs.GetInt("academic1") * 5;
		int academic2 = PlayerPrefs.GetInt("academic2") * 5;
		int academic3 = PlayerPrefs.GetInt("academic3") * 5;
		int academicBonus = academic1 + academic2 + academic3;
		int crystalCount = PlayerPrefs.GetInt("crystalsFound");
		PlayerPrefs.SetInt("crystalsFound", 0);
		float crystalExp = crystalCount * (10 + (academicBonus * 1));
		// Each getter adds its result to the running totalExperience in PlayerPrefs.
		PlayerPrefs.SetFloat("totalExperience",PlayerPrefs.GetFloat("totalExperience") + crystalExp);
		crystalTotal = crystalExp;
		return crystalExp;
	}
	
	public float getEnemyExp() {
		int enemyKilled = PlayerPrefs.GetInt("enemiesKilled");
		PlayerPrefs.SetInt("enemiesKilled", 0);
		float enemyExp = enemyKilled * 15;
		// A defeated boss replaces the kill total with a flat 50 rather than adding to it. The
		// flag is cleared in doLoad.
		if(PlayerPrefs.GetInt("defeatedBoss") >0) {
			enemyExp = 50;
		}
		PlayerPrefs.SetFloat("totalExperience",PlayerPrefs.GetFloat("totalExperience") + enemyExp);
		enemyTotal = enemyExp;
		return enemyExp;
	}
	
	public float getFamilyExp() {
		int familyRescued = PlayerPrefs.GetInt("familySaved");
		PlayerPrefs.SetInt("familySaved", 0);
		float familyExp = familyRescued * 30;
		PlayerPrefs.SetFloat("totalExperience",PlayerPrefs.GetFloat("totalExperience") + familyExp);
		familyTotal = familyExp;
		return familyExp;
	}
	
	public float getTimeExp() {
		// On game over, this returns before dungeonTime is read or cleared.
		if(isGameOver == 1)
			return 0;
		float dungeonTime = PlayerPrefs.GetFloat("dungeonTime");
		PlayerPrefs.SetFloat("dungeonTime", 0);
		// The bonus is (120 − seconds) / 4, floored at 0. For example, 80 s gives 10 and 120 s or
		// more gives 0. Only this category also adds to "experience", the value showPost displays
		// as the score.
		float timeExp = (-dungeonTime + 120) / 4;
		if(timeExp < 0) {
			timeExp = 0;
		}
		PlayerPrefs.SetFloat("totalExperience",PlayerPrefs.GetFloat("totalExperience") + timeExp);
		PlayerPrefs.SetInt("experience",PlayerPrefs.GetInt("experience") + Mathf.FloorToInt(timeExp));
		
		timeTotal = timeExp;
		return timeExp;
	}
	
	public float getQuestExp() {
		float questExp = 0;
		int questCount = PlayerPrefs.GetInt("completedQuest");
		// The counter is cleared only when positive. At zero, questTotal keeps its previous value.
		if(questCount > 0) {
			questExp = 75 * questCount;
			PlayerPrefs.SetInt("completedQuest", 0);	
			PlayerPrefs.SetFloat("totalExperience",PlayerPrefs.GetFloat("totalExperience") + questExp);
			questTotal = questExp;
		}
		return questExp;
	}

	
	/// <summary>
	/// The fade starts at once and the ad object is looked up before the one-second wait. If no
	/// adManager exists, loading goes straight to doLoad.
	/// </summary>
	public IEnumerator checkForAd () {
		fader.SendMessage("doFadeOut");
		GameObject getAd = GameObject.Find("adManager");
		yield return new WaitForSeconds(1);
		if(isGameOver == 0) {
			if (getAd) {
				getAd.SendMessage("ShowRewardedAd",gameObject);
			} else {
				adFinished();
			}
		}
	}
	
	/// <summary>
	/// adFinished and adCanceled both continue to doLoad, so either reply leads to the same scene
	/// choice.
	/// </summary>
	public void  adFinished (){
		doLoad();
	}
	
	public void  adCanceled (){
		doLoad();
	}
	
	public IEnumerator  loadToMenu (){
		yield return new WaitForSeconds(1);
		doLoad();
	}
	
	/// <summary>
	/// Clears defeatedBoss first. With setMenu it loads the menu. On game over it loads the shop if
	/// loadShop is set, otherwise the menu. Otherwise it loads the shop if loadShop is set, then
	/// the boss scene if bossNext is set (clearing it), else the game scene.
	/// </summary>
	public void  doLoad (){
		PlayerPrefs.SetInt("defeatedBoss",0);
		if(!setMenu) {
			if(isGameOver != 0) {
				if(!loadShop) {
					Application.LoadLevel("menu");
				} else {
					Application.LoadLevel("shop");
				}
			} else {
				if(!loadShop) {
					int goBoss = PlayerPrefs.GetInt("bossNext");
					if(goBoss > 0) {
						PlayerPrefs.SetInt("bossNext", 0);
						Application.LoadLevel("boss");
					} else {
						Application.LoadLevel("game");
					}	
				} else {
					Application.LoadLevel("shop");
				}

			}
		} else {
			Application.LoadLevel("menu");
		}
		
	}
	
	/// <summary>
	/// The flag makes addExperience skip its waits and end in loadToMenu instead of the ad or score
	/// panel; once the tally has ended, loadToMenu starts here.
	/// </summary>
	public void  doMenu (){
		fader.SendMessage("doFadeOut");
		setMenu = true;
		if(tallied)StartCoroutine(loadToMenu());
	}
	
	/// <summary>
	/// On game over the score panel is shown instead of loading. loadShop stays set, so a later
	/// doLoad from that panel goes to the shop.
	/// </summary>
	public IEnumerator goToShop (){
		loadShop = true;
		PlayerPrefs.SetString("shopLoadScene", "game");
		if(isGameOver == 0) {
			fader.SendMessage("doFadeOut");
			yield return new WaitForSeconds(1);
			doLoad();	
		} else {
			showPost();
		}

	}
					
	public void showPost() {
		post.SetActive(true);          
		
		int currentExperience = PlayerPrefs.GetInt("experience");
		// The score shown and submitted is the integer "experience" value, not the summed tally.
		scoreText.text = languageText[9] + currentExperience;
		androidLeaderboard.SendMessage("submitScore",currentExperience,SendMessageOptions.DontRequireReceiver);
		
		// The share buttons for each service are shown only while its PlayerPrefs flag is 0.
		int twitterOn = PlayerPrefs.GetInt("usedTwitter");
		if(twitterOn == 0) {
			for (int i = 0; i < activeTwitter.Length; i++) {
				activeTwitter[i].SetActive(true);
			}
		} else {
			for (int i = 0; i < activeTwitter.Length; i++) {
				activeTwitter[i].SetActive(false);
			}
		}
		
		int facebookOn = PlayerPrefs.GetInt("usedFacebook");
		if(facebookOn == 0) {
			for (int i = 0; i < activeFacebook.Length; i++) {
				activeFacebook[i].SetActive(true);
			}
		} else {
			for (int i = 0; i < activeFacebook.Length; i++) {
				activeFacebook[i].SetActive(false);
			}
		}
	}
	
	public void hidePost() {
		post.SetActive(false);
	}
		
	public void postToTwitter() {
		Debug.Log("Twitter button clicked");
		androidPost.SendMessage("postToTwitter",gameObject);
	}
	
	public void postToFacebook() {
		Debug.Log("Facebook button clicked");
		androidPost.SendMessage("postToFacebook",gameObject);
	}
	
	/// <summary>
	/// Running showPost again rebuilds the panel and button visibility from the current PlayerPrefs
	/// flags.
	/// </summary>
	public void twitterPostFinished() {			
		showPost();
	}
	
	public void facebookPostFinished() {
		showPost();
	}
	
	public void rateApp() {
		Application.OpenURL("market://details?id=com.galledex.hammerbomb");
	}
	
	public void cancelPost() {
		Debug.Log("cancel clicked");
		StartCoroutine(doCancel());
	}
	
	/// <summary>
	/// Hides the panel, then fades and waits one second like the other exit paths before doLoad
	/// picks the scene.
	/// </summary>
	public IEnumerator doCancel() {
		hidePost();
		fader.SendMessage("doFadeOut");
		yield return new WaitForSeconds(1);
		doLoad();
	}
}
