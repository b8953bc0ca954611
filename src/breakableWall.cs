/*
 * Wall that other code breaks by calling breakWall, which logs a message, spawns breakParticle one
 * unit above the wall turned 90 degrees about y, and destroys the wall; callEvent forwards a
 * callEvent message to any object named Player.
 */
using UnityEngine;

[System.Serializable]
public class breakableWall : MonoBehaviour
{
    public GameObject breakParticle;

    public virtual new void Start()
    {
    }

    public virtual void breakWall()
    {
        print("破墙成功");
        Vector3 rotation = transform.eulerAngles + new Vector3(0, 90, 0);
        GameObject spawnedParticle = (GameObject)Instantiate(breakParticle, transform.position + new Vector3(0, 1, 0), Quaternion.Euler(rotation));
        Object.Destroy(gameObject);
    }

    public virtual void callEvent()
    {
        GameObject player = GameObject.Find("Player");
        if (player)
        {
            player.SendMessage("callEvent", SendMessageOptions.DontRequireReceiver);
        }
    }
}
