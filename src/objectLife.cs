/*
 * Destroys its object after life seconds, first spawning the optional spawnOnDeath prefab at the
 * current position with that prefab's own rotation; doDestroy can also be called directly to end
 * early.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class objectLife : MonoBehaviour
{
    public float life = 1f;
    public GameObject spawnOnDeath;
    float counter;

    public virtual void Update()
    {
        counter += Time.deltaTime;
        if(counter >= life)
        {
            doDestroy();
        }
    }
    
    public virtual void doDestroy()
    {
        if (spawnOnDeath)
        {
            Instantiate(spawnOnDeath, transform.position, spawnOnDeath.transform.rotation);
        }
        Destroy(gameObject);
    }
}
