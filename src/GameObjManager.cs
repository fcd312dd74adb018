/*
 * Builds a level at startup from saved assets. It loads the Scenes asset named "Scene" plus
 * LevelSelect.levelCaseNum and the shared thief-position list, then places the thief. It picks
 * background and gem sprites for the level's group and spawns each prefab type at its listed
 * positions. Last, it records the start time in GameManager. levelCaseNum must be 1 or more before
 * this scene loads.
 */
using UnityEngine;

public class GameObjManager : MonoBehaviour {

	public tk2dSprite background;
	public tk2dSprite stone;
	public GameObject thief;
	public GameObject diamond;
	public GameObject block;
	public GameObject hole;
	public GameObject rock;
	public GameObject boost;
	public GameObject lineLR;
	public GameObject lineUD;

	private Scenes scene;
	private SceneThiefPos sceneTF;

	// Use this for initialization
	void Start () {
		// E.g. levelCaseNum 15 loads "Scene15" and places the thief at thiefPos[14].
		scene = Resources.Load("Scene"+LevelSelect.levelCaseNum) as Scenes;
		sceneTF = Resources.Load("thiefPos") as SceneThiefPos;
		thief.transform.position = sceneTF.thiefPos[LevelSelect.levelCaseNum-1];
		MakeColor();
		CreateThings();
		GameManager.startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void CreateThings(){
		CreateRock();
		CreateBlock();
		CreateBoost();
		CreateDiamond();
		CreateHole();
		CreateLineLR();
		CreateLineUD();
	}

	private void CreateDiamond(){
		// Each Create method reads the first n entries of its matching position list, so a count
		// larger than the list throws and a count of 0 spawns nothing.
		int n = scene.diamondNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(diamond,scene.diamondPos[i-1],Quaternion.identity);
			}
		}
	}
	private void CreateBlock(){
		int n = scene.blockNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(block,scene.blockPos[i-1],Quaternion.identity);
			}
		}
	}
	private void CreateHole(){
		int n = scene.holeNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(hole,scene.holePos[i-1],Quaternion.identity);
			}
		}
	}
	private void CreateRock(){
		int n = scene.rockNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(rock,scene.rockPos[i-1],Quaternion.identity);
			}
		}
	}
	private void CreateBoost(){
		int n = scene.boostNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				GameObject obj = Instantiate(boost,scene.boostPos[i-1],Quaternion.identity) as GameObject;
				// The child "Direction" is turned about z by the matching boostDir entry, so
				// boostDir must stay in step with boostPos.
				Transform dir = obj.transform.FindChild("Direction");
				dir.localEulerAngles = new Vector3(0f,0f,scene.boostDir[i-1]);
			}
		}
	}
	private void CreateLineLR(){
		int n = scene.lineLRNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(lineLR,scene.lineLRPos[i-1],Quaternion.identity);
			}
		}
	}
	private void CreateLineUD(){
		int n = scene.lineUDNum ;
		if(n != 0){
			for( int i=1; i<=n; i++){
				Instantiate(lineUD,scene.lineUDPos[i-1],Quaternion.identity);
			}
		}
	}

	private void MakeColor(){
		// Each group of six levels shares a look: levels 1–6 give n 0, levels 7–12 give 1, and so
		// on; e.g. level 15 gives 14/6 = 2, the third pair. From level 31 on, n is 5 or more, no
		// branch runs and the sprites keep whatever they had.
		int n = (LevelSelect.levelCaseNum-1)/6;
		if(n == 0){
			background.SetSprite("开始游戏背景-蓝");
			stone.SetSprite("游戏宝石-赤");
		}else if(n == 1){
			background.SetSprite("开始游戏背景-青");
			stone.SetSprite("游戏宝石-橙");
		}else if(n == 2){
			background.SetSprite("开始游戏背景-紫");
			stone.SetSprite("游戏宝石-紫");
		}else if(n == 3){
			background.SetSprite("开始游戏背景-橙");
			stone.SetSprite("游戏宝石-青");
		}else if(n == 4){
			background.SetSprite("开始游戏背景-赤");
			stone.SetSprite("游戏宝石-蓝");
		}
	}
}
