using UnityEngine;

public class Gun : MonoBehaviour {

	/// <summary>
	/// The weapon's index in WeaponManager's arrays.
	/// </summary>
	public int index;
	public int damage;
	public int ammo;

	public void AmmoSet(){
		ammo = WeaponManager.Instance.totalAmmoGuns [index];
	}
}
