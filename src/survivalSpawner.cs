/*
 * On spawnEnemy, plays a start sound and particles for two seconds, then spawns the enemy and
 * tells it to report its death to the manager.
 */
using UnityEngine;
using System.Collections;

public class survivalSpawner : MonoBehaviour {
	public Transform spawnTarget;
	public GameObject[] enemies;
	public GameObject survivalManager;
	public ParticleSystem particle;
	public AudioClip spawnSound;
	public AudioClip startSpawnSound;
	void Start () {

	}

	void Update () {

	}

	IEnumerator spawnEnemy(int type) {
		GetComponent<AudioSource>().PlayOneShot(startSpawnSound);
		particle.Play();
		yield return new WaitForSeconds(2f);
		particle.Stop();
		GetComponent<AudioSource>().PlayOneShot(spawnSound);
		// type is 1-based, so wave 1 spawns enemies[0].
		GameObject getEnemy = (GameObject)Instantiate(enemies[type - 1], spawnTarget.position, Quaternion.Euler(0, 0, 0));
		getEnemy.BroadcastMessage("sendDeathMessage", survivalManager);
	}
}
