/*
 * Key-shop popup: while enabled it listens to three buy buttons and a close button, and it blocks
 * level-select input until it is disabled again. Each buy button passes its own pay code to
 * EasySDK.CallPurchases. BuyKeys adds keys to the saved "KeyNum" count and refreshes the shown
 * total. Closing shrinks the panel with iTween and deactivates it from the tween's completion
 * callback.
 */
using UnityEngine;

public class BuyKeyScreen : MonoBehaviour {

	public static BuyKeyScreen _instance;
	public tk2dUIItem buy1_B;
	public tk2dUIItem buy2_B;
	public tk2dUIItem buy3_B;
	public tk2dUIItem close_B;


	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Handlers attach here and detach in OnDisable, so showing and hiding the panel repeatedly
	/// never stacks them; SelectControl._instance and LevelSelect._instance must already be set,
	/// which needs their Start to have run.
	/// </summary>
	void OnEnable(){
		buy1_B.OnClickUIItem += OnClick;
		buy2_B.OnClickUIItem += OnClick;
		buy3_B.OnClickUIItem += OnClick;
		close_B.OnClickUIItem += OnClick;
		SelectControl._instance.DisableSelect();
		LevelSelect._instance.DisableCase();
		SelectControl._instance.DisableLockButton();
	}
	
	void OnDisable(){
		buy1_B.OnClickUIItem -= OnClick;
		buy2_B.OnClickUIItem -= OnClick;
		buy3_B.OnClickUIItem -= OnClick;
		close_B.OnClickUIItem -= OnClick;
		SelectControl._instance.EnableSelect();
		LevelSelect._instance.EnableCase();
		SelectControl._instance.EnablelockButton();
	}
	
	void OnClick(tk2dUIItem item){
		if(item == buy1_B){
			EasySDK.CallPurchases("YOUR_PAYCODE_03");
		}else if(item == buy2_B){
			EasySDK.CallPurchases("YOUR_PAYCODE_04");
		}else if(item == buy3_B){
			EasySDK.CallPurchases("YOUR_PAYCODE_05");
		}else if(item == close_B){
			CloseScreen();
		}
	}
	
	void CloseScreen(){
		// The "oncomplete" string must match CloseThis, because iTween calls it by name on this
		// object after the 0.2 s shrink.
		iTween.ScaleTo(this.gameObject,
		               iTween.Hash("scale",Vector3.zero,
		            		       "time",0.2f,
		            		       "easetype","easeInBack",
		                           "oncomplete","CloseThis",
		                           "oncompletetarget",this.gameObject));

	}

	void CloseThis(){
		LevelSelect._instance.EnableCase();
		SelectControl._instance.EnablelockButton();
		// Deactivating runs OnDisable, which calls EnableCase again; EnableCase removes its
		// handlers before adding them, so the second call adds none twice.
		this.gameObject.SetActive(false);
	}
	
	public void BuyKeys(int num){
		// An unset count reads as 0; e.g. 5 stored plus num 10 saves 15.
		int key = PlayerPrefs.GetInt ("KeyNum",0);
		key = num + key;
		PlayerPrefs.SetInt ("KeyNum",key);
		SelectControl._instance.ShowDiamondKeyNum();
	}
}
