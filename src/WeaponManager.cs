/*
 * Weapon selection screen. Ammo is saved per gun as "totalAmmoGun" plus the index, and the highest
 * unlocked weapon is saved as "weapon". CheckWeapons works out "weapon" from saved progress. Next
 * and Prev browse weapons and redraw through SetWeapon. BuyAmmo spends coins on one clip. EquipGun
 * saves the choice and loads the chosen chapter's map scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour {

	private static WeaponManager instance;
	public static WeaponManager Instance{get{return instance;}}

	public int indexWeapon;

	public GameObject[] weaponObjs;

	public GameObject weaponLockObj;
	public GameObject nextBtnObj,prevBtnObj,EquipBtnObj;

	public Text LockedText,clipsWeaponScreenText,magazinesWeaponScreenText,ammoPackPriceWeaponScreenText;

	public int[] totalAmmoGuns;
	public int[] clipSizeGuns;
	public int[] clipPriceGuns;

	public GameObject notEnoughCurrency;

	public Image[] weaponsAttributes;

	void Awake(){

		instance = this;
	}
	// Use this for initialization
	void Start () {
		indexWeapon = PlayerPrefs.GetInt ("weapon",0);

		for (int i = 0; i < totalAmmoGuns.Length; i++) {
			totalAmmoGuns[i]=	PlayerPrefs.GetInt("totalAmmoGun"+i,totalAmmoGuns[i]);
		}
		SetWeapon ();
		notEnoughCurrency.SetActive (false);
		CheckWeapons (0);
	}

	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Chapter 0 unlocks weapon 1 once more than 3 missions are open, and 0 before that. Chapter 1
	/// unlocks 3 or 2 in the same way, and chapter 2 always unlocks 4. Other chapters keep the old
	/// value. flag 0 also moves the selection to that weapon, while SetWeapon passes 1 so the
	/// player's browsing stays put.
	/// </summary>
	public void CheckWeapons(int flag){
		int chp = PlayerPrefs.GetInt ("chapter", 0);
		if (PlayerPrefs.GetInt ("locks", 1) > 3 ) {
			if (chp == 0) {
				PlayerPrefs.SetInt ("weapon", 1);
			} else if (chp == 1) {
				PlayerPrefs.SetInt ("weapon", 3);	
			} else if (chp == 2) {
				PlayerPrefs.SetInt ("weapon", 4);	
			}
		} else {
			if (chp == 0) {
				PlayerPrefs.SetInt ("weapon", 0);	
			} else if (chp == 1) {
				PlayerPrefs.SetInt ("weapon", 2);	
			} else if (chp == 2) {
				PlayerPrefs.SetInt ("weapon", 4);	
			}
		}
		if (flag == 0) {
			indexWeapon = PlayerPrefs.GetInt ("weapon",0);
		}
	}

	public void BuyAmmo(){
		// When the balance covers the price, one clip is added and saved, and the price is taken
		// from the coins. During play, the gun in hand refreshes its ammo too.
		if (ScoreManager.Instance.totalCoins >= clipPriceGuns [indexWeapon]) {
			totalAmmoGuns [indexWeapon] += clipSizeGuns [indexWeapon];
			SaveAmmoGuns (indexWeapon);

			ScoreManager.Instance.addcoins (-clipPriceGuns [indexWeapon]);

			if (GameManager.Instance.mainstate == GameManager.MainStates.GAME) {
				GunHanddle.instance.CurrentGun.AmmoSet();
			}
		} else {
			ShowNotEnoghtCurrency(3);
		}

		SetWeapon ();
	}

	public void ShowNotEnoghtCurrency(int timer){
		notEnoughCurrency.SetActive (true);

		Invoke ("NotEnoghtFalse", timer);
	}
	void NotEnoghtFalse(){
		notEnoughCurrency.SetActive (false);
	}
	public void SaveAmmoGuns(int num){
		
		PlayerPrefs.SetInt("totalAmmoGun"+num,totalAmmoGuns[num]);
	}
	
	public void SetWeapon(){
		CheckWeapons (1);
		if (indexWeapon == weaponObjs.Length - 1) {
			nextBtnObj.SetActive (false);
		} else if(indexWeapon == 0){
			prevBtnObj.SetActive (false);
		}
		// A weapon above the highest unlocked index shows the lock panel and its reason instead of
		// the Equip button.
		if (indexWeapon > PlayerPrefs.GetInt ("weapon",0)) {
			weaponLockObj.SetActive (true);
			EquipBtnObj.SetActive(false);
			SetTextLocked();
		} else {
			weaponLockObj.SetActive (false);
			EquipBtnObj.SetActive(true);
			LockedText.text="Equip & Start Mission";
		}


		for (int i = 0; i < weaponObjs.Length; i++) {
			weaponObjs [i].SetActive(false);
		}
		weaponObjs [indexWeapon].SetActive(true);

		// Fills the attribute bars. The first bar scales clip size over 10, so a clip of 5 fills
		// half. The others scale the weapon's one-based index over fixed amounts, so index 2 fills
		// 3/6 of the second bar.
		weaponsAttributes [0].fillAmount	=	clipSizeGuns[indexWeapon]/10f;
		weaponsAttributes [1].fillAmount	=	(indexWeapon +1)/6f;
		weaponsAttributes [2].fillAmount	=	(indexWeapon +1)/7f;
		weaponsAttributes [3].fillAmount	=	(indexWeapon +1)/9f;
		weaponsAttributes [4].fillAmount	=	(indexWeapon +1)/8f;

		clipsWeaponScreenText.text=clipSizeGuns[indexWeapon]+"";
		// Whole magazines only: 47 rounds with a clip of 10 shows 4. A clip size of 0 would divide
		// by zero here.
		magazinesWeaponScreenText.text=(totalAmmoGuns[indexWeapon]/clipSizeGuns[indexWeapon])+"";
		ammoPackPriceWeaponScreenText.text=" "+clipPriceGuns[indexWeapon]+"";
	}

	public void NextWeapon(){
		if (indexWeapon < weaponObjs.Length-1) {
			indexWeapon++;
		} else {
			nextBtnObj.SetActive (false);
		}
		prevBtnObj.SetActive (true);
		SetWeapon ();
	}

	public void PrevWeapon(){
		if (indexWeapon > 0) {
			indexWeapon--;
		} else {
			prevBtnObj.SetActive (false);
		}
		nextBtnObj.SetActive (true);
		SetWeapon ();
	}

	public void EquipGun(){
		SoundManager.Instance.onButtonClick ();
		PlayerPrefs.SetInt ("CurrentGun", indexWeapon);
		GUIManager.Instance.ActiveLoading (0.4f);
		GameManager.Instance.mainstate = GameManager.MainStates.GAME;

		// The loading overlay appears first, and the scene loads 0.2 s later.
		Invoke ("LevelLoad", 0.2f);
	}

	void LevelLoad(){
		// For example, indexChp 1 loads the scene "Map2".
		Application.LoadLevel ("Map" + (MissionsManager.Instance.indexChp + 1));
	}

	/// <summary>
	/// Index 0 and indexes above 4 match no case and leave the previous text.
	/// </summary>
	public void SetTextLocked(){

		if (indexWeapon == 1) {
			LockedText.text = "Complete task # 3 (Chapter # 1) To unlock";
		} else if (indexWeapon == 2) {
			LockedText.text = "Unlock Chapter # 2 To unlock Sniper";
		} else if (indexWeapon == 3) {
			LockedText.text = "Complete task # 3 (Chapter # 2) To unlock";
		} else if (indexWeapon == 4) {
			LockedText.text = "Unlock Chapter # 3 To unlock Sniper";
		}
	}
}
