using UnityEngine;

/// <summary>
/// The options screen: each button switches its setting between 0 and 1 and saves it, and back
/// returns to the menu. 0, the default when unset, means music on, sounds on, swipe controls and
/// head bob on; the scenes that read a setting pick it up when they load.
/// </summary>
public class optionsManager : MonoBehaviour {

	public virtual void  toggleMusic (){
		switchOption("musicOption");
	}

	public virtual void  toggleSounds (){
		switchOption("soundsOption");
	}

	public virtual void  toggleDpad (){
		switchOption("dpadOption");
	}

	public virtual void  toggleHeadbob (){
		switchOption("headbobOption");
	}

	/// <summary>
	/// Sent by TVOSOptions with its selected row: rows 1 to 4 are the four options in the order
	/// above, row 6 is the back button and row 5 does nothing.
	/// </summary>
	public virtual void  tvosSelect ( int row  ){
		if(row==1){
			toggleMusic();
		}
		if(row==2){
			toggleSounds();
		}
		if(row==3){
			toggleDpad();
		}
		if(row==4){
			toggleHeadbob();
		}
		if(row==6){
			backToMenu();
		}
	}

	public virtual void  backToMenu (){
		Application.LoadLevel("menu");
	}

	void  switchOption ( string option  ){
		if(PlayerPrefs.GetInt(option)==0){
			PlayerPrefs.SetInt(option,1);
		}else{
			PlayerPrefs.SetInt(option,0);
		}
	}
}
