/*
 * Runs the shop scene and the screens around it through the engine host. Each test starts the app
 * and sets PlayerPrefs the way other screens would leave them. It then opens the shop, either with
 * the menu manager's message or by loading the scene straight away, sends the messages its buttons
 * send, and checks texts, images, prefs and the events collected in GameServices.sent. The helpers
 * look objects up by name on each call, so they only work once the scene holding them is loaded.
 * Purchases, the page and coins live in PlayerPrefs, which is why later steps reload the shop and
 * read the prefs back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

// The shop (J26), its coin panel (J27), the cat's daily gift (J28), the epic weapon skin (J29) and
// the game services (J30). A UI button's click is the message it sends to its target.
public class ShopTests
{
	/// <summary>
	/// Found by name on every use, so after a reload of the shop it returns the new manager instead
	/// of one from the old scene.
	/// </summary>
	static GameObject Manager { get { return GameObject.Find("shopManager"); } }
	static shopManager Shop { get { return Manager.GetComponent<shopManager>(); } }
	static void Send(string message) { Manager.SendMessage(message); }
	/// <summary>
	/// The slot is added to the page times three to pick a stock entry. With scrollPos 1, slot 1 is
	/// entry 4 (endure1); on page 0, slot 3 is entry 3 (traveler1).
	/// </summary>
	static void Send(string message, int slot) { Manager.SendMessage(message, slot); }
	static Text Txt(string name) { return GameObject.Find(name).GetComponent<Text>(); }
	static Image Img(string name) { return GameObject.Find(name).GetComponent<Image>(); }
	/// <summary>
	/// Cards are children of shopContainer named by item id, one per stock entry, as the child
	/// count check in the first test shows.
	/// </summary>
	static Transform Card(string id) { return GameObject.Find("shopContainer").transform.Find(id); }
	/// <summary>
	/// Expected texts come from Scenes.ShopStock rather than being repeated here; First throws if
	/// no entry has the id.
	/// </summary>
	static string Desc(string id) { return Scenes.ShopStock.First(s => s.id == id).desc; }

	/// <summary>The menu's Shop button: it writes "menu" as the way back and loads the shop.</summary>
	static void OpenFromMenu()
	{
		Host.Run(1);
		GameObject.Find("menuManager").SendMessage("loadShop");
		// The scene change is not immediate, so the test waits for it and fails if the shop has
		// not loaded within three seconds.
		Assert.True(Host.RunUntil(() => Host.Scene == "shop", 3));
		Host.Run(0.5f);
	}

	/// <summary>The shop opened from the results screen, with the prefs its writer leaves.</summary>
	static void OpenFromResults(string back, int gameOver)
	{
		Host.Frame();
		// Both prefs are written before the load so the shop reads them as it starts.
		// shopLoadScene decides where the way out leads; isGameOver at 1 sends the way out to the
		// menu instead, as the game-over test shows.
		PlayerPrefs.SetString("shopLoadScene", back);
		PlayerPrefs.SetInt("isGameOver", gameOver);
		Application.LoadLevel("shop");
		Host.Frame();
		Host.Run(0.5f);
	}

	/// <summary>
	/// Press, drag and release at one height. Dragging from right to left pages forward: 1200 to
	/// 600 moves to page 1. The 0.6 s run comes before the container's position is read.
	/// </summary>
	static void Swipe(float fromX, float toX)
	{
		Host.Mouse(true, new Vector2(fromX, 500));
		Host.MouseMove(new Vector2(toX, 500));
		Host.Mouse(false, new Vector2(toX, 500));
		Host.Run(0.6f);
	}

	[Fact]
	public void J26_shop_shows_an_item_sells_it_and_goes_back_to_the_level()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("coins", 300);
		PlayerPrefs.SetInt("playerLevel", 2);
		OpenFromResults("game", 0);

		Assert.Equal("开始", Txt("continueButton").text);
		Assert.Equal("300", Txt("playerCoins").text);
		Assert.Equal(Scenes.ShopStock.Length, GameObject.Find("shopContainer").transform.childCount);
		Assert.Equal("Looter", Card("looter1").Find("name").GetComponent<Text>().text);
		// The player is at level 2, so vision1's price label shows the level it needs instead of a
		// coin price.
		Assert.Equal("等级6", Card("vision1").Find("price").GetComponent<Text>().text);
		Assert.Equal(Desc("looter1"), Txt("description").text);
		Assert.False(Shop.leftArrow.activeSelf);

		Swipe(1200, 600);
		Assert.Equal(1, PlayerPrefs.GetInt("scrollPos"));
		Assert.True(Shop.leftArrow.activeSelf);
		// Page 1 puts the container at -800, so each page is 800 units wide.
		Assert.Equal(-800, GameObject.Find("shopContainer").transform.localPosition.x, 1);
		Send("clickedItem", 1);
		Assert.Equal(Desc("endure1"), Txt("description").text);
		Assert.True(Img("buyButton").enabled);
		// endure1 costs 250 of the 300 coins, which leaves the 50 checked after the buy.
		Assert.Equal("250", Txt("priceText").text);

		GameObject.Find("buyButton").SendMessage("purchaseItem");
		Assert.True(GameObject.Find("keeperModel").GetComponent<Animator>().GetBool("happy"));
		Assert.Equal(1, PlayerPrefs.GetInt("endure1"));
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Assert.Contains("event:buyPerk", GameServices.sent);
		// The prefs drop to 50 at once, but the flying coin exists only after a frame, and the
		// shown total reaches 50 only after the count-down time.
		Host.Frame();
		Assert.NotNull(GameObject.Find("coin(Clone)"));
		Host.Run(1.5f);
		Assert.Equal("50", Txt("playerCoins").text);
		Assert.True(Card("endure1").Find("purchased").GetComponent<Text>().enabled);
		Assert.False(Img("buyButton").enabled);

		// The way out goes back to the level, where the perk gives a fourth heart.
		Send("sceneLevelLoad");
		Assert.True(Host.RunUntil(() => Host.Scene == "game", 2));
		Host.Run(0.5f);
		// The usual 3 hearts plus the one from endure1 give the 4 checked here.
		Assert.Equal(4, PlayerPrefs.GetInt("currentHealth"));
		Assert.Null(GameObject.Find("keeperModel"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Shop_pages_reach_every_item_once_with_the_arrows_hidden_at_the_ends()
	{
		Scenes.StartApp();
		OpenFromMenu();
		Assert.Equal("菜单", Txt("continueButton").text);
		// last is the final page index at three cards a page. With 10 items, (10 - 1) / 3 = 3, so
		// the pages run from 0 to 3.
		int items = Scenes.ShopStock.Length, last = (items - 1) / 3;
		for (int page = 0; page <= last; page++)
		{
			Assert.Equal(page > 0, Shop.leftArrow.activeSelf);
			Assert.Equal(page < last, Shop.rightArrow.activeSelf);
			for (int slot = 0; slot < 3 && page * 3 + slot < items; slot++)
			{
				Send("clickedItem", slot);
				Assert.Equal(Scenes.ShopStock[page * 3 + slot].desc + "解锁等级" + Scenes.ShopStock[page * 3 + slot].level + ".", Txt("description").text);
			}
			// scrollRight is also sent on the last page, and the check after the loop needs
			// scrollPos to stay at last.
			Send("scrollRight");
		}
		Assert.Equal(last, PlayerPrefs.GetInt("scrollPos"));

		// The page is kept for the next visit; the arrows page back to the start.
		Host.Load("shop");
		Host.Run(0.5f);
		Send("clickedItem", 0);
		Assert.Equal(Scenes.ShopStock[last * 3].desc, Txt("description").text.Split("解锁")[0]);
		for (int page = last; page > 0; page--) Send("scrollLeft");
		Assert.False(Shop.leftArrow.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("scrollPos"));

		// Leaving without buying makes the keeper mad; the shop goes back where it came from.
		Send("sceneLevelLoad");
		// The mad flag is read one frame after leaving, before the menu scene replaces the keeper.
		Host.Frame();
		Assert.True(GameObject.Find("keeperModel").GetComponent<Animator>().GetBool("mad"));
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 2));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Shop_refuses_an_owned_item_a_locked_item_a_dear_item_and_a_buy_while_counting()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("coins", 1000);
		// looter1 is already owned, so its card shows purchased with an empty price. Neither
		// selecting it nor buying it enables the buy button or spends coins.
		PlayerPrefs.SetInt("looter1", 1);
		OpenFromMenu();
		Assert.True(Card("looter1").Find("purchased").GetComponent<Text>().enabled);
		Assert.Equal("", Card("looter1").Find("price").GetComponent<Text>().text);

		Send("clickedItem", 0);
		Assert.False(Img("buyButton").enabled);
		Send("clickedPurchase", 0);
		// Slot 2 is healer1, which stays locked with playerLevel unset and asks for level 2.
		Send("clickedItem", 2);
		Assert.False(Img("buyButton").enabled);
		Assert.EndsWith("解锁等级2.", Txt("description").text);
		Send("clickedPurchase", 2);
		Host.Frame();
		Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("healer1"));

		// A second buy while the coins still count down is dropped.
		PlayerPrefs.SetInt("playerLevel", 1);
		Host.Load("shop");
		Host.Run(0.5f);
		Send("clickedPurchase", 1);
		Send("clickedPurchase", 2);
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("locksmith1"));
		Assert.Equal(0, PlayerPrefs.GetInt("healer1"));
		Assert.Equal(850, PlayerPrefs.GetInt("coins"));
		// Once the count has ended, the same healer1 buy goes through: 850 - 150 = 700.
		Send("clickedPurchase", 2);
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("healer1"));
		Assert.Equal("700", Txt("playerCoins").text);

		// Too few coins: the price turns red and the buy is refused.
		PlayerPrefs.SetInt("coins", 150);
		Host.Load("shop");
		Host.Run(0.5f);
		// 150 coins are below traveler1's price, so both the detail price and the card price turn
		// red.
		Send("clickedItem", 3);
		Assert.Equal(Color.red, Txt("priceText").color);
		Assert.Equal(Color.red, Card("traveler1").Find("price").GetComponent<Text>().color);
		Send("clickedPurchase", 3);
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("traveler1"));
		Assert.Equal(150, PlayerPrefs.GetInt("coins"));

		// The back key leaves for the menu.
		Host.Press(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.Equal("menu", Host.Scene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Shop_leaves_for_the_menu_after_a_game_over_and_for_a_pending_boss()
	{
		Scenes.StartApp();
		// isGameOver at 1 changes the continue label and sends the way out to the menu, even
		// though the way back says game.
		OpenFromResults("game", 1);
		Assert.Equal("完成", Txt("continueButton").text);
		Send("sceneLevelLoad");
		Assert.True(Host.RunUntil(() => Host.Scene == "menu", 2));

		// The boss arena is another part's scene; here only the way there counts.
		PlayerPrefs.SetInt("bossNext", 1);
		OpenFromResults("game", 0);
		Send("sceneLevelLoad");
		Assert.True(Host.RunUntil(() => Host.Scene == "boss", 2));
		Assert.Equal(0, PlayerPrefs.GetInt("bossNext"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J27_coin_panel_grants_nothing_unpaid_then_the_packs_when_billing_pays()
	{
		Scenes.StartApp();
		OpenFromMenu();
		// Before billing pays, the ad button is hidden and the panel's ad text and icon are dimmed
		// to alpha 0.25.
		Assert.False(Shop.adButton.activeSelf);
		Send("openCoinPanel");
		Assert.Equal(0.25f, Shop.adText.color.a);
		Assert.Equal(0.25f, Shop.adIcon.color.a);

		// Every purchase goes through Billing, which has not yet been told to pay. None of them
		// grants coins, the epic skin or the remove-ads flag.
		Send("watchAdForCoins");
		Send("buyCoinSack");
		Send("buyCoinChest");
		Send("buyEpicWeapons");
		Send("buyRemoveAds");
		Host.Run(2);
		Assert.Equal("0", Txt("playerCoins").text);
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("usingEpicWeapons"));
		Assert.Equal(0, PlayerPrefs.GetInt("dsrmvd1"));
		Assert.True(Img("removeAdsButton").raycastTarget);

		// payForTest makes later requests succeed. The sack then adds 1000 and the chest 5000, for
		// a total of 6000.
		GameObject.Find("androidIAP").GetComponent<Billing>().payForTest();
		Send("buyCoinSack");
		Host.Run(2);
		Assert.Equal("1000", Txt("playerCoins").text);
		Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
		Send("buyCoinChest");
		Host.Run(2);
		Assert.Equal(6000, PlayerPrefs.GetInt("coins"));
		// At 6000 coins, looter1's card price is drawn in dark grey (0.25) rather than red.
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1), Card("looter1").Find("price").GetComponent<Text>().color);
		Send("buyRemoveAds");
		Host.Run(0.5f);
		// Removing ads turns off the button's raycasts and hides its text, and the ad offer text
		// switches to its 100-coin label.
		Assert.False(Img("removeAdsButton").raycastTarget);
		Assert.Equal(0, Txt("removeText").color.a);
		Assert.Equal("获得100金币", Shop.adText.text);
		Send("buyEpicWeapons");
		Assert.Equal(1, PlayerPrefs.GetInt("usingEpicWeapons"));

		Send("rateApp");
		Assert.StartsWith("market://details?id=", Assert.Single(Host.OpenedURLs));
		Send("closeCoinPanel");
		Assert.Null(GameObject.Find("getCoins"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J28_cat_gives_100_coins_once_on_a_new_day()
	{
		Scenes.StartApp();
		PlayerPrefs.SetInt("firstTimePlaying", 1);
		PlayerPrefs.SetInt("coins", 5);
		// dailyTime holds a yyyyMMdd date as an int, so yesterday's value makes today a new day.
		// firstTimePlaying at 1 is what separates this test from the first-launch one, where the
		// cat gives nothing.
		PlayerPrefs.SetInt("dailyTime", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));
		Host.Frame();
		Host.Frame();
		GameObject cat = GameObject.Find("cat");
		Material z = GameObject.Find("zParticle").GetComponent<ParticleSystemRenderer>().material;
		// The particle texture marks a pending gift: dollarSign before the press, zSign after it.
		Assert.Equal("dollarSign", z.mainTexture.name);

		cat.SendMessage("catPressed");
		// 5 + 100 = 105. A second press gives nothing and plays the dontTouch clip.
		Assert.Equal(105, PlayerPrefs.GetInt("coins"));
		Assert.Equal("zSign", z.mainTexture.name);
		Assert.NotNull(GameObject.Find("coin(Clone)"));
		cat.SendMessage("catPressed");
		Assert.Equal(105, PlayerPrefs.GetInt("coins"));
		Assert.Equal("dontTouch", cat.GetComponent<AudioSource>().played.Last().name);

		// Back on the menu the same day, the cat still sleeps.
		Host.Load("menu");
		Host.Frame();
		GameObject.Find("cat").SendMessage("catPressed");
		Assert.Equal(105, PlayerPrefs.GetInt("coins"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Cat_gives_nothing_on_the_first_launch()
	{
		Scenes.StartApp();
		Host.Frame();
		Host.Frame();
		GameObject.Find("cat").SendMessage("catPressed");
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
		// dailyTime stays 0, so a first launch neither pays nor records a day.
		Assert.Equal(0, PlayerPrefs.GetInt("dailyTime"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// weapons[0] is read as the dagger's slot; the @ lets the keyword object be used as a field
	/// name.
	/// </summary>
	static GameObject Dagger() { return GameObject.Find("Player").GetComponent<weaponsManager>().weapons[0].@object; }

	[Fact]
	public void J29_epic_skin_goes_on_the_weapons_only_when_owned()
	{
		Scenes.StartApp();
		Host.Frame();
		Host.Load("game");
		Host.Run(0.5f);
		GameObject dagger = Dagger();
		Assert.Equal("DaggerMesh", dagger.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal("DaggerMaterial", dagger.GetComponent<Renderer>().material.name);

		// The skin is chosen when the game scene loads, so the pref only takes effect after a
		// reload.
		PlayerPrefs.SetInt("usingEpicWeapons", 1);
		Host.Load("game");
		Host.Run(0.5f);
		dagger = Dagger();
		Assert.Equal("epicDaggerMesh", dagger.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal("epicDaggerMaterial", dagger.GetComponent<Renderer>().material.name);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J30_achievements_button_and_the_shops_events_reach_game_services()
	{
		Scenes.StartApp();
		Host.Run(1.2f);
		GameObject.Find("gameServicesButton").SendMessage("pressedButton");
		// GameServices.sent keeps every message in order; the app-load event is already there
		// before the button press.
		Assert.Equal(new[] { "event:appLoaded", "loadAchievements" }, GameServices.sent);

		OpenFromMenu();
		Send("clickedItem", 1);
		Send("openCoinPanel");
		Send("buyCoinSack");
		Send("buyCoinChest");
		// Skip(2) drops the two menu entries checked above, so the rest must be the shop's events
		// alone, in this order.
		Assert.Equal(new[] { "event:clickShopItem", "event:clickShopItem", "event:openIAP", "event:1000coins", "event:5000coins" }, GameServices.sent.Skip(2));
		Assert.Empty(Host.Errors);
	}
}
