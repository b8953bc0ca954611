/*
 * Breakable box that reacts when a collider tagged Player enters its trigger by running doDestroy
 * as a coroutine. It disables its own collider so the trigger cannot fire again, plays both
 * sounds, hides the model and spawns the particle. It then launches five to ten coins with random
 * upward and sideways force, 0.05 seconds apart. Two seconds after the last coin it destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class breakableContainer : MonoBehaviour
{
    public GameObject model;
    public GameObject particle;
    public GameObject coin;
    public AudioClip breakSound;
    public AudioClip coinSound;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            StartCoroutine(doDestroy());
        }
    }

    public virtual IEnumerator doDestroy()
    {
        GetComponent<Collider>().enabled = false;
        GetComponent<AudioSource>().PlayOneShot(breakSound);
        GetComponent<AudioSource>().PlayOneShot(coinSound);
        model.SetActive(false);
        Instantiate(particle, transform.position, Quaternion.Euler(0, 0, 0));

        // spawn coins
        int randCoins = Random.Range(5, 11);
        for (int i = 0; i < randCoins; i++)
        {
            GameObject getCoin = (GameObject)Instantiate(coin, transform.position, transform.rotation);
            getCoin.GetComponent<Rigidbody>().AddForce(Random.Range(-200, 200), Random.Range(300, 400), Random.Range(-200, 200));
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(2);
        Object.Destroy(gameObject);
    }
}
