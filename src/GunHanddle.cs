using UnityEngine;

/// <summary>
/// The map's guns. Only CurrentGun, the one saved as "CurrentGun" by WeaponManager.EquipGun, is shown.
/// </summary>
public class GunHanddle : MonoBehaviour {

	public static GunHanddle instance;

	public Gun[] guns;
	public Gun CurrentGun;

	void Awake(){

		instance = this;
	}
	void Start () {
		for (int i = 0; i < guns.Length; i++) {
			guns[i].gameObject.SetActive(false);
		}
		CurrentGun = guns [PlayerPrefs.GetInt ("CurrentGun", 0)];
		CurrentGun.gameObject.SetActive(true);
		CurrentGun.AmmoSet();
	}
}
