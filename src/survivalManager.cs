/*
 * Runs a three-wave survival encounter. startWave raises the wave counter and spawns enemies
 * through the spawners, and enemyDefeated counts kills down. When the count reaches zero,
 * completedWave runs, which calls startWave again. After wave 3, the next startWave opens every
 * jail door and shows the completion banner instead of spawning. Wave and completion banners share
 * one Text and one sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class survivalManager : MonoBehaviour {
	public GameObject[] jailDoors;
	public GameObject[] spawners;
	public Text waveText;
	public AudioClip newWaveSound;
	private int currentWave;
	private GameObject[] allEnemies;
	private int enemiesLeft;
	void Start () {

	}

	void Update () {

	}

	public void startWave() {
		currentWave++;
		if (currentWave < 4) {
			// Each wave spawns one more enemy than its number: 2, then 3, then 4.
			StartCoroutine(spawnEnemies(currentWave + 1));
			StartCoroutine(showNewWave());
		} else {
			finishSurvival();
			StartCoroutine(showCompleted("所有波浪完成"));
		}
	}

	public IEnumerator completedWave() {
		if (currentWave < 3) {
			StartCoroutine(showCompleted("Wave " + currentWave + " 完成"));
			yield return new WaitForSeconds(3f);
		}
		startWave();
	}

	IEnumerator spawnEnemies(int amount) {
		enemiesLeft = amount;
		allEnemies = new GameObject[amount];
		for (int i = 0; i < amount; i++) {
			yield return new WaitForSeconds(3f);
			// Integer Random.Range excludes its upper bound, so only spawners 0 and 1 are picked,
			// and the wave number is sent as the enemy type.
			int randSpawner = Random.Range(0, 2);
			spawners[randSpawner].SendMessage("spawnEnemy", currentWave);
		}
	}

	public void enemyDefeated() {
		enemiesLeft = enemiesLeft - 1;
		if (enemiesLeft <= 0) {
			StartCoroutine(completedWave());
		}
	}

	IEnumerator showNewWave() {
		doWaveSound();
		waveText.text = "波浪 " + currentWave + "/3";
		waveText.enabled = true;
		yield return new WaitForSeconds(2f);
		waveText.enabled = false;
	}

	IEnumerator showCompleted(string desc) {
		doWaveSound();
		waveText.text = desc;
		waveText.enabled = true;
		yield return new WaitForSeconds(2f);
		waveText.enabled = false;
	}

	public void doWaveSound() {
		GetComponent<AudioSource>().PlayOneShot(newWaveSound);
	}

	public void finishSurvival() {
		for (int i = 0; i < jailDoors.Length; i++) {
			jailDoors[i].SendMessage("openDoor");
		}
	}
}
