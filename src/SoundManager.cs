/*
 * Plays sounds from the AudioSources in s1 by slot: 0 click, 1 shoot, 2 and 7 menu, 4 roar, 5
 * bite, 8 flight, 9 to 12 an ambient chain. s1 therefore needs at least 13 entries. The on/off
 * choice is saved as "sound" and applied by muting every source and setting the global listener
 * volume.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager instance;
	public static SoundManager Instance{get{return instance;}}

	public AudioSource[] s1;
	public AudioClip[] c1;

	public int musicState=1;

	public int soundState=1;

	public GameObject soundOffButton;

	public void SoundON(){
		print ("IN soundclick button");
		PlayerPrefs.SetInt ("sound", 1);
		
		
		soundOffButton.SetActive(true);
		
		SoundOnOff ();
	}
	
	public void SoundOFF(){
		
		PlayerPrefs.SetInt ("sound", 0);
		
		
		soundOffButton.SetActive(false);
		
		SoundOnOff ();
	}
	public void SoundOnOff(){
		// Reads the saved choice, so SoundON and SoundOFF must write it first. A missing key
		// counts as on.
		soundState=PlayerPrefs.GetInt("sound",1);
		if(soundState==1) {
			for(int i=0;i<s1.Length;i++){
				Instance.s1[i].mute=false;
			}
			AudioListener.volume=1f;
			
		}else{
			for(int i=0;i<s1.Length;i++){
				Instance.s1[i].mute=true;
			}
			AudioListener.volume=0f;
			// Guards against an unassigned button.
			if(soundOffButton){
				soundOffButton.SetActive(false);
			}
			
		}
		
	}
	void Awake(){
		instance = this;
	}
	public void onButtonClick(){
		if(s1[0]){
			s1[0].Play();
		}
	}
	public void onShoot(){
		if(s1[1]){
			s1[1].Play();
		}
	}
	public void PlayRoar(){
		s1[4].Play();
	}
	public void PlayBite(){
			s1[5].Play();
		}
	void Start () {
		SoundOnOff ();
		Invoke ("PlayMenu", 1);
		// Every 30 s this starts a chain: slot 9, then slot 10 after 4 s, then slot 11 after 3
		// more seconds, then slot 12 after 6 more.
		InvokeRepeating ("PlaySounds", 3, 30f);
	}
	public void PlaySounds(){
		s1 [9].Play ();
		Invoke ("Play2", 4f);
	}
	public void Play2(){
		s1 [10].Play ();
		Invoke ("Play3", 3f);
	}
	public void Play3(){
		s1 [11].Play ();
		Invoke ("Play4", 6f);
	}
	public void Play4(){
		s1 [12].Play ();
	}
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Pauses every source. OnResume_GameStart_Restart unpauses them all.
	/// </summary>
	public void OnPause_GameOver_LevelComplete(){

		for (int i = 0; i < s1.Length; i++) {
			s1[i].Pause();
		}

	}

	public void OnResume_GameStart_Restart(){
		
		for (int i = 0; i < s1.Length; i++) {
			s1[i].UnPause();
		}
		
	}
	public void DragonFlightSound(){
		s1 [8].Play ();
	}
	/// <summary>
	/// Each call schedules the bite at 7.5 s, the roar at 10 s and the flight sound at 21 s. Slots
	/// 2 and 7 start only if slot 2 is not already playing.
	/// </summary>
	public void PlayMenu(){
		Invoke("PlayRoar",10);

		Invoke("PlayBite",7.5f);
		Invoke("DragonFlightSound",21f);
		if(!s1[2].isPlaying){
			s1[2].Play ();
			s1 [7].Play ();
		}
	}
}
