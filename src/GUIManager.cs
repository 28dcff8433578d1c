/*
 * Shows and hides the loading overlay and the end-of-mission panels. ActiveLoading raises the
 * overlay and schedules HideLoading by name after the given seconds. LevelComplete and GameOver
 * each show their panel, set GameManager to the matching end state and tell SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coins, the loading overlay and the level-complete and game-over panels.
/// </summary>
public class GUIManager : MonoBehaviour {

	private static GUIManager instance;
	public static GUIManager Instance{get{return instance;}}

	public Text totalCurrency,currencyGainedText;
	public GameObject loadingObj,levelCompleteObj,gameOverObj;

	void Awake(){

		instance = this;
	}
	public void ActiveLoading(float time){
		loadingObj.SetActive (true);
		Invoke ("HideLoading", time);
	}
	void HideLoading(){
		loadingObj.SetActive (false);
	}
	public void LevelComplete(){
		levelCompleteObj.SetActive (true);
		GameManager.Instance.mainstate = GameManager.MainStates.LEVELCOMPLETE;
		SoundManager.Instance.OnPause_GameOver_LevelComplete ();
	}
	public void GameOver(){
		gameOverObj.SetActive (true);
		GameManager.Instance.mainstate = GameManager.MainStates.LEVELFAILED;
		SoundManager.Instance.OnPause_GameOver_LevelComplete ();
	}
}
