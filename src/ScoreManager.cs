/*
 * Holds the coin balance, saved under "Totalcoins", and copies it to the GUI on every frame. It
 * also formats seconds as a clock string for LevelManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	private static ScoreManager instance;
	public static ScoreManager Instance{get{return instance;}}

	public int score;
	string timeString;
	public int totalCoins=200;
	void Awake(){
		
		instance = this;
	}

	// Use this for initialization
	void Start () {
		totalCoins = PlayerPrefs.GetInt("Totalcoins", totalCoins);
		// On load, a balance below 50 is raised to 50.
		if (totalCoins < 50) {
			totalCoins=50;
		}
		GUIManager.Instance.totalCurrency.text=totalCoins+"";
	}
	public void UpdateKills(){
	}

	/// <summary>
	/// Pads minutes and seconds to two digits. For example, 75 gives "01:15" and 605 gives "10:05".
	/// </summary>
	public string GetTimeString(int timeTkn){
		int min = timeTkn / 60;
		int sec = timeTkn % 60;
		if (sec < 10 && min < 10) {
			timeString= "0"+min+":0"+sec;
		} else if (sec > 9 && min < 10) {
			timeString= "0"+min+":"+sec;
		} else if (sec < 10 && min > 9) {
			timeString= ""+min+":0"+sec;
		} else {
			timeString= ""+min+":"+sec;
		}
		return timeString;
	}

	public void UpdateScore(){
	}

	public void SaveScore(){
		// Uses the key "coins", which is separate from the "Totalcoins" balance.
		PlayerPrefs.SetInt("coins",score);
	}
	public void addcoins(int coins){

		// Purchases pass a negative amount. The balance is saved and flushed at once.
		totalCoins += coins;
		PlayerPrefs.SetInt("Totalcoins",totalCoins);
		GUIManager.Instance.totalCurrency.text=totalCoins+"";
		PlayerPrefs.Save();
	}
	
	void Update () {
		GUIManager.Instance.totalCurrency.text=totalCoins+"";

	}
}
