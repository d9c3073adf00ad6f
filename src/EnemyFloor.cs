/*
 * An enemy that moves on a NavMesh and fights the player. Before the fight it loops walk, idle,
 * walk, idle between random des waypoints. After FightStart it loops run, crouch-and-shoot, run,
 * stand-and-shoot. Each phase ends at a randomly drawn absolute time on the enemyTime clock.
 * SetEnemy scales fire interval, turn speed, view cone, hit points and EnemyShoot accuracy and
 * damage by level, and Hit, Die and PlayerDie set state that Update reads.
 */
using UnityEngine;
public class EnemyFloor : MonoBehaviour {
	private UnityEngine.AI.NavMeshAgent mAgent;
	private Transform[] des;
	private int findTime=5;
	private int desLength;
	private float timeused;
	private Transform mTransform;
	private Transform thePlayerTransform;
	private Transform theTarget1Transfrom;
	public Transform theFirePositionTransform;
	private bool isFightBegin;
	private Animator mAnimator;
	private AnimatorStateInfo  stateInfo;
	private AnimatorStateInfo  stateInforNext;

	private float enemyTime;
	private float runToTime;
	private float crouchToTime;
	private float runToTime1;
	private float standToTime;

	private float runSpeed=3.6f;
	private bool isRunFirstFrame=true;
	private bool isCrouchFirstFrame=true;
	private bool isRunFirstFrame1=true;
	private bool isStandFirstFrame=true;

	private float crouchTimeMax=5f;
	private float standTimeMax=7f;


	public int fullLife=100;
	private bool shootOn;
	private float theFireTime;
	public GameObject shootEffect;
	private int mRotSpeed=120;

	public LayerMask blocksVision;


	private float viewAngle=30;
	private float oneShootTime=1.1f;

	public AudioClip dieSound;
	public AudioClip hitSound;

	private bool isDie;
	private bool isDieAniClosed;
	private int walk1time;
	private int walk2time;
	private int free1time;
	private int free2time;
	private bool walk1first=true;
	private bool walk2first=true;
	private bool free1first=true;
	private bool free2first=true;
	private int nowLevel;
	private float life=100;
	private Transform theLifeBarPosTransform;
	private bool isPlayerDie;
	
	public void SetEnemy(int wave){
		// Only the wave argument picks the multiplier. The level terms below use the nowLevel
		// field, which Start sets to the same value before calling.
		float multiplier=1;
		if (wave < 4) {
			multiplier = 0.6f;
		} else if (wave < 11) {
			multiplier = 0.7f;
		} else if (wave < 21) {
			multiplier = 0.8f;
		} else if (wave < 31) {
			multiplier = 1f;
		} else if (wave < 41) {
			multiplier = 1.1f;
		} else {
			multiplier = 1.3f;
		}


		crouchTimeMax = 8.5f-0.06f*nowLevel;
		standTimeMax = 9f-0.06f*nowLevel;
		
		// (2 - multiplier) shortens the fire interval as the multiplier grows: at level 30 with
		// multiplier 1 it is (1.6 - 0.3) * 1 = 1.3 s.
		oneShootTime = (1.6f-0.01f*nowLevel)*(2-multiplier);
		mRotSpeed=120+nowLevel;
		viewAngle=20+nowLevel/3;
		fullLife = (int)((100+nowLevel)*multiplier);
		// With multiplier 0.6 at level 2, hit points are (int)(102 * 0.6) = 61; the life bar starts
		// full.
		life = GetComponent<EnemyDamageReceiver> ().hitPoints = fullLife;

		// At level 10 with multiplier 0.7, the hit percentage passed is (int)(25 * 0.7) = 17 and
		// the damage is (int)(8 * 0.7) = 5.
		GetComponent<EnemyShoot> ().SetHitPercentage((int)((20f + nowLevel * 0.5f)*multiplier));

		GetComponent<EnemyShoot> ().SetDamage((int)((6 + nowLevel * 0.2f)*multiplier));

	}

	void Start () {
		nowLevel = MyDefine.nowLevel;
		SetEnemy(nowLevel);
		mTransform = gameObject.transform;
		thePlayerTransform = GameObject.FindGameObjectWithTag ("Player").transform.Find ("theTarget");
		theTarget1Transfrom = GameObject.FindGameObjectWithTag ("Player").transform.Find ("theTarget1");
		GameObject[] floortarget=GameObject.FindGameObjectsWithTag ("des");
		desLength = floortarget.Length;
		// At least one des-tagged object is needed, because every destination pick indexes this
		// array.
		des = new Transform[desLength];
		for (int i=0; i<desLength; i++) {
			des[i]=floortarget[i].transform;
		}

		mAgent=mTransform.GetComponent<UnityEngine.AI.NavMeshAgent>();
		mAgent.SetDestination (des[Random.Range(0,desLength)].position);

		mAnimator = GetComponent<Animator>();
		theLifeBarPosTransform = mTransform.Find ("LifeBarPos");
		// Integer Random.Range excludes the upper bound, so this gives 2 to 5 s in half-second
		// steps.
		runToTime=Random.Range (4,11)/2f;

		walk1time = Random.Range (2, 7);
		if (MyDefine.isFightStart) {
			FightStart ();
		}
	}

	
	public void FightStart(){
		isFightBegin=true;
		mAnimator.SetBool("Beginning",true);
		mAgent.speed = 4.5f;
		mAgent.speed =runSpeed;
		timeused = 0;

		runToTime=Random.Range (4,13)/2f;
		// Resetting enemyTime restarts the timeline, so the first run lasts the newly drawn 2 to 6
		// s.
		enemyTime = 0;
	}
	
