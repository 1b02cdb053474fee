using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    //	BRAKE ZONE SCRIPT. AI MUST DECELERATE BEFORE COMING TO NEXT CORNER, OR CRASH WILL HAPPEN.	//
    //	THIS IS MUCH CLOSER TO USE LIKE A REAL RACE PREVENTING CRASH AFTER HIGH SPEED. :)	//

    public RCC_AIBrakeZone() { }

    /// <summary>
    /// Public so each zone can set its own limit in the Inspector; defaults to 50.
    /// </summary>
    public float targetSpeed = 50f;		//	MAX TARGET SPEED WHEN ENTERED NEXT COLLIDER.

}
