// Stand-ins for the game's outside services, which can't be had here. The scenes put them on the
// objects that the game's scripts find by name or hold in a field:
// - GameServices on "AndroidLeaderboard" (achievements, events, leaderboard): keeps what it is sent.
// - Billing on shopManager.androidIAP: answers unpaid; only a test's own call makes it pay.
// - Sharing on experienceManager.androidPost: posts nothing, marks the service used and calls the
//   sender back.
// There is no ad service stand-in: the game's own code runs without one.
using System.Collections.Generic;
using UnityEngine;

public class GameServices : MonoBehaviour
{
	/// <summary>Everything sent to the service in this process, as "kind:value".</summary>
	public static readonly List<string> sent = new List<string>();

	void Record(string entry) { sent.Add(entry); Debug.Log("Game services got " + entry); }
	public void submitAchievement(string id) { Record("achievement:" + id); }
	public void submitEvent(string id) { Record("event:" + id); }
	public void submitScore(int score) { Record("score:" + score); }
	public void loadAchievements() { Record("loadAchievements"); }
	/// <summary>The connect request of JSUseExample's button; nothing connects here.</summary>
	public void ConnectToPlaySertivce() { Record("connect"); }
}

public class Billing : MonoBehaviour
{
	/// <summary>The shop that a paid purchase calls back with its coins.</summary>
	public GameObject shop;
	bool paying;

	/// <summary>For a test only: from now on purchases go through as paid.</summary>
	public void payForTest() { paying = true; }

	bool Paid(string product)
	{
		Debug.Log("Billing: " + product + (paying ? " paid (test)" : " not paid: no store here"));
		return paying;
	}

	public void purchaseCoinSack() { if (Paid("coin sack")) shop.SendMessage("iapAddCoins", 1000); }
	public void purchaseCoinChest() { if (Paid("coin chest")) shop.SendMessage("iapAddCoins", 5000); }
	public void purchaseEpicWeapons() { if (Paid("epic weapons")) PlayerPrefs.SetInt("usingEpicWeapons", 1); }
	public void purchaseRemoveAds() { if (Paid("remove ads")) PlayerPrefs.SetInt("dsrmvd1", 1); }
}

public class Sharing : MonoBehaviour
{
	public void postToTwitter(GameObject sender)
	{
		Debug.Log("Sharing: nothing can be posted here (Twitter)");
		PlayerPrefs.SetInt("usedTwitter", 1);
		sender.SendMessage("twitterPostFinished");
	}

	public void postToFacebook(GameObject sender)
	{
		Debug.Log("Sharing: nothing can be posted here (Facebook)");
		PlayerPrefs.SetInt("usedFacebook", 1);
		sender.SendMessage("facebookPostFinished");
	}
}