	void Update () {
		
		// Once the player is dead, the enemy only keeps its shoot bool off.
		if(isPlayerDie){
			mAnimator.SetBool("shoot",false);
			return;
		}
		if (isDie) {
			if(!isDieAniClosed){
				mAnimator.SetBool("die1",false);
				mAnimator.SetBool("die2",false);
				mAnimator.SetBool("die3",false);
				
				isDieAniClosed=true;
			}
			return;
		}

		if (!isFightBegin) {
			enemyTime += Time.deltaTime;
			// Phase ends are absolute times on enemyTime. With walk1time 3 and a 2 s pause,
			// free1time is 5, and walk2time is 5 plus 2 to 6.
			if (enemyTime < walk1time) {
				if(walk1first){
					walk1first=false;
					mAgent.Resume();
					mAnimator.SetBool("free2towalk1", true);
					mAnimator.SetBool("walk2tofree2", false);
					mAgent.SetDestination (des[Random.Range(0,desLength)].position);
					free1time = Random.Range (2, 4)+walk1time;
				}else{
					
				}
			} else
			if (enemyTime < free1time) {
				if(free1first){
					free1first=false;
					mAgent.Stop();
					mAnimator.SetBool("walk1tofree1", true);
					mAnimator.SetBool("free2towalk1", false);
					walk2time= free1time+Random.Range (2, 7);
				}else{
					mAgent.Stop();
				}
			
			}  else
			if (enemyTime < walk2time) {
				if(walk2first){
					walk2first=false;
					mAgent.Resume();
					mAnimator.SetBool("free1towalk2", true);
					mAnimator.SetBool("walk1tofree1", false);
					mAgent.SetDestination (des[Random.Range(0,desLength)].position);
					free2time = walk2time+Random.Range (2, 4);
				}else{
					
				}
			}  else
			if (enemyTime < free2time) {
				if(free2first){
					free2first=false;
					mAgent.Stop();
					mAnimator.SetBool("walk2tofree2", true);
					mAnimator.SetBool("free1towalk2", false);
				}else{
					mAgent.Stop();
				}
			}  
			else
			{
				walk1first=true;
				walk2first=true;
				free1first=true;
				free2first=true;
				walk1time = Random.Range (2, 7);
				enemyTime=0;
			}
			
	
			
			
		} else {

			stateInforNext=mAnimator.GetNextAnimatorStateInfo(0);
			// The shoot bool acts as a one-shot trigger. It is cleared only when the animator is
			// already heading into a shoot state, and shootOn drops after one frame either way.
			if (shootOn) {
				if (stateInforNext.IsName ("Base Layer.crouchShoot") || stateInforNext.IsName ("Base Layer.standShoot")) {
					mAnimator.SetBool("shoot",false);
				}
				shootOn = false;
			}
			// The counter grows until it passes oneShootTime, then holds there until Shoot resets
			// it.
			if(theFireTime<oneShootTime)
			{
				theFireTime+=Time.deltaTime;
			}

			enemyTime += Time.deltaTime;
			if (enemyTime < runToTime) {
				// Each phase does its setup on its first frame only, guarded by its own flag, and
				// draws the end time of the next phase.
				if(isRunFirstFrame){
					isRunFirstFrame=false;
					mAnimator.SetBool("run", true);
					mAnimator.SetBool("stand", false);
					mAnimator.Play("run");
					mAgent.SetDestination (des[Random.Range(0,desLength)].position);
					mAgent.Resume();
					mAgent.speed =runSpeed;
					// With crouchTimeMax 7.9, the float range 4 to 16.8 halved makes the crouch
					// last 2 to 8.4 s after the run ends.
					crouchToTime=runToTime+Random.Range (4f,crouchTimeMax*2+1)/2f;
				}else{
					
				}
			} else
				if (enemyTime < crouchToTime) {
				
					if(isCrouchFirstFrame){
						mAgent.Stop();
						mAnimator.SetBool("crouch", true);
						mAnimator.SetBool("run", false);
						
						
						isCrouchFirstFrame=false;
						runToTime1=crouchToTime+Random.Range (4,11)/2f;
						timeused=0;
					}
					else
					{

						RotateTo();

						if(theFireTime>oneShootTime)
						{
							Shoot();
						}
					}
				} 
			else 

			if (enemyTime < runToTime1) {
				if(isRunFirstFrame1){
					isRunFirstFrame1=false;
					mAnimator.SetBool("run", true);
					mAnimator.SetBool("crouch", false);
					mAnimator.Play("run");
					mAgent.speed =runSpeed;
					
					mAgent.SetDestination (des[Random.Range(0,desLength)].position);
					mAgent.Resume();
					standToTime=runToTime1+Random.Range (4f,standTimeMax*2+1)/2f;
					
				}else{
					
				}
			} else if (enemyTime < standToTime) {
				
				if(isStandFirstFrame){
					isStandFirstFrame=false;
					mAgent.Stop();
					mAnimator.SetBool("stand", true);
					mAnimator.SetBool("run", false);
				}
				else
				{

					RotateTo();

					if(theFireTime>oneShootTime)
					{
						Shoot();
					}
				}
			} else {
				enemyTime=0;
				isRunFirstFrame=true;
				isCrouchFirstFrame=true;
				isRunFirstFrame1=true;
				isStandFirstFrame=true;
				
				timeused=0;
				runToTime=Random.Range (4,11)/2f;
			}
		}

	}


	
	/// <summary>
	/// LookAt only supplies the wanted yaw. The turn is then limited to mRotSpeed degrees per
	/// second, and pitch and roll are zeroed; at 130 deg/s and 0.02 s per frame it turns at most
	/// 2.6 degrees.
	/// </summary>
	private void RotateTo() {
		Vector3 oldEulerAngles = mTransform.eulerAngles;
		mTransform.LookAt (thePlayerTransform);
		float lookY = mTransform.eulerAngles.y;
		float maxAngle = mRotSpeed * Time.deltaTime;
		float turnedY = Mathf.MoveTowardsAngle(oldEulerAngles.y, lookY, maxAngle);
		mTransform.eulerAngles=new Vector3(0,turnedY,0);
	}
	
