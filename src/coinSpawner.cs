/*
 * Spawns one coin at coinPos using the spawner's rotation. It then pushes the coin upward with a
 * random sideways push and sets a random spin on its rigidbody.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class coinSpawner : MonoBehaviour
{
	public GameObject coinPrefab;

	public Transform coinPos;

	public virtual void spawnCoin()
	{
		GameObject coin = (GameObject)UnityEngine.Object.Instantiate(coinPrefab, coinPos.position, transform.rotation);
		coin.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(100, 200), UnityEngine.Random.Range(-50, 50));
		coin.GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-50, 50), 0f, UnityEngine.Random.Range(-100, 100));
	}

	public virtual void Main()
	{
	}
}
