using UnityEngine;

public class UpCollider : MonoBehaviour {

	public static bool upTouch;
	public tk2dSprite thief;
	private tk2dSpriteAnimator thiefAn;
	
	// Use this for initialization
	void Start () {
		thiefAn = thief.transform.GetComponent<tk2dSpriteAnimator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision){
		// The touch flag stays set until contact ends, blocking a new walk up.
		upTouch = true;
		Thief.StopWalk();
		thiefAn.Stop();
		thief.audio.Stop();

	}
	
	void OnCollisionExit(Collision collision){
		upTouch = false;
	}
}
