/*
 * Receives hits on dinosaur and hostage colliders and turns them into damage, popups and objective
 * counts. An inner part forwards the hit to the Target on its parent, while an outer target takes
 * damage itself. Damage is twice the current gun's damage, so 100 health and a damage of 25 need
 * two hits. Once hostageHit is set, the target ignores all further hits.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public bool isMainTarget;
	public bool isHeadHit;
	public bool isBodyHit;
	public GameObject parentObj;
	public float health;
    public bool isHostage, isInner,hostageHit,onBronto;
	bool isCounted;
	void Start(){
        hostageHit = false;
    }
	public void Hit(int num){
		if(!hostageHit){
			// Every hit looks up a Target on the parent, so the parent object has to carry one.
			Target parentTarget=transform.parent.GetComponent<Target>();
            if (isInner)
			{
           
                if (isHostage)
				{
                    parentTarget.hostageHit = true;
                    LevelManager.Instance.ShowPopUp(3);
                }
				else
				{
                    
                    if (onBronto) {
                        transform.parent.parent.GetComponent<BrontoScript>().ActiveMove();
                    } else {
                        GetComponent<Movement>().ActiveMove();
                    }
                    // Health is not lowered further once it reaches zero.
                    if (parentTarget.health> 0)
                    {
                        parentTarget.health -= GunHanddle.instance.CurrentGun.damage * 2;
                    }
                    if (parentTarget.health <= 0)
                    {

                        parentTarget.isBodyHit = true;
                        // Calling Hit(0) on the parent skips its damage step and goes straight to
                        // counting. The parent's kill counts without a headshot, unless it was
                        // already marked as one.
                        parentTarget.Hit(0);
                    }
                }
            }
			else
			{
                if (onBronto)
                {
                    transform.parent.GetComponent<BrontoScript>().ActiveMove();
                } else {
                    GetComponent<Movement>().ActiveMove();
                }
            
               
                // Only num 1 deals damage here. Any other num just moves the target and may count
                // a kill that happened earlier.
                if(num==1)
                {
                    if(health> 0)
                    {
                        health -= GunHanddle.instance.CurrentGun.damage * 2;
                    }
                    if (health <= 0)
                    {
                        isHeadHit = true;
                        isBodyHit = true;
                        LevelManager.Instance.ShowPopUp(2 );
                        if (onBronto) {
                            transform.parent.GetComponent<BrontoScript>().DeathCall();
                        }
                        else
                        {
                            GetComponent<Movement>().DeathCall();
                        }
                    }
                }
               

               

                // Counts the kill toward each matching objective, once. The object is destroyed after
                // a 0.5 s delay.
                if (health <= 0 && !isCounted) {
				isCounted = true;
				if(isMainTarget){
					LevelManager.Instance.currMainTask++;
				}
				if(isBodyHit){
					LevelManager.Instance.currKills++;
				}
				if(isHeadHit){
					LevelManager.Instance.currheadShots++;
				}
				// Waits 0.5 s before destroying parentObj.
				Destroy(parentObj,0.5f);
			}
			}
		}
	}

	void Update () {
	}
}
