/*
 * Persistent music player that survives scene loads and picks music per scene. The menu and shop
 * get looping songs, and the game, tutorial, boss and experience scenes start silent. Randomly
 * chosen game songs play back to back once startNewGameSong is called. Volume follows the
 * musicOption setting and can be faded or muted.
 */
using UnityEngine;

public class musicManager : MonoBehaviour {

	private AudioSource audioSrc;
	public AudioClip menuSong;
	public AudioClip bossSong;
	public AudioClip shopSong;

	public AudioClip[] gameSongs;
	float songLength;
	int lastSong;
	float counter;
	bool usingGameSongs;
	bool forceStop;
	bool fadingMusic;

	public virtual void  Start (){
	    DontDestroyOnLoad(gameObject);
		updateMusic();
		// audioSrc is assigned after updateMusic, which looks up the source itself.
		audioSrc = GetComponent<AudioSource>();
	}

	public virtual void  OnLevelWasLoaded ( int level  ){
		if(Application.loadedLevelName == "game" || Application.loadedLevelName == "tutorial"){
		forceStop = false;
		audioSrc.Stop();
		}

		if(Application.loadedLevelName == "menu"){
			forceStop = false;
			songOnLoop(menuSong);
		}

		if(Application.loadedLevelName == "shop"){
			forceStop = false;
			songOnLoop(shopSong);
		}

		if(Application.loadedLevelName == "boss"){
			forceStop = false;
			audioSrc.Stop();
		}

		if(Application.loadedLevelName == "experience"){
			// forceStop keeps the timer from starting a new game song in the experience scene; it
			// only resets counter.
			forceStop = true;
			audioSrc.Stop();
		}

		fadingMusic = false;
		updateMusic();
	}

	public virtual void  Update (){
		if(usingGameSongs){
			counter+=Time.unscaledDeltaTime;
			// counter uses unscaled time, so the playlist keeps time when Time.timeScale is 0.
			// Each song waits its length plus 3 seconds.
			if(counter>=songLength){
				if(!forceStop){
				startNewGameSong();
				}else{
				counter=0;
				}
			}
		}

		if(fadingMusic){
			audioSrc.volume-=Time.unscaledDeltaTime*1.1f;
			if(audioSrc.volume<=0){
				fadingMusic=false;
			}
		}
	}

	public virtual void  songOnLoop ( AudioClip clip  ){
		audioSrc.Stop();
		audioSrc.clip = null;
		usingGameSongs = false;
		audioSrc.clip = clip;
		audioSrc.loop=true;
		audioSrc.Play();
	}

	public virtual void  startNewGameSong (){
		audioSrc.Stop();
		audioSrc.clip = null;
		usingGameSongs = true;
		audioSrc.loop=false;
		int rSong = getRandSong();
		// The draw is repeated by recursion until it differs from the last song. With only one
		// song, the same clip plays again.
		if(rSong==lastSong && gameSongs.Length>1){
			startNewGameSong();
		}else{

			lastSong=rSong;
			audioSrc.PlayOneShot(gameSongs[rSong]);
			songLength=gameSongs[rSong].length+3;
			counter=0;
			audioSrc.Play();
		}
	}

	public virtual void  startBossSong (){
		songOnLoop(bossSong);
	}

	public virtual int  getRandSong (  )  {
		int randSong = Random.Range(0,gameSongs.Length);
		return randSong;
	}

	public virtual void  updateMusic (){
		int getOption = PlayerPrefs.GetInt("musicOption");
		if(getOption==0){
			GetComponent<AudioSource>().volume = 1;
		}else{
			GetComponent<AudioSource>().volume = 0;
		}
	}

	public virtual void  fadeMusic (){
		Debug.Log("Received fade music!");
		fadingMusic=true;
	}

	public virtual void  toggleMute ( bool mute  ){
		if(mute){
		GetComponent<AudioSource>().volume = 0;
		}else{
		updateMusic();
		}
	}
}
