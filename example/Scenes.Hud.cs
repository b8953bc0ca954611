// The Canvas of a level: faders, the HUD with uiManager, and the revive menu.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Kit;

public static partial class Scenes
{
	/// <summary>The Canvas: faders and the HUD with uiManager.</summary>
	public static GameObject Canvas()
	{
		// Every object built here hangs under this canvas, which is returned so that callers can
		// attach more to it; Revive takes such a canvas as the parent for its panel and manager.
		GameObject canvas = UI("Canvas");
		canvas.Add<CanvasScaler>();
		// The main fader starts opaque black (alpha 1), while the blood and exit faders below
		// start fully transparent (alpha 0). Each of those two gets its own faderManager with a
		// different flag set.
		Fader(canvas, "fader", false).color = new Color(0, 0, 0, 1);
		Image blood = Image("bloodFader", canvas);
		blood.color = new Color(1, 0, 0, 0);
		blood.gameObject.Add<faderManager>(f => f.bloodFader = true);
		Image exitFader = Image("exitFader", canvas);
		exitFader.color = new Color(0, 0, 0, 0);
		exitFader.gameObject.Add<faderManager>(f => f.exitFader = true);

		GameObject hud = UI("hud", canvas);
		Image weaponIcon = Image("weaponIcon", hud);
		weaponIcon.gameObject.Add<uiBounce>();
		Image coinIcon = Image("coinIcon", hud);
		coinIcon.gameObject.Add<uiBounce>();
		Image keyIcon = Image("keyIcon", hud);
		keyIcon.gameObject.Add<uiBounce>();
		Image[] hearts = new Image[5];
		// The five hearts, named heart0 to heart4, start disabled and reach uiManager through
		// hearts, along with the full and empty sprites.
		for (int i = 0; i < 5; i++) { hearts[i] = Image("heart" + i, hud); hearts[i].enabled = false; }
		slot[] slots = new slot[2];
		for (int i = 0; i < 2; i++)
		{
			// Slot names are one-based while the array is zero-based: i = 0 gives "slot1" and i =
			// 1 gives "slot2". The RectTransform cast below needs the object made by UI to carry a
			// RectTransform.
			GameObject s = UI("slot" + (i + 1), hud);
			s.Add<Image>();
			slots[i] = new slot { slotRect = (RectTransform)s.transform, slotIcon = Image("slotIcon", s) };
		}
		Sprite[] icons = new Sprite[Weapons.Length];
		// icons runs parallel to Weapons, so icons[i] is the sprite named Weapons[i] + "Icon", and
		// weaponIcons follows the weapon order.
		for (int i = 0; i < icons.Length; i++) icons[i] = Sprite(Weapons[i] + "Icon");
		UI("uiManager", canvas).Add<uiManager>(u =>
		{
			u.weaponIcon = weaponIcon; u.weaponQuantity = Text("weaponQuantity", hud);
			u.coinIcon = coinIcon; u.coinQuantity = Text("coinQuantity", hud);
			u.keyIcon = keyIcon; u.keyQuantity = Text("keyQuantity", hud);
			// Three quantity colours, in order: white, yellow, red.
			u.quantityColor = new[] { Color.white, Color.yellow, Color.red };
			u.weaponIcons = icons; u.xpQuantity = Text("xpQuantity", hud); u.levelUI = Text("levelUI", hud);
			u.hearts = hearts; u.fullHeart = Sprite("fullHeart"); u.emptyHeart = Sprite("emptyHeart");
			u.weaponSlots = slots; u.crystalText = Text("crystalText", hud);
		});
		return canvas;
	}

	/// <summary>reviveManager and its panel.</summary>
	static void Revive(GameObject canvas, bool boss)
	{
		GameObject panel = UI("revivePanel", canvas);
		// These are created before the reviveManager so the initializer can hand them over, and so
		// can also take their RectTransforms.
		Image adIcon = Image("adIcon", panel), coinIcon = Image("coinIcon", panel), buyIcon = Image("buyIcon", panel);
		Text adText = Text("adText", panel);
		GameObject manager = UI("reviveManager", canvas);
		manager.Add<reviveManager>(r =>
		{
			r.bossRevive = boss; r.title = Text("title", panel); r.priceText = Text("priceText", panel);
			r.coinIcon = coinIcon; r.buyIcon = buyIcon; r.adText = adText; r.adIcon = adIcon;
			r.adTextRect = (RectTransform)adText.transform; r.adIconRect = (RectTransform)adIcon.transform;
			r.heartIcon = Sprite("heart"); r.cancelIcon = Sprite("cancel"); r.revivePanel = panel;
		});
		// The Apple TV selection frame over the buy and cancel buttons removes itself on this build.
		GameObject tvos = UI("TVOSRevive", panel);
		tvos.Add<Image>();
		tvos.Sound();
		// TVOSRevive gets the reviveManager GameObject, not the component.
		tvos.Add<TVOSRevive>(t => { t.reviveManager = manager; t.beepSound = Clip("beep"); });
	}
}
