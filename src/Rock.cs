/*
 * Rock obstacle that plays its sound and sends two dust sprites sideways on each collision. Start
 * pushes both dust objects 6 units along their own z. DustMove pulls them forward again, tweens
 * their local x to -1 and 0.65 over dustTime, and schedules DustBack. DustBack stops the tweens
 * and moves the dust back.
 */
using UnityEngine;

public class Rock : MonoBehaviour {

	public GameObject dustLeft;
	public GameObject dustRight;
	public float dustTime;
	
	// Use this for initialization
	void Start () {
		// Depth comes from GameManager.ControlZ applied to the position, the same call Thief uses
		// on itself.
		transform.position = GameManager.ControlZ(transform.position );
		dustLeft.transform.Translate (new Vector3(0,0,6));
		dustRight.transform.Translate (new Vector3(0,0,6));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision item)
	{
		DustMove();
		audio.Play();
	}
	
	void DustMove(){
		// A hit while the dust is still out leaves it to finish.
		if(IsInvoking("DustBack")) return;
		dustLeft.transform.Translate (new Vector3(0,0,-6));
		dustRight.transform.Translate (new Vector3(0,0,-6));
		iTween.MoveTo(dustLeft,iTween.Hash("x",-1f,
		                                   "time",dustTime,
		                                   "loopType","none",
		                                   "islocal",true));
		iTween.MoveTo(dustRight,iTween.Hash("x",0.65f,
		                                    "time",dustTime,
		                                    "loopType","none",
		                                    "islocal",true));
		// DustBack is scheduled for the same dustTime as the tweens, so it runs as they end;
		// IsInvoking sees this pending call.
		Invoke("DustBack",dustTime);
	}
	
	void DustBack(){
		iTween.Stop(dustLeft);
		iTween.Stop(dustRight);
		// The x steps of 1 and -0.65 are the opposites of the tween targets -1 and 0.65, and the z
		// step of 6 repeats the offset Start applied.
		dustLeft.transform.Translate(new Vector3(1,0,6));
		dustRight.transform.Translate(new Vector3(-0.65f,0,6));
	}
}
