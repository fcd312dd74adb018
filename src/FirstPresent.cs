/*
 * First-gift popup: its get button passes a pay code to EasySDK.CallPurchases, and its close
 * button runs Close. GetPresent adds 10 keys, saves "PresentNum" as 2 and closes. Close re-enables
 * the level cases and shrinks the panel for 0.2 s, then restores select input, calls
 * CallPassPresents and deactivates the panel.
 */
using UnityEngine;
using System.Collections;

public class FirstPresent : MonoBehaviour {

	public static FirstPresent _instance;
	public tk2dUIItem get_B;
	public tk2dUIItem close_B;
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		get_B.OnClickUIItem += OnClick;
		close_B.OnClickUIItem += OnClick;
		SelectControl._instance.DisableSelect();
		SelectControl._instance.DisableLockButton();

	}
	
	/// <summary>
	/// Unlike OnEnable, this does not hand input back; Close restores select input and the lock
	/// button before it deactivates the panel.
	/// </summary>
	void OnDisable(){
		get_B.OnClickUIItem -= OnClick;
		close_B.OnClickUIItem -= OnClick;
	}
	
	void OnClick(tk2dUIItem item){
		if(item == get_B){
			EasySDK.CallPurchases("YOUR_PAYCODE_01");
		}else if(item == close_B){
			StartCoroutine(Close());
		}
	}

	public void GetPresent(){
		// GetInt returns 0 when the key is missing, so a first grant stores 10.
		int keyNum = PlayerPrefs.GetInt("KeyNum");
		keyNum += 10;
		PlayerPrefs.SetInt("KeyNum",keyNum);
		SelectControl._instance.ShowDiamondKeyNum();
		PlayerPrefs.SetInt("PresentNum",2);
		StartCoroutine(Close());
	}

	IEnumerator Close(){
		LevelSelect._instance.EnableCase();
		iTween.ScaleTo(this.gameObject,
		               iTween.Hash("scale",Vector3.zero,
		            		       "time",0.2f,
		            		       "easetype","easeInBack"));
		
		// This wait matches the 0.2 s tween, so the panel deactivates only after it has shrunk.
		yield return new WaitForSeconds(0.2f);
		SelectControl._instance.EnableSelect();
		SelectControl._instance.EnablelockButton();
		SelectControl._instance.CallPassPresents();
		this.gameObject.SetActive(false);
	}

}
