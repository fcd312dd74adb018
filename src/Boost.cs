using UnityEngine;

public class Boost : MonoBehaviour {

	/// <summary>
	/// Static, so Thief.InputKey sends the thief on without a reference; StopWalk clears them.
	/// </summary>
	public static bool upBoost;
	public static bool downBoost;
	public static bool leftBoost;
	public static bool rightBoost;

	void OnTriggerEnter(Collider other){
		// Only the thief's body counts, not its four edge colliders.
		if(other.GetComponent<Thief>() == null){
			return;
		}
		Thief.StopWalk();
		other.transform.position = new Vector3(transform.position.x,transform.position.y,other.transform.position.z);
		// The "Direction" child's z angle: 0 right, 90 up, 180 left, 270 down.
		int angle = (int)transform.FindChild("Direction").localEulerAngles.z;
		if(angle == 0){
			rightBoost = true;
		}else if(angle == 90){
			upBoost = true;
		}else if(angle == 180){
			leftBoost = true;
		}else if(angle == 270){
			downBoost = true;
		}
	}

	public static void BoostDisable(){
		upBoost = false;
		downBoost = false;
		leftBoost = false;
		rightBoost = false;
	}
}
