using UnityEngine;

public class LevelNumControl : MonoBehaviour {

	public static LevelNumControl _levelnumControl;
	public tk2dTextMesh levelNum;

	// Set in Awake, since SelectControl.Start already calls it.
	void Awake () {
		_levelnumControl = this;
	}

	/// <summary>
	/// Shows the world's number; n is 0-based.
	/// </summary>
	public void SetNum(int n){
		levelNum.text = (n+1) + "";
	}
}
