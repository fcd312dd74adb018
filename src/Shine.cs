using UnityEngine;

public class Shine : MonoBehaviour {

	public float speed = 3;

	// Use this for initialization
	void Start () {
		// Every 5 seconds the renderer shows at 0s and hides 0.3s later.
		InvokeRepeating("Hide",0.3f,5f);
		InvokeRepeating("Show",0f,5f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0,0,speed*Time.deltaTime);
	}

	void Hide(){
		transform.GetComponent<Renderer>().enabled = false;
	}

	void Show(){
		transform.GetComponent<Renderer>().enabled = true;
	}
	
}
