/*
 * Drives the chapter and mission selection screen and the saved progress. PlayerPrefs "chapter"
 * holds the highest unlocked chapter index, and "locks" holds how many missions of that chapter
 * are open. NextChp and PrevChp change indexChp, then SetChapter shows the chapter or a lock
 * notice, and CheckLocks marks each mission button. ChapterButtons picks a mission, and
 * SetMainSecText writes its goals into LevelManager and sets gameTime. StartTask moves on to the
 * weapons screen. Update shows the result panel and asks LevelManager to score.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsManager : MonoBehaviour {

	private static MissionsManager instance;
	public static MissionsManager Instance{get{return instance;}}

	/// <summary>
	/// Zero-based index of the chapter being shown or played.
	/// </summary>
	public int indexChp;

	/// <summary>
	/// Number of open missions in the newest chapter, from 1 to 6. Missions 1 to indexLockBtn are
	/// playable.
	/// </summary>
	public int indexLockBtn;

	/// <summary>
	/// Mission length in seconds. SetMap copies it into LevelManager.timerGame.
	/// </summary>
	public float gameTime;

	public GameObject[] chaptersObjs;
	public GameObject startTaskObj;
	public GameObject nextBtnObj,prevBtnObj;

	public GameObject chpLockedObj;
	public Text ChapterLockedText;

	public GameObject[] btnLockedObjs;
	public GameObject[] btnDoneObjs;

	

	public Text mainTaskText,secTaskText,sec2TaskText;

	public GameObject missionCompleteFailedTaskPanel;
	public Text mainTaskTextMissionFailed_Complete,secTaskTextMissionFailed_Complete,sec2TaskTextMissionFailed_Complete;

	public GameObject[] ticks,cross;

	/// <summary>
	/// One-based mission number. SetMap uses levelNum - 1 as an index into its levels.
	/// </summary>
	public int levelNum;

	void Awake(){
		
		instance = this;
	}
	// Use this for initialization
	void Start () {


		indexChp = PlayerPrefs.GetInt ("chapter", 0);

		// Keeps a saved chapter inside the array if it points past the last chapter.
		if (indexChp >= chaptersObjs.Length) {
			indexChp=chaptersObjs.Length-1;
		}

		indexLockBtn = PlayerPrefs.GetInt ("locks", 1);

		startTaskObj.SetActive (false);
		SetChapter ();
	}


	public void LevelComplete(){
		// Progress only advances when the newest unlocked mission of the newest unlocked chapter
		// is completed. Replaying mission 6 of an earlier chapter only moves on to the next chapter.
		if (levelNum >= indexLockBtn && indexChp >= PlayerPrefs.GetInt ("chapter", 0)) {
			indexLockBtn++;
			// Trace with three chapters: chapter 0, locks 6, mission 6 won. This gives locks 7,
			// which wraps to 1, moves to chapter 1, and saves chapter 1 and locks 1.
			if (indexLockBtn > 6) {
				indexLockBtn = 1;
				if (indexChp < chaptersObjs.Length - 1) {
					indexChp++;
				}else{
					// On the last chapter the count is pinned at 6, so every mission there stays
					// open.
					indexLockBtn=6;
				}
				// The saved chapter only ever grows.
				if(indexChp>PlayerPrefs.GetInt("chapter",0) && indexChp<chaptersObjs.Length){
					PlayerPrefs.SetInt ("chapter" , indexChp);
				}
			}
			PlayerPrefs.SetInt ("locks", indexLockBtn);
		}else if(levelNum >= 6){
            indexChp++;
        }
	}

	public void StartTask(){
		startTaskObj.SetActive (false);
		GameManager.Instance.mainstate = GameManager.MainStates.WEAPONS;
		// Zeroes the counters and re-arms Check before the weapons screen.
		LevelManager.Instance.Reset();
	}
	/// <summary>
	/// There are three cases. A chapter beyond the unlocked one shows no markers, since
	/// SetChapter's lock panel covers it. The current chapter marks missions below indexLockBtn as
	/// done, leaves the newest open one unmarked, and locks the rest. For example, indexLockBtn 3
	/// marks buttons 0 and 1 as done, leaves 2 unmarked and locks 3 to 5. An earlier chapter marks
	/// all missions as done.
	/// </summary>
	void CheckLocks(){
		if (indexChp > PlayerPrefs.GetInt ("chapter", 0)) {
			for (int i = 0; i < btnLockedObjs.Length; i++) {
				btnLockedObjs [i].SetActive (false);	
				btnDoneObjs [i].SetActive (false);	
			}
		}else if(indexChp == PlayerPrefs.GetInt ("chapter", 0)){
			for (int i = 0; i < btnLockedObjs.Length; i++) {
				if(indexLockBtn > i){
					btnLockedObjs [i].SetActive (false);	
				}else{
					btnLockedObjs [i].SetActive (true);	
				}
				btnDoneObjs [i].SetActive (indexLockBtn > i);	
			}
			// Needs indexLockBtn between 1 and the number of buttons, or the index falls outside
			// the array.
			btnDoneObjs [indexLockBtn-1].SetActive (false);	
		}else{
			for (int i = 0; i < btnLockedObjs.Length; i++) {
				btnLockedObjs [i].SetActive (false);
				btnDoneObjs [i].SetActive (true);	
			}
		}
	}
	/// <summary>
	/// Shows the panel for indexChp, or the lock notice. Mission markers are cleared here and set
	/// again by CheckLocks after a short delay.
	/// </summary>
	public void SetChapter(){

		

		if (indexChp >= chaptersObjs.Length) {
			indexChp=chaptersObjs.Length-1;
		}

		for (int i = 0; i < btnLockedObjs.Length; i++) {
			btnLockedObjs [i].SetActive (false);
			btnDoneObjs [i].SetActive (false);	
		}
		// Hides Next on the last chapter and Prev on the first. Only NextChp and PrevChp show them
		// again.
		if (indexChp == chaptersObjs.Length-1) {
			nextBtnObj.SetActive (false);
		} else if(indexChp == 0){
			prevBtnObj.SetActive (false);
		}
		for (int i = 0; i < chaptersObjs.Length; i++) {
			chaptersObjs [i].SetActive (false);
		}
		if (indexChp > PlayerPrefs.GetInt ("chapter", 0)) {
			chpLockedObj.SetActive (true);
			// For example, indexChp 2 reads "Complete Chapter 2 to Unlock Chapter 3".
			ChapterLockedText.text = "Complete Chapter "+ (indexChp) +" to Unlock Chapter "+(indexChp+1);
			chaptersObjs [indexChp].SetActive (false);
		} else {
			chaptersObjs [indexChp].SetActive (true);
			chpLockedObj.SetActive (false);
			ChapterLockedText.text = string.Empty;
		}
		Invoke("CheckLocks",0.01f);

		startTaskObj.SetActive (false);
	}
	/// <summary>
	/// Moves forward one chapter, stopping at the last one, and always re-enables Prev before
	/// redrawing.
	/// </summary>
	public void NextChp(){
		if (indexChp < chaptersObjs.Length-1) {
			indexChp++;
			
		} else {
			nextBtnObj.SetActive (false);
		}
		prevBtnObj.SetActive (true);

		SetChapter ();
	}
	public void PrevChp(){
		if (indexChp > 0) {
			indexChp--;
			
		} else {
			prevBtnObj.SetActive (false);
		}
		nextBtnObj.SetActive (true);
		SetChapter ();
	}
	/// <summary>
	/// num is the one-based mission button, from 1 to 6. The start panel opens after the goals are
	/// set.
	/// </summary>
	public void ChapterButtons(int num){

		SoundManager.Instance.onButtonClick ();

		levelNum = num;
		SetMainSecText (num);


		startTaskObj.SetActive (true);
	}


	/// <summary>
	/// Table of goals per chapter and mission. Check reads only requiredMainTask and requiredKills,
	/// and secTaskText describes the kills goal. A chapter index above 2 or a num outside 1 to 6
	/// matches no case and leaves the previous values in place.
	/// </summary>
	void SetMainSecText(int num){
		if (indexChp == 0) {
			if (num == 1) {
				mainTaskText.text = "Hunt 1 Dinosaur";
				secTaskText.text = "None";
				sec2TaskText.text = string.Empty;

				LevelManager.Instance.requiredMainTask = 1;
				LevelManager.Instance.requiredKills = 1;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=30;

			} else if (num == 2) {
				mainTaskText.text = "Hunt 2 Dinosaurs";
				secTaskText.text = "None";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 2;
				LevelManager.Instance.requiredKills = 2;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=35;
			} else if (num == 3) {
				mainTaskText.text = "Hunt 3 Dinosaurs";
				secTaskText.text = "Hunt All 4 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 3;
				LevelManager.Instance.requiredKills = 4;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=45;
			} else if (num == 4) {
				mainTaskText.text = "Hunt 4 Dinosaurs";
				secTaskText.text = "Hunt All 5 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 4;
				LevelManager.Instance.requiredKills = 5;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=60;
			} else if (num == 5) {
				mainTaskText.text = "Hunt 5 Dinosaurs";
				secTaskText.text = "Hunt All 7 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 5;
				LevelManager.Instance.requiredKills = 7;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=60;
			} else if (num == 6) {
				mainTaskText.text = "Hunt 7 Dinosaurs";
				secTaskText.text = "Hunt All 9 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 7;
				LevelManager.Instance.requiredKills = 9;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=90;
			}
		} else if (indexChp == 1) {
			if (num == 1) {
				mainTaskText.text = "Hunt 2 Dinosaurs";
				secTaskText.text = "Hunt All 3 Dinosaurs";
				sec2TaskText.text = string.Empty;

				LevelManager.Instance.requiredMainTask = 2;
				LevelManager.Instance.requiredKills = 3;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=30;
				
			} else if (num == 2) {
				mainTaskText.text = "Hunt 3 Dinosaurs";
				secTaskText.text = "Hunt All 5 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 3;
				LevelManager.Instance.requiredKills = 5;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=30;
			} else if (num == 3) {
				mainTaskText.text = "Hunt 4 Dinosaurs";
				secTaskText.text = "Hunt All 5 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 4;
				LevelManager.Instance.requiredKills = 5;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=40;
			} else if (num == 4) {
				mainTaskText.text = "Hunt 6 Dinosaurs";
				secTaskText.text = "Hunt All 8 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 6;
				LevelManager.Instance.requiredKills = 8;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=45;
			} else if (num == 5) {
				mainTaskText.text = "Hunt 7 Dinosaurs";
				secTaskText.text = "Hunt All 9 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 7;
				LevelManager.Instance.requiredKills = 9;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=80;
			} else if (num == 6) {
				mainTaskText.text = "Hunt 9 Dinosaurs";
				secTaskText.text = "Hunt All 12 Dinosaurs";
				sec2TaskText.text = string.Empty;
				
				LevelManager.Instance.requiredMainTask = 9;
				LevelManager.Instance.requiredKills = 12;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=100;
			}
		} else if (indexChp == 2) {
			if (num == 1) {
				mainTaskText.text = "Hunt 3 Dinosaurs";
				secTaskText.text = "Hunt All 4 Dinosaurs";
				sec2TaskText.text = string.Empty;

				LevelManager.Instance.requiredMainTask = 3;
				LevelManager.Instance.requiredKills = 4;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=35;
			} else if (num == 2) {
				mainTaskText.text = "Hunt 5 Dinosaurs";
				secTaskText.text = "Shoot All 7 Targets";
				sec2TaskText.text = " ";

				LevelManager.Instance.requiredMainTask = 5;
				LevelManager.Instance.requiredKills = 7;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=45;
			} else if (num == 3) {
				mainTaskText.text = "Hunt 8 Dinosaurs";
				secTaskText.text = "Hunt All 9 Dinosaurs";
				sec2TaskText.text = " ";

				LevelManager.Instance.requiredMainTask = 8;
				LevelManager.Instance.requiredKills = 9;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=55;
			} else if (num == 4) {
				mainTaskText.text = "Hunt 10 Dinosaurs";
				secTaskText.text = "Hunt All 12 Dinosaurs";
				sec2TaskText.text = " ";

				LevelManager.Instance.requiredMainTask = 10;
				LevelManager.Instance.requiredKills = 12;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=60;
			} else if (num == 5) {
				mainTaskText.text = "Hunt All 12 Dinosaurs";
				secTaskText.text = "Hunt All 15 Dinosaurs";
				sec2TaskText.text = "Take 4 HeadShots " ;
				
				LevelManager.Instance.requiredMainTask = 12;
				LevelManager.Instance.requiredKills = 15;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=80;
			} else if (num == 6) {
				mainTaskText.text = "Hunt All 15 Dinosaurs";
				secTaskText.text = "Hunt All 15 Dinosaurs";
				sec2TaskText.text = "Take 7 HeadShots " ;
				
				LevelManager.Instance.requiredMainTask = 15;
				LevelManager.Instance.requiredKills = 15;
				LevelManager.Instance.requiredheadShots = 0;
				gameTime=100;
			}
		} 
	}



	// Update is called once per frame
	void Update () {
		// Runs on every frame in either end state. Check's own flag limits scoring to one run per
		// mission.
		if (GameManager.Instance.mainstate == GameManager.MainStates.LEVELFAILED || GameManager.Instance.mainstate == GameManager.MainStates.LEVELCOMPLETE) {
			missionCompleteFailedTaskPanel.SetActive(true);

			mainTaskTextMissionFailed_Complete.text=mainTaskText.text;
			secTaskTextMissionFailed_Complete.text=secTaskText.text;
			sec2TaskTextMissionFailed_Complete.text=sec2TaskText.text;

			LevelManager.Instance.Check();

		} else {
			missionCompleteFailedTaskPanel.SetActive(false);
		}
	
	}
}
