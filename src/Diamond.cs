using UnityEngine;

public class Diamond : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		// Only the thief's body takes a diamond, not its four edge colliders.
		if(other.GetComponent<Thief>() != null){
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so the last diamond still finds itself.
			if(GameObject.FindGameObjectsWithTag("Diamond").Length == 1){
				GameManager._gameManager.EndLevel();
			}
		}
	}
}
