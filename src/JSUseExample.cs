using UnityEngine;

public class JSUseExample : MonoBehaviour {

	/// <summary>
	/// Draws a test button that asks another script on this object to connect the player.
	/// </summary>
	public virtual void  OnGUI  (){
			if(GUI.Button(new Rect(10,70, 200,70), "Connect")) {
			//It is recommended to authenticate player in the begining of the game, but in this example it's shows.
			gameObject.SendMessage("ConnectToPlaySertivce");
		}
	}

	/// <summary>
	/// Handler for the connected message; it only logs.
	/// </summary>
	public virtual void  PlayerConnectd  (){
		Debug.Log("Player Connected Event received");
	}
	public virtual void  PlayerDisconected  (){
		Debug.Log("Player Disconected Event received");
	}


}
