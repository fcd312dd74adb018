/*
 * Level grid for the current chapter: each of the six case buttons maps to the global level number
 * SelectControl.levelNum*6 plus its position. In an open chapter, a click stores that number in
 * the static levelCaseNum. It then opens the unlock popup if the case's state graphic is showing,
 * or loads the "Diamond Thief" scene. In a closed chapter, a click shows the chapter-unlock popup.
 * Popups call DisableCase while they are open and EnableCase when they close.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	public static LevelSelect _instance;
	public tk2dSprite levelBack;
	public tk2dUIItem case1;
	public tk2dUIItem case2;
	public tk2dUIItem case3;
	public tk2dUIItem case4;
	public tk2dUIItem case5;
	public tk2dUIItem case6;
	public GameObject unLockScreen;
	public GameObject unLockBigScreen;


	/// <summary>
	/// It is static so it survives the scene load; GameObjManager reads it to choose the level
	/// data.
	/// </summary>
	public static int levelCaseNum;

	void Start () {
		_instance =this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		// Handlers are added here and removed in DisableCase; EnableCase drops them first, so
		// calling it again never adds them twice.
		EnableCase();
	}

	void OnDisable(){
		DisableCase();
	}

	public void EnableCase(){
		DisableCase();
		case1.OnClickUIItem += OnClick;
		case2.OnClickUIItem += OnClick;
		case3.OnClickUIItem += OnClick;
		case4.OnClickUIItem += OnClick;
		case5.OnClickUIItem += OnClick;
		case6.OnClickUIItem += OnClick;
	}

	public void DisableCase(){
		case1.OnClickUIItem -= OnClick;
		case2.OnClickUIItem -= OnClick;
		case3.OnClickUIItem -= OnClick;
		case4.OnClickUIItem -= OnClick;
		case5.OnClickUIItem -= OnClick;
		case6.OnClickUIItem -= OnClick;
	}

	void OnClick(tk2dUIItem item){
 		// State 1 marks the current chapter as open; any other value sends every click to
 		// UnlockBigLevelTip.
 		if(SelectControl._instance.bigLevelState[SelectControl.levelNum] == 1){
			if(case1 == item){
				// E.g. levelNum 2 with case3 gives 2*6+3 = 15.
				levelCaseNum = SelectControl.levelNum*6+1;
			}else if(case2 == item){
				levelCaseNum = SelectControl.levelNum*6+2;
			}else if(case3 == item){
				levelCaseNum = SelectControl.levelNum*6+3;
			}else if(case4 == item){
				levelCaseNum = SelectControl.levelNum*6+4;
			}else if(case5 == item){
				levelCaseNum = SelectControl.levelNum*6+5;
			}else if(case6 == item){
				levelCaseNum = SelectControl.levelNum*6+6;
			}
			// levelCaseNum is already set at this point, so it holds the chosen level whether the
			// case is locked or not.
			if(DefineLocked(item.gameObject)){
				UnlockLevel();
			}else{
				LoadLevel();
			}
		}else{
			UnlockBigLevelTip();
		}
	}

	bool DefineLocked(GameObject obj){
		// Looks up ButtonGraphic, then the child named after the button with "Case " replaced by
		// "State"; e.g. "Case 3" gives "State3". If either child is missing, this throws. The case
		// counts as locked when that child's renderer is enabled.
		GameObject state = obj.transform.FindChild("ButtonGraphic").FindChild(obj.name.Replace("Case ","State")).gameObject;
		if(state.GetComponent<Renderer>().enabled){
			return true;
		}else{
			return false;
		}
	}

	void LoadLevel(){
		Application.LoadLevel("Diamond Thief");
	}
	bool DefineKeys(){
		if(SelectControl._instance.keyNum == 0){
			return false;
		}else{
			return true;
		}
	}
	void UnlockLevel(){
		// The cases stay off while the popup is up, so clicks behind it are ignored; scaling to
		// one grows the popup from whatever scale it was left at.
		DisableCase();
		unLockScreen.SetActive(true);
		iTween.ScaleTo(unLockScreen,
		               iTween.Hash("scale",Vector3.one,
		            		       "time",0.2f,
		            		       "easetype","easeOutBack"));
	}

	public void UnlockBigLevelTip(){
		DisableCase();
		unLockBigScreen.SetActive(true);
		iTween.ScaleTo(unLockBigScreen,
		               iTween.Hash("scale",Vector3.one,
		            		       "time",0.2f,
		            		       "easetype","easeOutBack"));
	}
}
