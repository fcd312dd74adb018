/*
 * Free-gift popup: its get button adds one key to "KeyNum", saves "PresentNum" as 1 and closes,
 * and its close button only closes. Close re-enables the level cases and shrinks the panel over
 * 0.2 s, then restores select input, calls CallPassPresents and deactivates the panel. This popup
 * makes no purchase call.
 */
using UnityEngine;
using System.Collections;

public class NewPresent : MonoBehaviour {

	public tk2dUIItem get_B;
	public tk2dUIItem close_B;
	// Use this for initialization
	void Start () {
	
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
	/// Select input comes back through Close, not here.
	/// </summary>
	void OnDisable(){
		get_B.OnClickUIItem -= OnClick;
		close_B.OnClickUIItem -= OnClick;
	}
	
	void OnClick(tk2dUIItem item){
		if(item == get_B){
			GetPresent();
		}else if(item == close_B){
			StartCoroutine(Close());
		}
	}
	void GetPresent(){
		int keyNum = PlayerPrefs.GetInt("KeyNum");
		keyNum = keyNum + 1;
		PlayerPrefs.SetInt("KeyNum",keyNum);
		SelectControl._instance.ShowDiamondKeyNum();
		PlayerPrefs.SetInt("PresentNum",1);
		StartCoroutine(Close());
	}
	
	IEnumerator Close(){
		LevelSelect._instance.EnableCase();
		iTween.ScaleTo(this.gameObject,
		               iTween.Hash("scale",Vector3.zero,
		            		       "time",0.2f,
		            		       "easetype","easeInBack"));

		// Waits out the 0.2 s shrink before the panel is deactivated.
		yield return new WaitForSeconds(0.2f);
		SelectControl._instance.EnableSelect();
		SelectControl._instance.CallPassPresents();
		this.gameObject.SetActive(false);
	}
}
