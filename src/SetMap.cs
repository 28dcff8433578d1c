/*
 * Per-map setup: after 2 seconds it shows the level object for the chosen mission and starts the
 * timer from gameTime. Update counts the timer down and scores when it expires. A timerGame of -1
 * means the timer has not started.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetMap : MonoBehaviour {

	public GameObject[] levels;

	// Use this for initialization
	void Start () {
		LevelManager.Instance.timerGame=-1;
		Invoke ("SetMapObjs",2);
	}

	void SetMapObjs(){

		for (int i = 0; i < levels.Length; i++) {

			levels[i].SetActive(false);
		}
		levels [MissionsManager.Instance.levelNum - 1].SetActive (true);

		LevelManager.Instance.timerGame=MissionsManager.Instance.gameTime;
	}
	// Update is called once per frame
	void Update () {
		if(LevelManager.Instance.timerGame != -1 && LevelManager.Instance.timerGame > 0 ){
			LevelManager.Instance.timerGame-=Time.deltaTime;
			// After the timer drops below zero, the outer test fails, so this call happens once.
			if(	LevelManager.Instance.timerGame < 0){
				LevelManager.Instance.Check();
			}
		}
	}
}
