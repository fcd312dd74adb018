using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager _gameManager;
	/// <summary>
	/// Static, so GameObjManager, UIButton and WinLevel set the timer without a reference.
	/// </summary>
	public static float startTime;
	public static float usedTime;

	public int movedNum;
	public int bestNum;
	public int midNum;

	void Awake () {
		_gameManager = this;
	}

	// Use this for initialization
	void Start () {
		// LevelBestNum holds one pair per level: x is the best move count, y the middle one.
		LevelBestNum levelBest = Resources.Load("LevelBestNum") as LevelBestNum;
		bestNum = (int)levelBest.bestNum[LevelSelect.levelCaseNum-1].x;
		midNum = (int)levelBest.bestNum[LevelSelect.levelCaseNum-1].y;
	}

	public void CountMoveNum(){
		movedNum++;
	}

	/// <summary>
	/// Adds the improvement to the diamond total; a level with no earlier score is counted as finished.
	/// </summary>
	public void UpdateDiamondNum(int score, int prefScore){
		if(prefScore <= 0){
			PlayerPrefs.SetInt("13755_finishedLevel",PlayerPrefs.GetInt("13755_finishedLevel")+1);
		}
		PlayerPrefs.SetInt("DNum",PlayerPrefs.GetInt("DNum")+score-prefScore);
	}

	public void SaveVolumeNum(int n){
		PlayerPrefs.SetInt("13755_volumeNum",n);
	}

	/// <summary>
	/// Called by the last diamond taken: the level is won.
	/// </summary>
	public void EndLevel(){
		usedTime = Time.time - startTime;
		WinLevel._winlevel.gameWin();
	}

	/// <summary>
	/// Depth follows y, so what stands lower draws in front.
	/// </summary>
	public static Vector3 ControlZ(Vector3 pos){
		return new Vector3(pos.x,pos.y,pos.y);
	}
}
