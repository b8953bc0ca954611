/*
 * Drives the revive panel shown when the player dies. Start sets the labels from the system
 * language, lays the panel out for boss or normal mode, hides it and finds the player. openPanel
 * sets "isGameOver", prices the coin revive from the stored purchase count and dims or hides the
 * options; if none is usable it cancels straight to game over. The buy path (buyRevive) and the ad
 * path (watchAdForRevive, then adFinished) both end in doRevive, which clears "isGameOver" and
 * either messages the player or fades out and reloads the boss scene. Progress is kept only in
 * PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class reviveManager : MonoBehaviour
{
	// Inspector
	public bool bossRevive;

	public Text title;
	public Text priceText;
	public Image coinIcon;
	public Image buyIcon;

	public Text adText;
	public Image adIcon;

	/// <summary>
	/// When the buy option is hidden, these are moved to x = 0 so the ad button sits alone in the
	/// centre.
	/// </summary>
	public RectTransform adTextRect;
	public RectTransform adIconRect;

	public Sprite heartIcon;
	public Sprite cancelIcon;
	public GameObject revivePanel;
	
	// Private
	private GameObject player; // player

	private int purchaseRevives;			// number of buy revives used 
	/// <summary>
	/// Set by setPurchasePrice to 100, 500 or 1000 for the first three purchases, and read by
	/// buyRevive and setAd, so it must be set before either runs.
	/// </summary>
	private int purchaseCost; 			// buy revive price
	private int adRevives;  				// number of ad revives used
	
	/// <summary>
	/// Once setAd sets this to false, no line in this class sets it back to true.
	/// </summary>
	private bool canShow = true;
	private bool canBuy = true;
	

	public virtual void Start ()
	{
		// setdefault revive language here
		var defaultLang = new string[] {"重来?", "复活!", "观看广告再重来?", "免费复活!"};
		
		// get language and set appropriate string array
		switch (Application.systemLanguage.ToString())
		{
			// The case labels match the name of the systemLanguage enum value; any other language
			// keeps the default array. Index 0 is the boss title, 1 the boss ad label, 2 the boss
			// title when "dsrmvd1" is not positive, and 3 the normal-mode ad label.
			case "French" :
				defaultLang = new string[] {"Réessayer?", "Revivre!", "Recommencez?", "Ravivent gratuit!"};
				break;
			case "German":
				defaultLang = new string[] {"Versuch es noch einmal?", "Wiederbeleben!", "Wiederholen?", "Freie beleben!"};
				break;
			case "Spanish":
				defaultLang = new string[] {"Inténtalo de nuevo?", "Resucitar!", "Rever?", "Revivir gratuito!"};
				break;
			case "Italian":
				defaultLang = new string[] {"Riprova?", "Resuscita!", "Riprova?", "Rivivere libero!"};
				break;
		}

		// check if menu is enabled
		var dsrmenu = PlayerPrefs.GetInt("dsrmvd1");
		
		// set layout for boss scene
		if (bossRevive)
		{
			priceText.enabled = false;
			coinIcon.enabled = false;
			buyIcon.enabled = false;

			Vector3 textPos = adTextRect.localPosition;
			textPos.x = 0;
			adTextRect.localPosition = textPos;
			
			Vector3 iconPos = adIconRect.localPosition;
			iconPos.x = 0;
			adIconRect.localPosition = iconPos;

			// When "dsrmvd1" is positive, the ad button shows the heart icon and a new label;
			// otherwise only the title changes.
			if (dsrmenu > 0)
			{
				title.text = defaultLang[0];
				adText.text = defaultLang[1];
				adIcon.sprite = heartIcon;
			}
			else
			{
				title.text = defaultLang[2];
			}
		}
		else
		{
			if (dsrmenu > 0)
			{
				adText.text = defaultLang[3];
				adIcon.sprite = heartIcon;
			}
		}

		// The panel starts hidden, and player must be found here because cancelRevive and doRevive
		// message it.
		closePanel();
		player = GameObject.Find("Player");
	}

	public virtual void openReviveMenu ()
	{
		openPanel();
	}

	public virtual void watchAdForRevive ()
	{
		Debug.Log("观看广告复活");
		var adManager = GameObject.Find("adManager");
		if (adManager)
		{
			// This GameObject is sent as the message argument; with no "adManager" object, the
			// revive is granted at once through adFinished.
			adManager.SendMessage("ForceRewardedAd", gameObject);
		}
		else
		{
			adFinished();
		}
	}
	
	public virtual void buyRevive ()
	{
		Debug.Log("Bought revive.");
		var uiManager = GameObject.Find("uiManager");
		// The cost comes from the last setPurchasePrice call. For example, the first buy takes 100
		// coins and raises the stored count to 1, so the next opening prices the revive at 500.
		uiManager.SendMessage("addCoins", -purchaseCost);
		purchaseRevives = PlayerPrefs.GetInt("purchaseRevives") + 1;
		PlayerPrefs.SetInt("purchaseRevives", purchaseRevives);


		doRevive();
	}
	
	public virtual void cancelRevive ()
	{

		PlayerPrefs.SetInt("isGameOver", 1);

		Debug.Log("Canceled revive.");

		closePanel();

		// DontRequireReceiver keeps the broadcast from raising an error when nothing handles
		// gameOver.
		player.BroadcastMessage("gameOver", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void adFinished ()
	{
		if (!bossRevive)
		{
			// Writing 1 marks the one ad revive as used, so setAd dims the ad button next time;
			// boss-mode ad revives are not recorded.
			PlayerPrefs.SetInt("adRevives", 1);
		}
		doRevive();
	}
	
	public virtual void doRevive ()
	{
		PlayerPrefs.SetInt("isGameOver", 0);

		if (!bossRevive)
		{
			player.BroadcastMessage("revivePlayer");
			
			closePanel();
		}
		else
		{
			closePanel();
			// Boss revives do not message the player; the scene is reloaded instead.
			StartCoroutine(doBossRevive());
		}
	}

	public virtual void openPanel ()
	{
		PlayerPrefs.SetInt("isGameOver", 1);

		// setPurchasePrice must run before setAd, because setAd compares coins with purchaseCost.
		setPurchasePrice();
		setAd();

		// only show menu if has ad revives or can buy
		if (canShow)
		{
			revivePanel.SetActive(true);
		}
	}
	
	public virtual void closePanel ()
	{
		revivePanel.SetActive(false);
	}

	/// <summary>
	/// Example: with purchaseRevives 1 and 300 coins, the cost is 500, so the price turns red at
	/// 25% alpha and the buy icon stops taking clicks.
	/// </summary>
	public virtual void setPurchasePrice ()
	{
		if (!bossRevive)
		{
			// get purchase revives
			purchaseRevives = PlayerPrefs.GetInt("purchaseRevives");
		
			// set price according to revive number
			if (purchaseRevives == 0)
			{
				purchaseCost = 100;
			}
			if (purchaseRevives == 1)
			{
				purchaseCost = 500;
			}
			if (purchaseRevives == 2)
			{
				purchaseCost = 1000;
			}

			// hide buy button after 3 buy revives
			if (purchaseRevives > 2)
			{
				// After three purchases the buy controls are hidden and the ad button is centred.
				priceText.enabled = false;
				coinIcon.enabled = false;
				buyIcon.enabled = false;
				
				Vector3 textPos = adTextRect.localPosition;
				textPos.x = 0;
				adTextRect.localPosition = textPos;
				
				Vector3 iconPos = adIconRect.localPosition;
				iconPos.x = 0;
				adIconRect.localPosition = iconPos;
			}
			else
			{
				// get current coins
				var coins = PlayerPrefs.GetInt("coins");

				// check if player can afford
				if (coins < purchaseCost)
				{
					priceText.color = Color.red;
					Color priceColor = priceText.color;
					priceColor.a = 0.25f;
					priceText.color = priceColor;
				
					Color coinColor = coinIcon.color;
					coinColor.a = 0.25f;
					coinIcon.color = coinColor;
					
					Color buyColor = buyIcon.color;
					buyColor.a = 0.25f;
					buyIcon.color = buyColor;
					buyIcon.raycastTarget = false;
				
					canBuy = false;
				}
				else
				{
					// White, full alpha and clicks are restored, because an earlier opening may
					// have dimmed them.
					priceText.color = Color.white;
					Color priceColor = priceText.color;
					priceColor.a = 1;
					priceText.color = priceColor;

					Color coinColor = coinIcon.color;
					coinColor.a = 1;
					coinIcon.color = coinColor;
					
					Color buyColor = buyIcon.color;
					buyColor.a = 1;
					buyIcon.color = buyColor;
					buyIcon.raycastTarget = true;
				}
			
				priceText.text = purchaseCost.ToString();
			}
		}
		else
		{
			// Boss mode never offers a coin revive.
			priceText.enabled = false;
			coinIcon.enabled = false;
			buyIcon.enabled = false;
			
			Vector3 textPos = adTextRect.localPosition;
			textPos.x = 0;
			adTextRect.localPosition = textPos;
			
			Vector3 iconPos = adIconRect.localPosition;
			iconPos.x = 0;
			adIconRect.localPosition = iconPos;
		}
	}

	public virtual void setAd ()
	{
		if (!bossRevive)
		{
			// get ad revives
			adRevives = PlayerPrefs.GetInt("adRevives");
		
			// check if user has free revive
			if (adRevives == 0)
			{
				Debug.Log("no ad revives found");
			}
			else
			{
				Debug.Log("ad revives used up!");
				
				// When the ad is used and all three purchases are gone, nothing can be offered:
				// cancelRevive ends the game, and openPanel then skips showing the panel.
				if (PlayerPrefs.GetInt("purchaseRevives") > 2)
				{
					canShow = false;
					cancelRevive();
				}
				else
				{
					Color textColor = adText.color;
					textColor.a = 0.25f;
					adText.color = textColor;

					Color iconColor = adIcon.color;
					iconColor.a = 0.25f;
					adIcon.color = iconColor;
					adIcon.raycastTarget = false;

					// get current coins
					var coins = PlayerPrefs.GetInt("coins");
					// Example: ad used, cost 500 and 300 coins means no usable option, so the game
					// ends at once.
					if (coins < purchaseCost)
					{
						canShow = false;
						cancelRevive();
					}
				}
			}
		}
	}

	public virtual IEnumerator doBossRevive ()
	{
		// The Canvas is faded first, the boss scene is reloaded by name after one second.
		GameObject.Find("Canvas").BroadcastMessage("doFadeOut", SendMessageOptions.DontRequireReceiver);

		yield return new WaitForSeconds(1);

		// reload level
		Application.LoadLevel("boss");
	}
}