	bool CanSeeTarget(){
		
		bool canSee=false;
		
		// The angle is measured on the XZ plane from the fire position, so height is ignored. The
		// target must lie within half the view angle, e.g. 11.5 degrees for a 23-degree cone.
		Vector2 toTarget=new Vector2(theTarget1Transfrom.position.x-theFirePositionTransform.position.x,theTarget1Transfrom.position.z-theFirePositionTransform.position.z);
		Vector2 forward=new Vector2(theFirePositionTransform.forward.x,theFirePositionTransform.forward.z);
		float angle=Vector2.Angle(toTarget,forward);
		
		if (Mathf.Abs (angle) < viewAngle/2) {
			
			// Line of sight runs from the enemy's own position to theTarget and fails if any
			// blocksVision collider lies between them.
			if (! Physics.Linecast (mTransform.position, thePlayerTransform.position, blocksVision)) {
				canSee = true;
			}
		}
		
		return canSee;
	}
	
	/// <summary>
	/// ShootTrue and ShootFalse repeat the visibility check when called and pass their bool on
	/// through the Attack message.
	/// </summary>
	public void ShootTrue(){
		if (CanSeeTarget ()) {
			
			SendMessage("Attack",true);				
			shootEffect.GetComponent<EnemyGunEffect>().OneShow();
		}
	}
	public void ShootFalse(){
		if (CanSeeTarget ()) {
			
			SendMessage("Attack",false);				
			shootEffect.GetComponent<EnemyGunEffect>().OneShow();
		}
	}
	void Shoot(){
		if(CanSeeTarget())
		{
			mAnimator.SetBool("shoot",true);
			shootOn=true;
			theFireTime=0;
		}
	}
	void Hit(float cut){
		GetComponent<AudioSource>().PlayOneShot(hitSound);
		// The bar receives the fraction before this hit and the fraction lost, so life is lowered
		// only afterwards. A full 61 hit by 20 passes 1 and about 0.33.
		Level.theLevel.SetEnemyLifeBar(life/fullLife,cut/fullLife,theLifeBarPosTransform);
		life -= cut;
		if (life < 0) {
			life=0;
		}
	}

	void Die(int damage){
		isDie = true;


		GetComponent<AudioSource>().PlayOneShot(dieSound);

		if (damage > 1000) {
			Level.theLevel.AddScore (150);
			ShowScore("l3");
			
		} else {
			Level.theLevel.AddScore (100);
			ShowScore("l1");
		}
		// standDie1 has a one-third chance, and the remainder splits evenly, so each of the three
		// clips has one third.
		if (Random.Range(0,3)==0) {
			mAnimator.Play("standDie1");
		} else
			if (Random.Range(0,2)==0) {
			mAnimator.Play("standDie2");
		} else {
			mAnimator.Play("standDie3");
		}
		mAgent.Stop ();
		Destroy (gameObject, 5);
		Level.theLevel.dieAEnemy(true,0);
	}

	void ShowScore(string name){
		ScoreLabel.theScoreLabel.Show (mTransform.position + new Vector3 (0, 1, 0),name);
	}
	public void PlayerDie(){
		Debug.Log ("player die");
		isPlayerDie = true;
	}
}
