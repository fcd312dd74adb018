using UnityEngine;

public class Hole : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		// The thief's body falls in and goes back to where the player's own swipe began.
		if(other.GetComponent<Thief>() != null){
			Thief.StopWalk();
			Thief._thief.BackToPos();
		}
	}
}
