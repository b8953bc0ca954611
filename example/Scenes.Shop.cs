// The "shop" scene: shopManager with its cards, buttons, texts, keeper, coin spawner, fader, the
// coin panel with the billing stand-in, and the Apple TV selector (which removes itself here).
// The UI buttons' clicks are the messages the tests and the example send to shopManager.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>The perks on sale, in shop order: the PlayerPrefs id the game reads, the card's
	/// name, the price in coins, the player level it needs and what it does.</summary>
	public static readonly (string id, string name, int price, int level, string desc)[] ShopStock =
	{
		("looter1", "Looter", 100, 1, "Chests hold 5 more coins."),
		("locksmith1", "Locksmith", 150, 1, "Chests drop a key 3 times in 10."),
		("healer1", "Healer", 150, 2, "Chests drop a heart 3 times in 10."),
		("traveler1", "Traveler", 200, 2, "Opens a slot to store a spare weapon."),
		("endure1", "Endurance", 250, 3, "Start with 4 hearts."),
		("trapper1", "Trapper", 250, 3, "Dodge a trap 1 time in 4."),
		("thickskin1", "Thick Skin", 300, 4, "Shrug off 1 hit in 10."),
		("sprint1", "Sprint", 300, 4, "The hammer rush runs faster."),
		("academic1", "Academic", 300, 5, "Each crystal gives 5 more XP."),
		("compass1", "Compass", 400, 5, "The exit shows on the map."),
		("vision1", "Vision", 400, 6, "Torches can be found in chests."),
		("boom1", "Boom", 400, 6, "Bombs blast wider."),
		("archer2", "Fire Arrows", 500, 7, "Arrows explode where they hit."),
		("scifi1", "Sci-fi", 500, 7, "Some levels are built in the future."),
		("looter2", "Looter II", 500, 8, "Chests hold 5 more coins."),
		("locksmith2", "Locksmith II", 600, 8, "Chests drop a key 4 times in 10."),
		("healer2", "Healer II", 600, 9, "Chests drop a heart 4 times in 10."),
		("traveler2", "Traveler II", 700, 9, "Opens a second weapon slot."),
		("endure2", "Endurance II", 800, 10, "Start with 5 hearts."),
		("trapper2", "Trapper II", 800, 10, "Dodge a trap 1 time in 2."),
		("sprint2", "Sprint II", 800, 11, "The hammer rush runs faster still."),
		("academic2", "Academic II", 900, 11, "Each crystal gives 5 more XP."),
		("boom2", "Boom II", 900, 12, "Bombs blast wider still."),
		("archer3", "Arrow Keeper", 1000, 12, "Arrows stay where they land to be picked up."),
		("looter3", "Looter III", 1200, 14, "Chests hold 5 more coins."),
		("locksmith3", "Locksmith III", 1200, 14, "Chests drop a key 5 times in 10."),
		("healer3", "Healer III", 1200, 15, "Chests drop a heart 5 times in 10."),
		("academic3", "Academic III", 1500, 15, "Each crystal gives 5 more XP."),
	};

	public static void Shop()
	{
		Leaderboard();
		Obj("Main Camera", null, new Vector3(0, 1, -10)).Add<Camera>();
		GameObject music = Obj("shopMusic");
		music.Sound().clip = Clip("shopAmbience", 30);
		music.Add<shopMusic>();

		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		// The cards sit 200 apart in the container; six show at a time, a page scrolls three.
		GameObject container = UI("shopContainer", canvas, new Vector3(-300, 100, 0));
		GameObject left = Image("leftArrow", canvas).gameObject;
		left.transform.localPosition = new Vector3(-700, 100, 0);
		GameObject right = Image("rightArrow", canvas).gameObject;
		right.transform.localPosition = new Vector3(700, 100, 0);
		Text coins = Text("playerCoins", canvas);
		Text description = Text("description", canvas);
		Text begin = Text("beginText", canvas, "Tap an item to see what it does");
		Image priceCoin = Image("priceCoin", canvas);
		Text priceText = Text("priceText", canvas);
		GameObject buy = UI("buyButton", canvas, new Vector3(0, -300, 0));
		Image buyOutline = buy.Add<Image>();
		buy.Add<buyButton>();
		Text buyText = Text("buyText", buy, "BUY");
		Text cont = Text("continueButton", canvas);
		GameObject getCoinsButton = UI("getCoinsButton", canvas, new Vector3(700, 400, 0));
		Text("getCoinsText", getCoinsButton, "+");

		// The coin panel: the ad for coins, the in-app purchases and rate.
		GameObject panel = UI("getCoins", canvas).Inactive();
		GameObject adButton = UI("adButton", panel);
		Text adText = Text("adText", adButton, "Watch an ad");
		Image adIcon = Image("adIcon", adButton);
		Text coinText = Text("coinText", UI("coinSackButton", panel), "1000 coins");
		Text("coinChestText", UI("coinChestButton", panel), "5000 coins");
		Text("epicText", UI("epicWeaponsButton", panel), "Epic weapons");
		GameObject remove = UI("removeAdsButton", panel);
		Image removeButton = remove.Add<Image>();
		Text removeText = Text("removeText", remove, "Remove ads");
		Image removeIcon = Image("removeIcon", remove);
		Text rateText = Text("rateText", UI("rateButton", panel), "Rate");
		UI("closeButton", panel);

		// The keeper: shopManager holds his model and messages its parent.
		GameObject keeper = Obj("shopKeeper", null, new Vector3(2, 0, 0));
		GameObject keeperModel = Obj("keeperModel", keeper);
		Animator keeperAnim = keeperModel.Add<Animator>();
		keeper.Add<shopKeeper>(k => k.anim = keeperAnim);

		GameObject spawner = Obj("coinSpawner", null, new Vector3(0, 1, 0));
		GameObject coinPos = Obj("coinPos", spawner);
		coinSpawner coinSpawner = spawner.Add<coinSpawner>(c => { c.coinPrefab = Coin(); c.coinPos = coinPos.transform; });

		Image fader = Fader(canvas);
		GameObject billing = Obj("androidIAP");
		GameObject manager = Obj("shopManager");
		billing.Add<Billing>(b => b.shop = manager);

		// The Apple TV selector removes itself on this build.
		GameObject tvos = UI("TVOSShop", canvas);
		tvos.Sound();
		Image selector = Image("shopSelector", canvas);
		tvos.Add<TVOSShop>(t =>
		{
			t.leftArrow = left.GetComponent<Image>(); t.rightArrow = right.GetComponent<Image>();
			t.shopSelector = selector; t.selectorRect = (RectTransform)selector.transform;
			t.playText = cont; t.buyText = buyText; t.buyOutline = buyOutline;
			t.shopManager = manager; t.beepSound = Clip("beep");
		});

		shopItem[] items = new shopItem[ShopStock.Length];
		for (int i = 0; i < items.Length; i++)
		{
			var s = ShopStock[i];
			items[i] = new shopItem { id = s.id, name = s.name, price = s.price, requiredLevel = s.level, description = s.desc, model = Host.Prefab(s.id + "Model") };
		}
		manager.Sound();
		manager.Add<shopManager>(m =>
		{
			m.shopItems = items; m.shopCard = ShopCard(); m.shopContainer = (RectTransform)container.transform;
			m.leftArrow = left; m.rightArrow = right; m.playerCoins = coins; m.description = description;
			m.spawner = coinSpawner; m.coinSound = Clip("coins"); m.lockImage = Sprite("lock");
			m.buyOutline = buyOutline; m.buyText = buyText; m.priceCoin = priceCoin; m.priceText = priceText;
			m.continueButton = cont; m.fader = fader.gameObject; m.shopKeeper = keeperModel; m.beginText = begin;
			m.buttonSound = Clip("button"); m.getCoinsObj = panel; m.adText = adText; m.adIcon = adIcon;
			m.adButton = adButton; m.androidIAP = billing; m.removeText = removeText; m.removeIcon = removeIcon;
			m.removeButton = removeButton; m.coinText = coinText; m.rateText = rateText;
			m.replaceAdIcon = Sprite("coinIcon"); m.tvosShop = tvos;
		});
	}

	/// <summary>The card prefab: the parts updateShoppingList and updateConnection look up by name.</summary>
	static RectTransform ShopCard()
	{
		GameObject card = Host.Prefab("shopCard", true);
		card.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		Image("background", card);
		Image("sign", card);
		Image("icon", card);
		Text("name", card);
		Text("price", card);
		Text("purchased", card, "PURCHASED").enabled = false;
		return (RectTransform)card.transform;
	}

	/// <summary>A weapon model with its own mesh and material, and skinManager with the epic skin
	/// that the epic weapons purchase puts on it.</summary>
	static void EpicSkin(GameObject weapon)
	{
		weapon.Add<MeshFilter>(f => f.mesh = Mesh(weapon.name + "Mesh"));
		weapon.Add<MeshRenderer>(r => r.sharedMaterial = Material(weapon.name + "Material"));
		weapon.Add<skinManager>(s => s.skins = new[] { new skin { name = "epic", mesh = Mesh("epic" + weapon.name + "Mesh"), material = Material("epic" + weapon.name + "Material") } });
	}
}
