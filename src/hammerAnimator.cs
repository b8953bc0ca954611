/*
 * Swings a hammer up and down about its x axis while active and applies hits through trigger
 * contact. startHammerTime turns on the animation, the sound and the collider; endHammerTime turns
 * them off and spawns hammerBreak at particlePos. While animating, Update alternates a down phase
 * from 0 to -90 degrees with an up phase from -90 back to 0; when idle, it holds the hammer at
 * -20. goingDown gates damage to enemies and walls, so only the downswing hurts them, while a Boss
 * is hit on every physics step of contact.
 */
using UnityEngine;

public class hammerAnimator : MonoBehaviour 
{
    public AudioSource hammerSound;
    public GameObject hammerBreak;
    public Transform particlePos;
    private float goTime;
    private bool goingDown=true;
    private bool animate;

    public virtual void Start()
    {
        var angles = transform.eulerAngles;
        angles.x = 0;
        transform.eulerAngles = angles;
        goingDown = true;
    }

	public virtual void Update()
	{
        if (animate)
        {
            // The factor of 7 makes goTime reach 1, and flip the phase, after about 0.14 seconds.
            goTime += Time.deltaTime*7;

            if (goingDown)
            {
                var currentValueX = Mathf.Lerp(0, -90, goTime);//0,-90

                var angles = transform.eulerAngles;
                angles.x = currentValueX;
                transform.eulerAngles = angles;
                // goTime can pass 1 slightly on the last frame; Mathf.Lerp clamps t, so the angle
                // still ends at exactly -90.
                if (goTime >= 1)
                {
                    goingDown = false;
                    goTime = 0;
                }
            }
            else
            {
                var currentValueX = Mathf.LerpAngle(-90, 0, goTime);//-90,0

                var angles = transform.eulerAngles;
                angles.x = currentValueX;
                transform.eulerAngles = angles;
                if (goTime >= 1)
                {
                    goingDown = true;
                    goTime = 0;
                }
            }
        }
        else
        {
            var angles = transform.eulerAngles;
            angles.x = -20;
            transform.eulerAngles = angles;
        }
	}

    public virtual void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs on every physics step of the overlap, so a touching enemy takes 100
        // damage again on each step of the downswing and the camera shakes each time.
        if (other.tag == "Enemy"&&goingDown)
        {
            var enemy = other.transform.GetComponent<enemyBehaviour>();
            enemy.gotHit(100);

            var player = GameObject.Find("Player");
            player.BroadcastMessage("doCameraShake",.5f);
        }

        if (other.tag == "Boss")
        {
            var boss = other.transform.GetComponent<bossManager>();
            boss.gotHit(3);

            var player = GameObject.Find("Player");
            player.BroadcastMessage("doCameraShake", .5f);
        }

        if (other.tag == "Terrain" || other.tag == "Door")
        {
            if (goingDown)
            {
                // Walls and doors break only on the downswing; the message goes to the object and
                // all its children.
                other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual void startHammerTime()
    {
        animate = true;
        // goTime restarts at 0 but goingDown keeps its last value, so a new swing can begin with
        // the up phase.
        goTime = 0;
        hammerSound.Play();
        GetComponent<Collider>().enabled = true;
    }

    public virtual void endHammerTime()
    {
        animate = false;
        goTime = 0;
        hammerSound.Stop();
        Instantiate(hammerBreak, particlePos.position, hammerBreak.transform.rotation);
        GetComponent<Collider>().enabled = false;
    }
}
