/*
 * Pass-gift popup whose get button passes a pay code to EasySDK.CallPurchases. GetPresent adds 10
 * keys, decrements the saved "UnLockPNum" and closes. Opening blocks select input and the lock
 * button, and OnDisable gives both back. Close therefore only re-enables the level cases, shrinks
 * the panel for 0.2 s and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class PassPresent : MonoBehaviour {

	public static PassPresent _instance;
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
	
	void OnDisable(){
		get_B.OnClickUIItem -= OnClick;
		close_B.OnClickUIItem -= OnClick;
		SelectControl._instance.EnableSelect();
		SelectControl._instance.EnablelockButton();
	}
	
	void OnClick(tk2dUIItem item){
		if(item == get_B){
			EasySDK.CallPurchases("YOUR_PAYCODE_02");
		}else if(item == close_B){
			StartCoroutine(Close());
		}
	}

	public void GetPresent(){
		int keyNum = PlayerPrefs.GetInt("KeyNum");
		keyNum += 10;
		PlayerPrefs.SetInt("KeyNum",keyNum);
		SelectControl._instance.ShowDiamondKeyNum();
		// The count defaults to 0, so an unset count becomes -1 after this decrement.
		int unLockPNum = PlayerPrefs.GetInt("UnLockPNum",0);
		unLockPNum -=1;
		PlayerPrefs.SetInt("UnLockPNum",unLockPNum);
		StartCoroutine(Close());
	}

	IEnumerator Close(){
		LevelSelect._instance.EnableCase();
		iTween.ScaleTo(this.gameObject,
		               iTween.Hash("scale",Vector3.zero,
		            		       "time",0.2f,
		            		       "easetype","easeInBack"));
		
		// Matches the 0.2 s tween, and deactivating then runs OnDisable to restore input.
		yield return new WaitForSeconds(0.2f);
		this.gameObject.SetActive(false);
	}
}
