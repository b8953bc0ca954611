/*
 * Runs the shop screen, with Start, Update and the UI, ad and purchase callbacks on one component.
 * Start restores the page, player level and coins from PlayerPrefs, builds one card per shopItems
 * entry and labels the continue button from the scene that opened the shop. Update eases the card
 * strip toward the current page, grows the selected card and turns mouse presses into swipes that
 * move three cards at a time. Selecting a card goes through showItemInfo. purchaseItem saves
 * ownership, counts coins down in removeCoins and redraws every card, and canBuy stays false while
 * coins are being counted.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

[System.Serializable]
public class shopManager:MonoBehaviour
{
	public shopItem[] shopItems;
	public RectTransform shopCard;
	public RectTransform shopContainer;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public Text playerCoins;
	public Text description;
	public coinSpawner spawner;
	public AudioClip coinSound;
	public Sprite lockImage;
	public Image buyOutline;
	public Text buyText;
	public Image priceCoin;
	public Text priceText;
	public Text continueButton;
	public GameObject fader;
	public GameObject shopKeeper;
	public Text beginText;
	public AudioClip buttonSound;
	public GameObject getCoinsObj;
	public Text adText;
	public Image adIcon;
	public GameObject adButton;
	public GameObject androidIAP;
	public Text removeText;
	public Image removeIcon;
	public Image removeButton;
	public Text coinText;
	public Text rateText;
	public Sprite replaceAdIcon;
	public GameObject tvosShop;
	public bool debug;
	public bool debugLevel;
	/// <summary>
	/// The stored level plus one, compared with each item's requiredLevel to decide whether it is
	/// locked.
	/// </summary>
	private int playerLevel;
	/// <summary>
	/// The coin count on screen, moved one coin at a time by removeCoins and addCoins and written
	/// back to PlayerPrefs when they finish.
	/// </summary>
	private int coinAmount;
	private float newPos;
	/// <summary>
	/// The lerp factor for the strip. Each page change resets it to 0, and it grows by 2 per
	/// second, so the move completes after half a second; updateScroll sets it to 1 to jump at
	/// once.
	/// </summary>
	private float goTime;
	/// <summary>
	/// The spacing between cards in local units, so card i sits at x = i*200.
	/// </summary>
	private float scrollScale=200;
	private int scrollPos;
	/// <summary>
	/// Holds the card objects in shopItems order, so index i refers to the same item in both;
	/// updateShoppingList and updateConnection depend on this.
	/// </summary>
	private UnityScript.Lang.Array itemArray;
	private bool canBuy=true;
	private string lastItemSelected;
	private RectTransform scaledShopCard;
	private float scaleTime;
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	private bool isTouching;
	private float touchCount;
	private bool boughtItem;
	/// <summary>
	/// False until the first showItemInfo call. That call comes from updateArrows during Start, so
	/// it neither hides beginText nor plays a sound.
	/// </summary>
	private bool showDesc;
	/// <summary>
	/// The number of cards per page, used as the page stride for scrolling and for button indices.
	/// </summary>
	private float itemLength=3.0f;
	private float startChange;

	#region Monobehaviour Methods
	public IEnumerator Start()
	{
		Time.timeScale=1.0f;
		
		string getLocalLanguage = Application.systemLanguage.ToString();
		// The three labels are used by index: 0 for a running game, 1 after game over and 2 when
		// the shop was opened from the menu. Any language other than the four checked keeps this
		// default set.
		string[] languageText=new string[]{"开始","完成","菜单"};
		if(getLocalLanguage=="French")
		{
			languageText=new string[]{"JOUER >","FINI >","菜单"};
		}
		if(getLocalLanguage=="German")
		{
			languageText=new string[]{"LOS >","FERTIG >","菜单"}; 
		}
		if(getLocalLanguage=="Spanish")
		{
			languageText=new string[]{"JUGAR >","TERMINAR >","菜单"}; 
		}
		if(getLocalLanguage=="Italian")
		{
			languageText=new string[]{"GIOCA >","FINIRE >","菜单"}; 
		}	
		
		string getLevel=PlayerPrefs.GetString("shopLoadScene");
		// Any other shopLoadScene value leaves the button text as set in the scene.
		if(getLevel=="game"||getLevel=="boss")
		{
			if(PlayerPrefs.GetInt("isGameOver")==0)
			{
				continueButton.text=languageText[0];
			}
			else
			{
				continueButton.text=languageText[1];	
			}
		}
		if(getLevel=="menu")
		{
			continueButton.text=languageText[2];
		}		
		
		scrollPos=PlayerPrefs.GetInt("scrollPos");
		if(tvosShop)
		{
			tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
		}
		
		newPos=shopContainer.localPosition.x;
		// Must be set before addShoppingList, which compares it with requiredLevel to lock cards.
		playerLevel=PlayerPrefs.GetInt("playerLevel")+1;
		
		// Cards are built first, then the arrows are updated, which also clears the selection and
		// uses up the showDesc first call. updateScroll then snaps the strip to the restored page.
		addShoppingList();
		updateArrows();
		updateScroll();
		int getCoins=PlayerPrefs.GetInt("coins");
		coinAmount=getCoins;
		playerCoins.text=getCoins.ToString();
		int firstTime=PlayerPrefs.GetInt("firstShopTime");
		// On the first visit, the first item is selected after a quarter second and the flag is
		// saved; this needs at least one entry in shopItems.
		if(firstTime==0)
		{
			beginText.enabled=false;
			yield return new WaitForSeconds(0.25f);
			showItemInfo(shopItems[0].id);
			PlayerPrefs.SetInt("firstShopTime",1);
		}
		GameObject getAds=GameObject.Find("adManager");
		// Without an adManager object, the ad label and icon are dimmed to 0.25 alpha and the
		// button is hidden. Otherwise the manager is asked for its state, and returnShopStatus
		// handles the answer.
		if(!getAds)
		{
			Color newAlphaAdsText=adText.color;
			newAlphaAdsText.a=0.25f;
			adText.color=newAlphaAdsText;
			
			Color newAlphaAdsIcon=adIcon.color;
			newAlphaAdsIcon.a=0.25f;
			adIcon.color=newAlphaAdsIcon;
			
			adButton.SetActive(false); 				 
		}
		else
		{
			getAds.SendMessage("checkShopStatus",gameObject);		
		}
		tvosArrowStatus();
	}
	
	public void Update()
	{
		goTime+=(Time.deltaTime*2);
		Vector3 containerPos=shopContainer.localPosition;
		containerPos.x=Mathf.Lerp(containerPos.x,newPos,goTime);
		shopContainer.localPosition=containerPos;	
		
		if(scaledShopCard)
		{
			scaleTime+=(Time.deltaTime*3);
			// Grows the selected card toward 0.85. showItemInfo puts the previous card back to
			// 0.75 when the selection changes.
			scaledShopCard.localScale=Vector3.Lerp(scaledShopCard.localScale,new Vector3(0.85f,0.85f,0.75f),scaleTime);
		}
		
		
		if(Input.GetKeyDown(KeyCode.Escape)) //Back button
		{
			// Leaves straight to the menu without the fade or the shopkeeper reaction used by
			// setNewScene.
			Application.LoadLevel("menu");
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			startTouch();
		}
		if(Input.GetMouseButton(0))
		{
			// endTouchPos follows the pointer for as long as the button is held, so endTouch sees
			// the last held position.
			endTouchPos=Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0))
		{
			endTouch();
		}	
		
		if(isTouching)
		{
			touchCount+=Time.deltaTime;
		}
	}
	#endregion
	#region Shop Methods
	public void startTouch()
	{
		startTouchPos=Input.mousePosition;
		isTouching=true;
	}
	
	public void endTouch()
	{
		// deltaX keeps the sign for direction, and distX is the absolute horizontal distance. A
		// swipe needs more than 25 pixels in under 0.33 seconds. Dragging left, so that start x is
		// greater than end x, pages right.
		float deltaX=startTouchPos.x-endTouchPos.x;
		float distX=Vector2.Distance(new Vector2(startTouchPos.x,0),new Vector2(endTouchPos.x,0));
		// Example: a drag from x=300 to x=250 in 0.2 seconds gives deltaX=50 and distX=50, so the
		// view pages right.
		if(distX>25)
		{
			if(touchCount<0.33f)
			{
				if(deltaX>0)
				{
					scrollRight();
				}
				if(deltaX<0)
				{
					scrollLeft();
				}
			}
		}
		isTouching=false;
		touchCount=0;
	}
	
	public void addShoppingList()
	{
		itemArray=new UnityScript.Lang.Array();
		for(int i=0;i<shopItems.Length;i++)
		{
			// Clones the template card 100 units further along z. SetParent with false keeps the
			// local values, which are then overwritten.
			RectTransform newCard=Instantiate(shopCard,shopCard.transform.position+new Vector3(0,0,100),Quaternion.Euler(0,0,0));
			itemArray.Add(newCard.gameObject);
			newCard.SetParent(shopContainer,false);
			Vector3 cardPos=newCard.localPosition;
			// Example: with startChange at 0, card 4 lands at x=800.
			cardPos.x=i*scrollScale-startChange;
			newCard.localPosition=cardPos;
			// Naming the card by item id lets showItemInfo find it with Find(id) and lets
			// updateConnection match it by name.
			newCard.name=shopItems[i].id;
			updateShoppingList(i);
		}
	}
	
	public void updateShoppingList(int i)
	{
		GameObject getCard=itemArray[i] as GameObject;
		// Each card needs children named name, price, icon, sign and purchased.
		Transform getName=getCard.transform.Find("name");
		Transform getPrice=getCard.transform.Find("price");
		Transform getIcon=getCard.transform.Find("icon");
		Transform getSign=getCard.transform.Find("sign");
		Transform getPurchased=getCard.transform.Find("purchased");
		
		Color alpha=getIcon.GetComponent<Image>().color;
		// The icon is hidden on every refresh and shown again only on locked cards, where it
		// carries the lock sprite.
		alpha.a=0;
		getIcon.GetComponent<Image>().color=alpha;
		getName.GetComponent<Text>().text=shopItems[i].name;
		getPrice.GetComponent<Text>().text=shopItems[i].price.ToString();	
		if(shopItems[i].requiredLevel<=playerLevel)
		{
			// The spawned flag keeps repeated refreshes after purchases or coin gains from placing
			// a second model on the card.
			if(!shopItems[i].spawned)
			{
				shopItems[i].spawned=true;
				GameObject spawnObj=Instantiate(shopItems[i].model,getCard.transform.position,Quaternion.Euler(270,0,0)) as GameObject;
				spawnObj.transform.parent=getCard.transform;
				spawnObj.transform.localPosition=new Vector3(0,-60,100);
			}
			// For an unlocked item, the price is red when the player cannot afford it and dark
			// gray when they can; the sign is yellow either way.
			bool checkCoins=checkPurchase(shopItems[i].price);
			if(!checkCoins)
			{
				getSign.GetComponent<Image>().color=Color.yellow;
				getPrice.GetComponent<Text>().color=Color.red;		
			}
			else
			{
				getSign.GetComponent<Image>().color=Color.yellow;
				getPrice.GetComponent<Text>().color=new Vector4(0.25f,0.25f,0.25f,1);
			}		
		}
		else
		{
			// For a locked item, the name and price fade to half alpha, the lock icon is shown and
			// the price is replaced with the required level.
			Color newAlpha=getName.GetComponent<Text>().color;
			newAlpha.a=0.5f;
			getName.GetComponent<Text>().color=newAlpha;
			getName.GetComponent<Text>().text=shopItems[i].name;
			
			Color newAlpha2=getPrice.GetComponent<Text>().color;
			newAlpha2.a=0.5f;
			getPrice.GetComponent<Text>().color=newAlpha2;		
			
			getIcon.GetComponent<Image>().sprite=lockImage;
			
			Color newLockAlpha=getIcon.GetComponent<Image>().color;
			newLockAlpha.a=1;
			getIcon.GetComponent<Image>().color=newLockAlpha;
			
			getSign.GetComponent<Image>().color=new Vector4(0.5f,0,0,1);
			getPrice.GetComponent<Text>().color=Color.red;	
			getPrice.GetComponent<Text>().text="等级"+shopItems[i].requiredLevel;
		}
		// An owned item, stored under its id as a value above 0, shows the purchased label instead
		// of the price, whether locked or not.
		if(PlayerPrefs.GetInt(shopItems[i].id)>0)
		{
			getPurchased.GetComponent<Text>().enabled=true;
			getPrice.GetComponent<Text>().text=string.Empty;
			getSign.GetComponent<Image>().enabled=false;
		}
	}
	
	public void scrollRight()
	{
		int getLimit=getScrollLimit();
		if(scrollPos<getLimit)
		{
			scrollPos++;
			if(tvosShop)
			{
				tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
			}
			PlayerPrefs.SetInt("scrollPos",scrollPos);
			// Example: scrollPos 2 gives -(2*200*3)-200 = -1400. Card 7, the middle card of that
			// page, sits at local x 1400, so the two offsets cancel.
			newPos=(-(scrollPos*scrollScale*itemLength))-scrollScale;	
			goTime=0;	
		}
		
		updateArrows(); 
		tvosArrowStatus();
	}
	
	public void scrollLeft()
	{
		if(scrollPos>0)
		{
			scrollPos--;
			if(tvosShop)
			{
				tvosShop.SendMessage("scrollStatus",scrollPos,SendMessageOptions.DontRequireReceiver);
			}			
			PlayerPrefs.SetInt("scrollPos",scrollPos);	
			newPos=(-(scrollPos*scrollScale*itemLength))-scrollScale;
			goTime=0;
		}
		updateArrows();
		tvosArrowStatus();
	}
	
	public void updateScroll()
	{
		newPos=(-(scrollPos*scrollScale*itemLength))-scrollScale;
		goTime=1f;
	}
	
	public int getScrollLimit()
	{
		// The division is done in floats. For 7 items, 2.333+0.33 rounds to 3, giving a limit of
		// 2, so the single item left over still gets page 2. For 9 items, 3.33 rounds to 3, giving
		// 2; for 0 items the limit is -1.
		int calc=(Mathf.FloorToInt(Mathf.Round(shopItems.Length/itemLength+0.33f)))-1;
		return calc;
	}
		
	public void updateArrows()
	{
		if(scrollPos<=0)
		{
			leftArrow.SetActive(false);
		}
		else
		{
			leftArrow.SetActive(true);
		}
		if(scrollPos>=getScrollLimit())
		{
			rightArrow.SetActive(false);
		}
		else
		{
			rightArrow.SetActive(true);
		}
		// Every page change also clears the selection and the purchase controls.
		showItemInfo(string.Empty);
	}
	
	public void clickedItem(int num)
	{
		// Item index is the button slot plus scrollPos*itemLength, the same three-card stride used
		// for scrolling.
		showItemInfo(shopItems[num+(scrollPos*(int)itemLength)].id);		
	}
	
	public void clickedPurchase(int num)
	{
		// A purchase goes ahead only when the item is affordable, unlocked and not already owned,
		// with the index worked out as in clickedItem.
		if(checkPurchase(shopItems[num+(scrollPos*(int)itemLength)].price)&&shopItems[num+(scrollPos*(int)itemLength)].requiredLevel<=playerLevel&&PlayerPrefs.GetInt(shopItems[num+(scrollPos*(int)itemLength)].id)==0)
		{	
			purchaseItem(shopItems[num+(scrollPos*(int)itemLength)].id);	
		}
	}
	
	public bool checkPurchase(int price)
	{
		// Reads the saved balance, not coinAmount. purchaseItem saves the reduced balance before
		// the count-down ends, so cards are judged against it. A price equal to the balance
		// passes.
		int getCoins=PlayerPrefs.GetInt("coins");
		bool calc=false;
		if(getCoins>=price)
		{
			calc=true;
		}
		return calc;
	}
	
	public void pressedPurchaseButton()
	{
		// Buys whatever id showItemInfo last recorded; purchaseItem itself checks only canBuy.
		purchaseItem(lastItemSelected);
	}
	
	public void tvosArrowStatus()
	{
		if(tvosShop)
		{
			// The tvOS object receives true only when a page to the left exists.
			if(scrollPos>0)
			{
				tvosShop.SendMessage("arrowStatus",true,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				tvosShop.SendMessage("arrowStatus",false,SendMessageOptions.DontRequireReceiver);		
			}
		}
	}
	
	public void purchaseItem(string id)
	{
		if(canBuy)
		{
			// If id matches no item, only this flag, the shopkeeper reaction, the log line and the
			// leaderboard event take effect.
			boughtItem=true;
			shopKeeper.transform.parent.SendMessage("doHappy");
			Debug.Log("Item Purchased: "+id);
			for(int i=0;i<shopItems.Length;i++)
			{
				if(id==shopItems[i].id)
				{
					PlayerPrefs.SetInt(shopItems[i].id,1);
					StartCoroutine(removeCoins(shopItems[i].price));
					// removeCoins yields after spawning its first coin and before taking any coin
					// away. At this point coinAmount still holds the old total, so the final
					// balance is saved before the cards are redrawn.
					PlayerPrefs.SetInt("coins",coinAmount-shopItems[i].price);
					for(int ii=0;ii<shopItems.Length;ii++)
					{
						updateShoppingList(ii);
					}
					showItemInfo(shopItems[i].id);
					break;
				}
			}	
			GameObject getLB=GameObject.Find("AndroidLeaderboard");
			if(getLB)
			{
				getLB.SendMessage("submitEvent","buyPerk",SendMessageOptions.DontRequireReceiver);
			}			
		}
	}
	
	public void showItemInfo(string id)
	{
		if(scaledShopCard)
		{
			// Puts the previously selected card back to its resting scale before any new
			// selection.
			scaledShopCard.localScale=new Vector3(0.75f,0.75f,0.75f);
			scaledShopCard=null;
		}
		if(showDesc)
		{
			beginText.enabled=false;
			if(id!=string.Empty)
			{
				GetComponent<AudioSource>().PlayOneShot(buttonSound);
			}
		}
		else
		{
			showDesc=true;
		}
		if(id==string.Empty)
		{
			updateConnection(string.Empty);
			buyOutline.enabled=false;
			buyText.enabled=false;
			priceCoin.enabled=false;
			priceText.enabled=false;
			description.text=string.Empty;
		}
		else
		{
			GameObject getLB=GameObject.Find("AndroidLeaderboard");
			if(getLB)
			{
				getLB.SendMessage("submitEvent","clickShopItem",SendMessageOptions.DontRequireReceiver);
			}			
			Debug.Log("show item info called from: "+id);
			lastItemSelected=id;
			string getDesc;//English desc will be default
			for(int i=0;i<shopItems.Length;i++)
			{
				if(id==shopItems[i].id)
				{
					// Find searches only the container's direct children, which addShoppingList
					// named by item id.
					RectTransform getRect=shopContainer.transform.Find(id) as RectTransform;
					if(getRect)
					{
						scaledShopCard=getRect;
						scaleTime=0;
					}
					updateConnection(id);
					string getLocalLanguage = Application.systemLanguage.ToString();
					getDesc=shopItems[i].description;
					if(getLocalLanguage=="French")
					{
						getDesc=shopItems[i].frenchDesc;
					}
					if(getLocalLanguage=="German")
					{
						getDesc=shopItems[i].germanDesc;
					}
					if(getLocalLanguage=="Spanish")
					{
						getDesc=shopItems[i].spanishDesc;
					}
					if(getLocalLanguage=="Italian")
					{
						getDesc=shopItems[i].italianDesc;
					}	
					// A blank translation falls back to the default description.
					if(getDesc==string.Empty)
					{
						getDesc=shopItems[i].description;
					}
					// An owned item hides all purchase controls. The break stops the search, since
					// the matching item has been found.
					if(PlayerPrefs.GetInt(shopItems[i].id)>0)
					{
						buyOutline.enabled=false;
						buyText.enabled=false;
						priceCoin.enabled=false;
						priceText.enabled=false;
						description.text=getDesc;	
						break;
					}					
					bool checkCoins=checkPurchase(shopItems[i].price);
					// The buy controls appear only when the item is both affordable and unlocked.
					// Otherwise only the red price shows, and the description gets the required
					// level appended.
					if(checkCoins&&shopItems[i].requiredLevel<=playerLevel)
					{
						buyOutline.enabled=true;
						buyText.enabled=true;
						priceCoin.enabled=true;
						priceText.enabled=true;
						priceText.color=Color.yellow;
						priceText.text=shopItems[i].price.ToString();
						description.text=getDesc;
					}
					else
					{
						buyOutline.enabled=false;
						buyText.enabled=false;
						priceCoin.enabled=true;
						priceText.enabled=true;
						priceText.color=Color.red;
						priceText.text=shopItems[i].price.ToString();
						description.text=getDesc+"解锁等级"+shopItems[i].requiredLevel+".";
					}
				}
			}
		}
	}
	
	public void updateConnection(string id)
	{
		for(int i=0;i<shopItems.Length;i++)
		{
			GameObject getCard=itemArray[i] as GameObject;
			Transform getBackground=getCard.transform.Find("background");
			// The matching card gets a white background and every other card is darkened. An empty
			// id darkens all of them.
			if(getCard.name==id)
			{
				getBackground.GetComponent<Image>().color=Color.white;
			}
			else
			{
				getBackground.GetComponent<Image>().color=new Vector4(0.25f,0.25f,0.25f,1);
			}
		}	
	}
	
	public IEnumerator removeCoins(int amount)
	{
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		canBuy=false;
		for(int i=0;i<amount;i++)
		{
			// Only the first min(50, amount/4) coins spawn a visual coin and wait a frame; all
			// remaining coins are counted in the last frame. Example: 100 coins spread over 25
			// frames.
			if(i<50&&i<amount*(1f/4f))
			{
				spawner.spawnCoin();
				yield return null;
			}
			coinAmount--;
			playerCoins.text=coinAmount.ToString();
		}	
		PlayerPrefs.SetInt("coins",coinAmount);
		playerCoins.text=coinAmount.ToString();
		canBuy=true;	
	}
	
	public IEnumerator addCoins(int amount)
	{
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		canBuy=false;
		for(int i=0;i<amount;i++)
		{
			if(i<50&&i<amount*(1f/4f))
			{
				spawner.spawnCoin();
				yield return null;
			}
			coinAmount++;
			playerCoins.text=coinAmount.ToString();
		}	
		PlayerPrefs.SetInt("coins",coinAmount);
		playerCoins.text=coinAmount.ToString();
		// Cards are redrawn because the new balance may make more items affordable.
		for(int i=0;i<shopItems.Length;i++)
		{
			updateShoppingList(i);
		}
		canBuy=true;	
	}	
	
	public void sceneLevelLoad()
	{
		StartCoroutine(setNewScene());
	}
	
	public IEnumerator setNewScene()
	{
		if(!boughtItem)
		{		
			// The shopkeeper reacts angrily only when nothing was bought during this visit.
			shopKeeper.transform.parent.BroadcastMessage("doMad");
		}
		fader.transform.SendMessage("doFadeOut");
		yield return new WaitForSeconds(1.05f);
		// After game over the player goes to the menu. Otherwise a pending bossNext flag is
		// cleared and the boss scene loads; without it, the scene saved in shopLoadScene loads.
		if(PlayerPrefs.GetInt("isGameOver")==0)
		{
			string getLevel=PlayerPrefs.GetString("shopLoadScene");
			if(PlayerPrefs.GetInt("bossNext")==0)
			{
				Application.LoadLevel(getLevel);			
			}
			else
			{
				PlayerPrefs.SetInt("bossNext",0);
				Application.LoadLevel("boss");			
			}
		}
		else
		{
			Application.LoadLevel("menu");
		}
	}
	
	public void openCoinPanel()
	{
		// When this stored flag is positive, the remove option is hidden and made unclickable, and
		// the ad entry gets a different label and icon.
		if(PlayerPrefs.GetInt("dsrmvd1")>0)
		{
			float setAlpha=0;
			Color newAlpha=removeText.color;
			newAlpha.a=setAlpha;
			removeText.color=newAlpha;		
			
			float setAlpha2=0;
			Color newAlpha2=removeIcon.color;
			newAlpha2.a=setAlpha2;
			removeIcon.color=newAlpha2;
			
			removeButton.raycastTarget=false;
			
			adText.text="获得100金币";
			adIcon.sprite=replaceAdIcon;
		}
		getCoinsObj.SetActive(true);	
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
		GameObject getLB=GameObject.Find("AndroidLeaderboard");
		if(getLB)
		{
			getLB.SendMessage("submitEvent","openIAP",SendMessageOptions.DontRequireReceiver);
		}		
	}
	
	public void closeCoinPanel()
	{
		getCoinsObj.SetActive(false);
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
	}	
	
	public void watchAdForCoins()
	{
		GameObject ad=GameObject.Find("adManager");
		StartCoroutine(textAnimation(adText));
		// In both branches the ad controls are dimmed and hidden. Only when adManager exists is
		// the rewarded ad requested and the event logged.
		if(ad)
		{	
			Color newAlphaAdsText=adText.color;
			newAlphaAdsText.a=0.25f;
			adText.color=newAlphaAdsText;
			
			Color newAlphaAdsIcon=adIcon.color;
			newAlphaAdsIcon.a=0.25f;
			adIcon.color=newAlphaAdsIcon;
			
			adButton.SetActive(false); 	
			
			GameObject getLB=GameObject.Find("AndroidLeaderboard");
			if(getLB)
			{
				getLB.SendMessage("submitEvent","watchCoinAd",SendMessageOptions.DontRequireReceiver);
			}
			
			ad.BroadcastMessage("ForceRewardedAd",gameObject);	
			GetComponent<AudioSource>().PlayOneShot(buttonSound);		
		}
		else
		{		
			Color newAlphaAdsText=adText.color;
			newAlphaAdsText.a=0.25f;
			adText.color=newAlphaAdsText;
			
			Color newAlphaAdsIcon=adIcon.color;
			newAlphaAdsIcon.a=0.25f;
			adIcon.color=newAlphaAdsIcon;
			
			adButton.SetActive(false);
		}	
	}
	
	public void buyCoinSack()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
		StartCoroutine(textAnimation(coinText));
		// The IAP object handles the request; iapAddCoins is the method here that counts coins up.
		androidIAP.SendMessage("purchaseCoinSack");
		
		GameObject getLB=GameObject.Find("AndroidLeaderboard");
		if(getLB)
		{
			getLB.SendMessage("submitEvent","1000coins",SendMessageOptions.DontRequireReceiver);
		}		
	}
	
	public void buyCoinChest()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
		androidIAP.SendMessage("purchaseCoinChest");
		
		GameObject getLB=GameObject.Find("AndroidLeaderboard");
		if(getLB)
		{
			getLB.SendMessage("submitEvent","5000coins",SendMessageOptions.DontRequireReceiver);
		}		
	}
	
	public void buyEpicWeapons()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
		androidIAP.SendMessage("purchaseEpicWeapons");
	}
	
	public void buyRemoveAds()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
		StartCoroutine(textAnimation(removeText));
		androidIAP.SendMessage("purchaseRemoveAds");
		// After 0.1 seconds openCoinPanel runs again, so a flag saved by then hides the remove
		// option.
		StartCoroutine(refreshPanel());
	}

	public IEnumerator refreshPanel()
	{
		yield return new WaitForSeconds(0.1f);
		openCoinPanel();		
	}
	
	public void rateApp()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);	
		StartCoroutine(textAnimation(rateText));
		Application.OpenURL("market://details?id=com.galledex.hammerbomb");					
	}	
	
	public void returnShopStatus(bool state)
	{
		// A false answer dims the ad controls and hides the ad button, as Start does without
		// adManager; true changes nothing.
		if(!state)
		{
			Color newAlphaAdsText=adText.color;
			newAlphaAdsText.a=0.25f;
			adText.color=newAlphaAdsText;
			
			Color newAlphaAdsIcon=adIcon.color;
			newAlphaAdsIcon.a=0.25f;
			adIcon.color=newAlphaAdsIcon;
			
			adButton.SetActive(false);			
		}
	}
	
	public IEnumerator adFinished()
	{
		Debug.Log("Ad Finished! Should add coins now");
		// Closes the panel first and waits a quarter second before counting up the 100 reward
		// coins.
		closeCoinPanel();
		yield return new WaitForSeconds(0.25f);
		StartCoroutine(addCoins(100));
	}
	
	public void iapAddCoins(int amount)
	{
		StartCoroutine(addCoins(amount));
	}

	public IEnumerator textAnimation(Text txt)
	{
		// Flashes the text to 0.25 alpha for 0.1 seconds, then restores the alpha it had before.
		float origAlpha=txt.color.a;
		Color newAlpha=txt.color;
		newAlpha.a=0.25f;
		txt.color=newAlpha;
		yield return new WaitForSeconds(0.1f);
		Color newAlpha2=txt.color;
		newAlpha2.a=origAlpha;
		txt.color=newAlpha2;
	}	
	#endregion
}
