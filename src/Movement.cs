using UnityEngine;

/// <summary>
/// A dinosaur or hostage that starts to move when hit. A dead one does not move again.
/// </summary>
public class Movement : MonoBehaviour {

	public bool isMoving;
	public bool isDead;

	public void ActiveMove(){
		if (!isDead) {
			isMoving = true;
		}
	}
	public void DeathCall(){
		isMoving = false;
		isDead = true;
	}
}
