/*
 * Tracks the current mission's progress and scores it once. Target raises the three counters,
 * MissionsManager sets the required values before a mission, and SetMap counts timerGame down.
 * Update shows the kill count and timer during the GAME state, and asks for Check two seconds
 * after both goals are met. Check decides complete or game over from the main task, ticks the
 * kills goal and pays coins scaled by chapter. Reset has to run before each mission so that Check
 * can score again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	private static LevelManager instance;
	public static LevelManager Instance{get{return instance;}}

	public int requiredMainTask;
	public int requiredKills;
	public int requiredheadShots;

	public int currMainTask;
	public int currKills;
	public int currheadShots;

	public GameObject mainTaskDone;
	public GameObject headShot,hostageKilled;
	public Text killsTxt,timerTxt;
	public float timerGame;
	/// <summary>
	/// Once Check has run, this stays false and later calls do nothing until Reset.
	/// </summary>
	bool check=true;
	/// <summary>
	/// Lets the main-task popup appear only once per mission.
	/// </summary>
	public bool mainDone=true;

	void Awake(){

		instance = this;
	}
	public void Reset(){
		currMainTask=0;
		currKills=0;
		currheadShots=0;

		check = true;
		mainDone=true;
		mainTaskDone.SetActive(false);
		headShot.SetActive (false);
	}
	public void Check(){
		if(check){
			check=false;
			int extCoins=0;
			// One-based chapter number used as a coin multiplier. For example, indexChp 1 gives
			// chapter 2, so meeting both goals pays 200 + 100 = 300.
			int chapter=MissionsManager.Instance.indexChp+1;
			// Slot 0 of ticks and cross marks the main task. Slot 1 marks the kills goal.
			if(currMainTask>= requiredMainTask){
				MissionsManager.Instance.ticks[0].SetActive(true);
				MissionsManager.Instance.cross[0].SetActive(false);
				MissionsManager.Instance.LevelComplete();
				GUIManager.Instance.LevelComplete();
				extCoins+=100*chapter;
				
			}
			else{
				MissionsManager.Instance.ticks[0].SetActive(false);
				MissionsManager.Instance.cross[0].SetActive(true);
				GUIManager.Instance.GameOver();
			}
			
			if(currKills>= requiredKills){
				extCoins+=50*chapter;
				MissionsManager.Instance.ticks[1].SetActive(true);
				MissionsManager.Instance.cross[1].SetActive(false);
			}else{
				MissionsManager.Instance.ticks[1].SetActive(false);
				MissionsManager.Instance.cross[1].SetActive(true);
			}
			ScoreManager.Instance.addcoins(extCoins);
			GUIManager.Instance.currencyGainedText.text="Currency Gained +"+extCoins;
		}
	}
	void Start(){
		Reset();
	}
	public void ShowPopUp(int num){
		// num 1 is the main task, 2 a headshot and 3 a hostage hit. A headshot or hostage popup is
		// ignored while it is already showing, so each stays up for its fixed time.
		if (mainDone && num==1) {
			mainDone = false;
			mainTaskDone.SetActive (true);
			Invoke ("HidePopUpMainTaskDone", 3f);
		} else if (num==2 && !headShot.activeSelf) {
			headShot.SetActive (true);
			Invoke ("HidePopUpHeadShot", 2f);	
		} else if (num==3 && !hostageKilled.activeSelf) {
			hostageKilled.SetActive (true);
			Invoke ("HidePopUpHostage", 2f);	
		}
	}
	void HidePopUpHeadShot (){
		headShot.SetActive (false);	
	}
	void HidePopUpMainTaskDone(){
		mainTaskDone.SetActive (false);	
	}
	void HidePopUpHostage(){
		hostageKilled.SetActive (false);	
	}
	void Update () {
		// This holds on every frame once both goals are met, so Check is queued each frame. The
		// check flag lets only the first run do any work.
		if(GameManager.Instance.mainstate==GameManager.MainStates.GAME && currMainTask>= requiredMainTask && currKills>= requiredKills){
			Invoke("Check",2);
		}
		if(GameManager.Instance.mainstate==GameManager.MainStates.GAME) {
			killsTxt.text = currKills + " / " + requiredKills;
			// The cast truncates: 12.7 seconds shows as "00:12".
			timerTxt.text=ScoreManager.Instance.GetTimeString((int)timerGame);
			if(currMainTask>= requiredMainTask){
				ShowPopUp(1);
			}
		}
	}
}
