using UnityEngine;

/// <summary>
/// Holds the screen the game is on. It starts on MENU, the chapter screen.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance;
	public static GameManager Instance{get{return instance;}}

	public enum MainStates{MENU,WEAPONS,GAME,LEVELCOMPLETE,LEVELFAILED}

	public MainStates mainstate;

	void Awake(){

		instance = this;
	}
}
