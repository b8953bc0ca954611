/*
 * Drives a step-by-step hint display: startTutorial shows one localized hint with its arrow or tap
 * icon, and stopTutorial clears it and may start a follow-up. Hints are started by other objects
 * through startTutorial, and by Update after 2.5 seconds of unpaused time if the player has not
 * clicked yet. Each hint can name a follow-up in newTutorial and set delay, so tapping through
 * chest, grabWeapon, grabComplete, or tapCrystal, map, down, runs as a chain. Update ends
 * touch-based hints when a click or the Touchpad button is released, and ends the map hint after
 * 3.75 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class tutorialManager : MonoBehaviour
{
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject downArrow;
	public GameObject upArrow;
	public GameObject mapArrow;
	public GameObject direction1;
	public GameObject direction2;
	public GameObject direction3;
	public GameObject direction4;
	public GameObject direction5;
	public GameObject direction6;
	public GameObject backTrigger;
	public GameObject tap;
	public Text txt;
	/// <summary>
	/// True while the current hint is dismissed by releasing a click or the Touchpad button; set
	/// only by the start, tapCrystal, map, chest, grabWeapon and enemy hints.
	/// </summary>
	private bool touchBasedTutorial;
	/// <summary>
	/// Name of the hint stopTutorial starts next; empty ends the chain. startTutorial clears it
	/// before waiting, so each hint must set it again.
	/// </summary>
	private string newTutorial = string.Empty;
	/// <summary>
	/// Set once the start hint has been scheduled or the player clicked within the first 2.5
	/// seconds; either way Update will not schedule the start hint again.
	/// </summary>
	private bool tapped;
	private float counter;
	private bool showingMap;
	private float mapCounter;
	/// <summary>
	/// Wait in seconds at the start of every startTutorial call; chest sets 0.25 so the chained
	/// grabWeapon hint appears a quarter second after the tap, and grabWeapon sets it back to 0.
	/// </summary>
	private float delay;
	/// <summary>
	/// Selects the text variant: 0 for any language not matched in Start, 1 to 4 for French,
	/// German, Spanish and Italian.
	/// </summary>
	private int langSet;
	
	public virtual void  Start()
	{
		resetTutorial();
		// Records level 1 as the current level, with its name, in PlayerPrefs.
		PlayerPrefs.SetString("lastLevelName", "关 1 - 地牢");
		PlayerPrefs.SetInt("currentLevel", 1);
		// The systemLanguage enum name is compared as a string; any language other than these four
		// keeps langSet at 0.
		string lang = Application.systemLanguage.ToString();
		if (lang == "French")
		{
			langSet = 1;
		}
		if (lang == "German")
		{
			langSet = 2;
		}
		if (lang == "Spanish")
		{
			langSet = 3;
		}
		if (lang == "Italian")
		{
			langSet = 4;
		}
	}
	
	/// <summary>
	/// SendMessage without options requires a receiver, so each of these indicator objects needs a
	/// component with turnOff, or Unity logs an error.
	/// </summary>
	public virtual void  resetTutorial()
	{
		tap.SendMessage("turnOff");
		leftArrow.SendMessage("turnOff");
		rightArrow.SendMessage("turnOff");
		downArrow.SendMessage("turnOff");
		upArrow.SendMessage("turnOff");
		mapArrow.SendMessage("turnOff");
		txt.text = string.Empty;
	}
	
	public virtual void  Update()
	{
		// Nothing advances while timeScale is 0, including the start countdown and the map timer.
		if (!(Time.timeScale <= 0))
		{
			if (!tapped)
			{
				counter += Time.deltaTime;
				if (counter <= 2.5f)
				{
				}
				else
				{
					tapped = true;
					StartCoroutine(startTutorial("start"));
				}
				// A click before the 2.5 second countdown runs out sets tapped, so the start hint
				// is skipped.
				if (Input.GetMouseButtonDown(0))
				{
					tapped = true;
				}
			}
			// Either release ends the hint, and stopTutorial then starts any chained hint.
			if (touchBasedTutorial)
			{
				if (Input.GetMouseButtonUp(0))
				{
					touchBasedTutorial = false;
					stopTutorial();
				}
				if (Input.GetButtonUp("Touchpad"))
				{
					touchBasedTutorial = false;
					stopTutorial();
				}
			}
			// The map hint ends on its own after 3.75 seconds of unpaused time even without a tap.
			if (showingMap)
			{
				mapCounter += Time.deltaTime;
				if (mapCounter <= 3.75f)
				{
				}
				else
				{
					showingMap = false;
					stopTutorial();
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the hint named by type after clearing the previous one; an unknown name leaves the
	/// display blank. Each branch turns on its indicator, sets the text for langSet, and may set
	/// newTutorial, delay or scene objects for the next step.
	/// </summary>
	public virtual IEnumerator startTutorial(string type)
	{
		newTutorial = string.Empty;
		resetTutorial();
		// delay holds the value left by the previous hint, such as 0.25 after chest, so this wait
		// paces the chained step.
		if (!(delay <= 0))
		{
			yield return new WaitForSeconds(delay);
		}
		if (type == "start")
		{
			tap.SendMessage("turnOn");
			touchBasedTutorial = true;
			if (langSet == 0)
			{
				txt.text = "点击开始游戏";
			}
			if (langSet == 1)
			{
				txt.text = "Taper pour commencer.";
			}
			if (langSet == 2)
			{
				txt.text = "Tippe um das Spiel\nzu starten.";
			}
			if (langSet == 3)
			{
				txt.text = "Toca para Jugar.";
			}
			if (langSet == 4)
			{
				txt.text = "Tocca per cominciare\nla partita.";
			}
		}
		if (type == "left")
		{
			leftArrow.SendMessage("turnOn");
			if (langSet == 0)
			{
				txt.text = "向左滑动转弯.";
			}
			if (langSet == 1)
			{
				txt.text = "Glisser vers la\ngauche pour tourner.";
			}
			if (langSet == 2)
			{
				txt.text = "Wische nach links\num zu drehen.";
			}
			if (langSet == 3)
			{
				txt.text = "Desplaza a la\nizquierda para doblar.";
			}
			if (langSet == 4)
			{
				txt.text = "Swipe a sinistra\nper svoltare.";
			}
		}
		if (type == "right")
		{
			rightArrow.SendMessage("turnOn");
			if (langSet == 0)
			{
				txt.text = "向右滑动转弯";
			}
			if (langSet == 1)
			{
				txt.text = "Glisser vers la\ndroite pour tourner.";
			}
			if (langSet == 2)
			{
				txt.text = "Wische nach rechts\num zu drehen.";
			}
			if (langSet == 3)
			{
				txt.text = "Desplaza a la\nderecha para doblar.";
			}
			if (langSet == 4)
			{
				txt.text = "Swipe a destra\nper svoltare.";
			}
		}
		// The swipe hints down, back and trap show only when dpadOption is 0; otherwise the call
		// just leaves the display cleared.
		if (type == "down")
		{
			if (PlayerPrefs.GetInt("dpadOption") == 0)
			{
				downArrow.SendMessage("turnOn");
				if (langSet == 0)
				{
					txt.text = "向下滑动转身.";
				}
				if (langSet == 1)
				{
					txt.text = "Glisser vers le bas\npour faire demi-tour.";
				}
				if (langSet == 2)
				{
					txt.text = "Wische nach unten\num umzudrehen.";
				}
				if (langSet == 3)
				{
					txt.text = "Desplaza hacia abajo\npara dar la vuelta.";
				}
				if (langSet == 4)
				{
					txt.text = "Swipe in giù per\ngirarti completamente.";
				}
			}
		}
		if (type == "back")
		{
			if (PlayerPrefs.GetInt("dpadOption") == 0)
			{
				downArrow.SendMessage("turnOn");
				if (langSet == 0)
				{
					txt.text = "向下滑动转身";
				}
				if (langSet == 1)
				{
					txt.text = "Glisser vers le bas\npour faire demi-tour.";
				}
				if (langSet == 2)
				{
					txt.text = "Wische nach unten\num umzudrehen.";
				}
				if (langSet == 3)
				{
					txt.text = "Desplace hace abajo\npara voltear.";
				}
				if (langSet == 4)
				{
					txt.text = "Swipe in giù per\ngirarti completamente.";
				}
			}
		}
		// Also switches direction1 on and direction4 off, and chains to the map hint when
		// dismissed.
		if (type == "tapCrystal")
		{
			tap.SendMessage("turnOn");
			touchBasedTutorial = true;
			direction1.SetActive(true);
			direction4.SetActive(false);
			newTutorial = "map";
			if (langSet == 0)
			{
				txt.text = "点击捡起水晶.";
			}
			if (langSet == 1)
			{
				txt.text = "Taper pour prendre\nle cristal.";
			}
			if (langSet == 2)
			{
				txt.text = "Tippe um den\nKristall aufzuheben.";
			}
			if (langSet == 3)
			{
				txt.text = "Toca para recoger cristal.";
			}
			if (langSet == 4)
			{
				txt.text = "Tocca per raccogliere\ni cristalli.";
			}
		}
		// Ends by a tap or by Update's 3.75 second timer, whichever comes first, and then chains
		// to down.
		if (type == "map")
		{
			showingMap = true;
			mapArrow.SendMessage("turnOn");
			touchBasedTutorial = true;
			newTutorial = "down";
			if (langSet == 0)
			{
				txt.text = "找到所有水晶\n才能找到出口!";
			}
			if (langSet == 1)
			{
				txt.text = "Trouver tous les cristaux\npour découvrir la sortie!";
			}
			if (langSet == 2)
			{
				txt.text = "Finde alle Kristalle um\nden Ausgang zu entdecken!";
			}
			if (langSet == 3)
			{
				txt.text = "Encuentra todo los cristales\npara revelar la salida.";
			}
			if (langSet == 4)
			{
				txt.text = "Trova tutti i cristalli\nper rivelare l'uscita!";
			}
		}
		// Chains to grabWeapon, which then waits the 0.25 seconds set here before it shows.
		if (type == "chest")
		{
			tap.SendMessage("turnOn");
			touchBasedTutorial = true;
			newTutorial = "grabWeapon";
			if (langSet == 0)
			{
				txt.text = "点击打开宝箱.";
			}
			if (langSet == 1)
			{
				txt.text = "Taper pour ouvrir\nle coffre.";
			}
			if (langSet == 2)
			{
				txt.text = "Tippe um die\nTruhe zu öffnen.";
			}
			if (langSet == 3)
			{
				txt.text = "Toca para abrir el cofre.";
			}
			if (langSet == 4)
			{
				txt.text = "Tocca per aprire\nil forziere.";
			}
			delay = 0.25f;
			direction2.SetActive(true);
			direction3.SetActive(false);
		}
		if (type == "grabWeapon")
		{
			tap.SendMessage("turnOn");
			touchBasedTutorial = true;
			newTutorial = "grabComplete";
			if (langSet == 0)
			{
				txt.text = "点击拿起武器.";
			}
			if (langSet == 1)
			{
				txt.text = "Taper pour prendre l'arme.";
			}
			if (langSet == 2)
			{
				txt.text = "Tippe um die\nWaffe aufzuheben.";
			}
			if (langSet == 3)
			{
				txt.text = "Toca para coger el arma.";
			}
			if (langSet == 4)
			{
				txt.text = "Tocca per raccogliere\nun'arma.";
			}
			delay = 0;
			direction2.SetActive(true);
			direction3.SetActive(false);
		}
		// Shows no text; it only enables backTrigger when dpadOption is 0.
		if (type == "grabComplete")
		{
			if (PlayerPrefs.GetInt("dpadOption") == 0)
			{
				backTrigger.SetActive(true);
			}
		}
		// No follow-up is set, so dismissing this hint ends the chain.
		if (type == "enemy")
		{
			tap.SendMessage("turnOn");
			touchBasedTutorial = true;
			if (langSet == 0)
			{
				txt.text = "前方有敌人!\n点击使用武器!";
			}
			if (langSet == 1)
			{
				txt.text = "Ennemi droit devant!\nTaper pour utiliser l'arme.";
			}
			if (langSet == 2)
			{
				txt.text = "Gegner voraus! Tippe um\ndeine Waffe zu verwenden.";
			}
			if (langSet == 3)
			{
				txt.text = "Enemigo delante!\nToca para usar tu arma.";
			}
			if (langSet == 4)
			{
				txt.text = "Nemici in vista!\nTocca per usare l'arma.";
			}
		}
		if (type == "trap")
		{
			if (PlayerPrefs.GetInt("dpadOption") == 0)
			{
				upArrow.SendMessage("turnOn");
				if (langSet == 0)
				{
					txt.text = "前方有陷阱!\n向上滑动跳跃!";
				}
				if (langSet == 1)
				{
					txt.text = "Piège droit devant. Glisser\nvers le haut pour sauter!";
				}
				if (langSet == 2)
				{
					txt.text = "Falle voraus! Wische\nnach oben um zu springen!";
				}
				if (langSet == 3)
				{
					txt.text = "Trampa delante. ¡Desliza\nhacia arriba para saltar!";
				}
				if (langSet == 4)
				{
					txt.text = "Trappola in vista!\nSwipe in su per saltare.";
				}
			}
		}
		if (type == "lastChest")
		{
			direction5.SetActive(true);
			direction6.SetActive(false);
		}
		// touchBasedTutorial is not set, so the tap icon and text stay until the next
		// startTutorial or stopTutorial call.
		if (type == "exit")
		{
			tap.SendMessage("turnOn");
			if (langSet == 0)
			{
				txt.text = "点击更换关卡.";
			}
			if (langSet == 1)
			{
				txt.text = "Taper pour sortir\ndu niveau.";
			}
			if (langSet == 2)
			{
				txt.text = "Tippe um das Level\nzu verlassen.";
			}
			if (langSet == 3)
			{
				txt.text = "Toca para salir del nivel.";
			}
			if (langSet == 4)
			{
				txt.text = "Tocca per uscire dal livello.";
			}
		}
	}
	
	/// <summary>
	/// Called from Update and, via SendMessage, by trigger objects.
	/// </summary>
	public virtual void  stopTutorial()
	{
		// A hint closed by a tap also ends the map hint's timer.
		showingMap = false;
		resetTutorial();
		if (newTutorial != string.Empty)
		{
			StartCoroutine(startTutorial(newTutorial));
		}
	}
}
