/*
 * pressedButton looks up the object named AndroidLeaderboard and asks it to load achievements; a
 * missing receiver is ignored.
 */
using UnityEngine;

[System.Serializable]
public class gameServicesButton : MonoBehaviour
{
	public GameObject ios;
	
	public virtual void  Start()
	{
	}
	
	public virtual void  Update()
	{
	}
	
	public virtual void  pressedButton()
	{
		GameObject leaderboard;
		leaderboard = GameObject.Find("AndroidLeaderboard");
		leaderboard.SendMessage("loadAchievements", SendMessageOptions.DontRequireReceiver);
	}
}
