/*
 * Player character moved by swipes or boost flags. A swipe is stored only while the thief is idle.
 * On the next Update, InputKey turns it (or a set Boost flag) into walk flags and counts a move
 * only for swipes, and Walk then translates the thief each frame at speed. The four side colliders
 * share state through static flags and call StopWalk on contact, which clears all walk state and
 * boosts. While idle, every collider is re-enabled, and z is recomputed from the position each
 * frame.
 */
using UnityEngine;

public class Thief : MonoBehaviour{

	/// <summary>
	/// Holds the position where the last swipe move started; boost moves leave it unchanged, so
	/// BackToPos returns to where the player's last swipe began.
	/// </summary>
	public Vector3 thiefPos;

	public float speed;
	public GameObject leftCollider;
	public GameObject righrCollider;
	public GameObject upCollider;
	public GameObject downCollider;
	public tk2dSpriteAnimator thiefAnim;
	private tk2dSprite thiefSp;
	
	private FingerGestures.SwipeDirection dir;
	public static bool walking = false;
	public static bool walkLeft;
	public static bool walkRight;
	public static bool walkUp;
	public static bool walkDown;
	private Vector3 posAdj;

	// Use this for initialization
	public static Thief _thief = null;
	void Start () {
		_thief = this;
		thiefSp = this.gameObject.GetComponent<tk2dSprite>();
		thiefAnim = this.gameObject.GetComponent<tk2dSpriteAnimator>();
	}	
	// Update is called once per frame
	void Update () {
		if(walking == true){
			if(audio.isPlaying == false)
				audio.Play();
		}
		posAdj = this.transform.position;
		// Depth is computed for a point 0.3 below the thief, and only the resulting z is applied;
		// x and y stay put.
		posAdj = new Vector3(posAdj.x,posAdj.y-0.3f,posAdj.z);
		posAdj = GameManager.ControlZ(posAdj);
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y , posAdj.z);	
		InputKey();
		Walk();
		if(walking == false){
			// Once stopped, all four colliders come back, so each touch flag again reflects its
			// own side.
			enableAll();
		}
	}

	void OnEnable()
	{
		FingerGestures.OnFingerSwipe += OnFingerSwipe;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerSwipe -= OnFingerSwipe;
	}
	void InputKey(){
		// Input is read only while idle; OnFingerSwipe also ignores swipes made during a walk.
		if(walking == false){
			if(dir==FingerGestures.SwipeDirection.Up || Boost.upBoost==true){
				GetPos(Boost.upBoost);
				thiefSp.SetSprite("背向-1");
				// A side that is already touching something blocks that direction: the sprite
				// turns, but no walk flag is set and no move is counted.
				if(UpCollider.upTouch == false){
					if(dir==FingerGestures.SwipeDirection.Up){
						// Only swipes are counted; boost-driven moves skip CountMoveNum.
						GameManager._gameManager.CountMoveNum();
					}
				 	walkUp = true;
				}
			}
			if(dir==FingerGestures.SwipeDirection.Down || Boost.downBoost==true){
				GetPos(Boost.downBoost);
				thiefSp.SetSprite("正向-1");
				if(DownCollider.downTouch == false){
					if(dir == FingerGestures.SwipeDirection.Down){
						GameManager._gameManager.CountMoveNum();
					}
					walkDown = true;
				}
			}
			if(dir==FingerGestures.SwipeDirection.Left || Boost.leftBoost == true){
				GetPos(Boost.leftBoost);
				thiefSp.SetSprite("左向-1");
				if(LeftCollider.leftTouch == false){
					 if(dir == FingerGestures.SwipeDirection.Left){
						GameManager._gameManager.CountMoveNum();
					}
					walkLeft = true;
				}
			}
			if(dir==FingerGestures.SwipeDirection.Right || Boost.rightBoost==true){
				GetPos(Boost.rightBoost);
				thiefSp.SetSprite("右向-1");
				if(RightCollider.rightTouch == false){
					if(dir == FingerGestures.SwipeDirection.Right){
						GameManager._gameManager.CountMoveNum();
					}
					walkRight = true;
				}
			}
			// Clearing dir means one swipe starts at most one move.
			dir = FingerGestures.SwipeDirection.None;
		}
	}
	
	void Walk(){

		if(walkUp == true){
			// Only the colliders along the direction of travel stay on, so contact on the left or
			// right cannot call StopWalk during a vertical walk.
			enableUD();
			// The step is speed*deltaTime; e.g. speed 5 at 60 fps moves about 0.083 units per
			// frame.
			transform.Translate(new Vector3(0,speed*Time.deltaTime,0));
			thiefAnim.Play("Thief_W_U");
			walking = true;
		}

		if(walkDown == true){
			enableUD();
			transform.Translate(new Vector3(0,-1*speed*Time.deltaTime,0));
			thiefAnim.Play("Thief_W_D");
			walking = true;
		}
		if(walkLeft == true){
			enableLR();
			transform.Translate(new Vector3(-1*speed*Time.deltaTime,0,0));
			thiefAnim.Play("Thief_W_L");
			walking = true;
		}
		if(walkRight == true){
			enableLR();
			transform.Translate(new Vector3(speed*Time.deltaTime,0,0));
			thiefAnim.Play("Thief_W_R");
			walking = true;
		}
	}
	
	void enableUD(){
		upCollider.GetComponent<Collider>().enabled = true;
		downCollider.GetComponent<Collider>().enabled = true;
		leftCollider.GetComponent<Collider>().enabled = false;
		righrCollider.GetComponent<Collider>().enabled = false;
	}
	
	void enableLR(){
		upCollider.GetComponent<Collider>().enabled = false;
		downCollider.GetComponent<Collider>().enabled = false;
		leftCollider.GetComponent<Collider>().enabled = true;
		righrCollider.GetComponent<Collider>().enabled = true;
	}

	public void enableAll(){
		upCollider.GetComponent<Collider>().enabled = true;
		downCollider.GetComponent<Collider>().enabled = true;
		leftCollider.GetComponent<Collider>().enabled = true;
		righrCollider.GetComponent<Collider>().enabled = true;
	}

	public void DisableAll(){
		upCollider.GetComponent<Collider>().enabled = false;
		downCollider.GetComponent<Collider>().enabled = false;
		leftCollider.GetComponent<Collider>().enabled = false;
		righrCollider.GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// It is static so the collider scripts can call it without a reference; it also resets the
	/// Boost flags through Boost.BoostDisable.
	/// </summary>
	public static void StopWalk(){
		walking = false;
		walkUp = false;
		walkDown = false;
		walkLeft = false;
		walkRight = false;
		Boost.BoostDisable();
	}

	void GetPos(bool boost){
		if(boost == false){
			thiefPos = transform.position;
		}
	}

	public void BackToPos(){
		transform.position = thiefPos;
	}


	void OnFingerSwipe( int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity )
	{
		// Swipes during a walk are dropped, not queued.
		if(walking == false)
			dir = direction;
	}
}
