using UnityEngine;

public class RightCollider : MonoBehaviour {

	public static bool rightTouch;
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
		// The touch flag stays set until contact ends, blocking a new walk right.
		rightTouch = true;
		Thief.StopWalk();
		thiefAn.Stop();
		thief.audio.Stop();

	}

	void OnCollisionExit(Collision collision){
		rightTouch = false;
	}
}
