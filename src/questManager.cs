using UnityEngine;
using System.Collections;

[System.Serializable]
public class quest{
	public string id; //for use in the achievements
	public string description; // description of the quest
	public AudioClip questSound; //a special sound that is played when quest is active
	public int quantity; //how many times does the event that needs to be called happen?
	public bool specialSpawn; //do we need to reveal a map area for the quest?
	public string requiredTaskId; //description of the quest event that is called from external script  to fire that this object has achieved its goal 
	internal bool active;  //this value is set by the script. This means that this is the current quest
}

public class questManager : MonoBehaviour {

	public quest[] quests;
	public AudioClip startSound;  //this sound plays when a new quest starts
	public AudioClip completedSound;  //this sound plays when a quest completes
	public int debugQuest = -1;

	private int questCounter;  //if we do this task more than once, count them up here
	private bool questActive;  //this flag does not let a new quest to start, until this one is complete
	private int progressTotal; //how many times will an action need to be performed in total?

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	// this is called when each level is loaded
	IEnumerator OnLevelWasLoaded(int lvl) {
		if (Application.loadedLevelName == "menu") {
			deleteQuest();
		}
		// The one-second wait lets the new scene's objects exist before looking for the maze
		// manager.
		yield return new WaitForSeconds (1);
		checkForSpawn ();
	}

	// checks to see if this is the current quest and if we need to complete it
	public void checkQuestTask ( string taskId  ){
		// Only the first active quest is examined; the loop stops there whether or not the task id
		// matched, so other quests never count events.
		for(int i = 0; i < quests.Length; i++) {
			if(quests[i].active) {
				if(taskId == quests[i].requiredTaskId) {
					questCounter++;
					// With quantity 3, the third matching event starts completion. Events arriving
					// while completion runs can start it again, because the counter was not yet
					// reset.
					if(questCounter >= quests[i].quantity) {
						StartCoroutine(questComplete(i));
					}
				}
				break;
			}
		}
	}

	// quick way to see if this quest is active
	public bool checkQuestActive (  ){
		return questActive;
	}

	// get the current quest id
	public string getQuestId (  ){
		for(int i = 0; i < quests.Length; i++) {
			if(quests[i].active) {
				return quests[i].id;
			}
		}
		return string.Empty;
	}

	// gets the quest description
	public string getQuestInfo (  ){
		if(questActive) {
			for(int i = 0; i < quests.Length; i++) {
				if(quests[i].active) {
					return "任务:\n" + quests[i].description;
				}
			}
		}
		return string.Empty;
	}

	// gets the current quest number of events done
	public int getProgress (  ){
		return questCounter;
	}

	public int getProgressTotal (  ){
		if(questActive) {
			for(int i = 0; i < quests.Length; i++) {
				if(quests[i].active) {
					return quests[i].quantity;
				}
			}
		}
		return 0;
	}

	// called when the current quest is completed
	public IEnumerator questComplete ( int questNum  ){
		// Clearing the active flag and counter before the first yield makes later task events find
		// no active quest and stop counting.
		quests[questNum].active = false;
		questCounter = 0;
		GameObject getCanvas = GameObject.Find("Canvas");
		getCanvas.BroadcastMessage("showCompleteQuest",SendMessageOptions.DontRequireReceiver);
		GetComponent<AudioSource>().PlayOneShot(startSound);
		questActive = false;
		questCounter = 0;
		int getComQuest = PlayerPrefs.GetInt("completedQuest");
		PlayerPrefs.SetInt("completedQuest", getComQuest + 1);
		yield return new WaitForSeconds(1);
		GetComponent<AudioSource>().PlayOneShot(completedSound);
		// Each finished quest adds a fixed 30 experience to the HUD's total, which saveContent keeps.
		GameObject getUI = GameObject.Find("uiManager");
		if(getUI) {
			getUI.SendMessage("addExperience",30,SendMessageOptions.DontRequireReceiver);
		}
	}

	public IEnumerator startNewQuest (  ){
		// While a quest is active this does nothing, so only one quest runs at a time.
		if(!questActive) {
			questActive = true;
			questCounter = 0;
			// The int overload of Random.Range excludes the upper bound, so any index into quests
			// can be drawn. An empty array has no valid index.
			int randQuest = Random.Range(0, quests.Length);
			quests[randQuest].active = true;
			GetComponent<AudioSource>().PlayOneShot(startSound);
			yield return new WaitForSeconds(1);
			GameObject getUI = GameObject.Find("Canvas");
			getUI.BroadcastMessage("showQuest",quests[randQuest].description,SendMessageOptions.DontRequireReceiver);
			if(quests[randQuest].questSound){
				GetComponent<AudioSource>().PlayOneShot(quests[randQuest].questSound);
			}
			checkForSpawn();
		}
	}

	public void checkForSpawn (  ){
		if(questActive) {
			for(int i = 0; i < quests.Length; i++) {
				if(quests[i].active && quests[i].specialSpawn) {
					GameObject getManager = GameObject.Find("mazeManager");
					if(getManager){
						getManager.BroadcastMessage("setRandomQuestCell");
					}
					break;
				}
			}
		}
	}

	// this will delete the task if we end the level, for whatever reason it is
	public void deleteQuest (  ){
		// Quest state is cleared only when the saved lastSeed is 0; otherwise the active quest
		// survives a return to the menu.
		if(PlayerPrefs.GetInt("lastSeed") == 0) {
			Debug.Log("删除任务"  );
			for(int i = 0; i < quests.Length; i++) {
				// These resets repeat per quest but hold the same result after one pass; with an
				// empty quest array nothing is reset.
				quests[i].active = false;
				questCounter = 0;
				questActive = false;
				progressTotal = 0;
			}
		}
	}
}
