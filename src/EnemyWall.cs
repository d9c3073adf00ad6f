/*
 * A stationary enemy. Once the fight starts, it alternates between standing and crouching, snaps
 * to face the player about once a second, and fires whenever its shot interval has passed and it
 * has a clear line of sight. It does nothing before FightStart or when Level reports no enemies
 * left. SetEnemy scales interval, EnemyShoot accuracy and damage, and hit points by level, and Die
 * reports the wall position set by SetPos to Level.
 */
using UnityEngine;
public class EnemyWall : MonoBehaviour {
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
	private float crouchToTime;
	private float standToTime;
	private bool isCrouchFirstFrame=true;
	private bool isStandFirstFrame=true;
	private float crouchTimeMax=8f;
	private float standTimeMax=8f;
	public int fullLife=100;
	private bool shootOn;
	private float theFireTime;
	public GameObject shootEffect;
	
	public LayerMask blocksVision;
	
	private float oneShootTime=1.1f;
	
	public AudioClip dieSound;
	public AudioClip hitSound;
	private bool isDie;
	private bool isDieAniClosed;
	private int nowLevel;
	private float life=100;
	private Transform theLifeBarPosTransform;
	private bool isPlayerDie;
	
	/// <summary>
	/// Wall position passed to Level when this enemy dies.
	/// </summary>
	private int posWallID=0;

	private float rotateTime;
	
	public void SetPos(int pos1){
		posWallID = pos1;
	}

	public void SetEnemy(int wave){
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
		// A longer base interval than the floor enemy; at level 30 with multiplier 1 it is 2.2 s.
		oneShootTime = (2.5f-0.01f*nowLevel)*(2-multiplier);
		
		// At level 30 with multiplier 1, the hit percentage is 35, the damage 12 and the hit
		// points 130.
		GetComponent<EnemyShoot> ().SetHitPercentage ((int)((20f + nowLevel * 0.5f)*multiplier));
		
		GetComponent<EnemyShoot> ().SetDamage ((int)((6 + nowLevel * 0.2f)*multiplier));

		fullLife = (int)((100+ nowLevel)*multiplier);
		life = GetComponent<EnemyDamageReceiver> ().hitPoints = fullLife;
	}
	
	void Start () {
		nowLevel = MyDefine.nowLevel;
		SetEnemy(nowLevel);
		mTransform = gameObject.transform;
		thePlayerTransform = GameObject.FindGameObjectWithTag ("Player").transform.Find ("theTarget");
		theTarget1Transfrom = GameObject.FindGameObjectWithTag ("Player").transform.Find ("theTarget1");
		
		mAnimator = GetComponent<Animator>();
		
		theLifeBarPosTransform = mTransform.Find ("LifeBarPos");
		
		// Faces the player once at spawn, before the fight begins.
		RotateTo ();
		// A float Random.Range, so the first stand lasts 2 to 8.5 s.
		standToTime=Random.Range (4f,standTimeMax*2+1)/2f;
		if (MyDefine.isFightStart) {
			FightStart();
		}
		


	}
	
	
	public void FightStart(){
		isFightBegin=true;
		mAnimator.SetBool("Beginning", true);
		
		timeused=0;
	}
	
	void Update () {

		// Stops all behaviour, death cleanup included, once Level's current enemy count is zero or
		// less.
		if (Level.theLevel.enemyNumTotalNow <= 0)		
		{
			return;
		}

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
					return;
		}


		rotateTime += Time.deltaTime;
		// Turns without a rate limit but at most once per second, so between turns the facing
		// stays fixed.
		if (rotateTime > 1) {
			rotateTime = 0;
				RotateTo ();
			
		}
		stateInforNext=mAnimator.GetNextAnimatorStateInfo(0);
		// The shoot bool works as a one-shot trigger here too: it is cleared once the animator is
		// entering a shoot state.
		if (shootOn) {
			if (stateInforNext.IsName ("Base Layer.crouchShoot") || stateInforNext.IsName ("Base Layer.standShoot")) {
				mAnimator.SetBool("shoot",false);
			}
			shootOn = false;
		}
		if(theFireTime<oneShootTime)
		{
			theFireTime+=Time.deltaTime;
		}
		enemyTime += Time.deltaTime;

		// Stand, then crouch, each ending at an absolute time on enemyTime. With standToTime 5,
		// crouchToTime falls between 9 and 13.5.
		if (enemyTime < standToTime) {
			
			if(isStandFirstFrame){
				isStandFirstFrame=false;
				mAnimator.SetBool("stand", true);
				mAnimator.SetBool("crouch", false);

				crouchToTime=standToTime+Random.Range (8f,crouchTimeMax*2+1)/2f;
			}else if(theFireTime>oneShootTime)
			{

				Debug.Log("shoot");
				Shoot();
			}

		} 
		else
		if (enemyTime < crouchToTime) {
			
			if(isCrouchFirstFrame){
				mAnimator.SetBool("crouch", true);
				mAnimator.SetBool("stand", false);
				isCrouchFirstFrame=false;

				timeused=0;
			}
			else
			{
				if(theFireTime>oneShootTime)
				{
					Shoot();
				}
			}
		} 
		else {
			enemyTime=0;
			isCrouchFirstFrame=true;
			isStandFirstFrame=true;
			
			timeused=0;
			// Later stands are drawn from 4 to 8.5 s, longer than the first.
			standToTime=Random.Range (8f,standTimeMax*2+1)/2f;
		}
	}

	
	
	/// <summary>
	/// Turns instantly to the player's yaw and zeroes pitch and roll.
	/// </summary>
	private void RotateTo() {
		mTransform.LookAt (thePlayerTransform);
		float lookY = mTransform.eulerAngles.y;
		mTransform.eulerAngles=new Vector3(0,lookY,0);
	}
	
	/// <summary>
	/// Only the line of sight is checked, not the view angle.
	/// </summary>
	bool CanSeeTarget(){
		
		bool canSee=false;
		
		if (! Physics.Linecast (mTransform.position, thePlayerTransform.position, blocksVision)) {
			canSee = true;
		}
		
		return canSee;
	}
	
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


	/// <summary>
	/// The life bar is updated from the life before this hit, and life is not clamped at zero here.
	/// </summary>
	void Hit(float cut){
		GetComponent<AudioSource>().PlayOneShot(hitSound);
		Level.theLevel.SetEnemyLifeBar(life/fullLife,cut/fullLife,theLifeBarPosTransform);
		life -= cut;
	}
	
	/// <summary>
	/// Damage above 1000 earns 150 points and the l3 label, otherwise 100 and l1. The death clips
	/// die1 to die3 each have a one-third chance.
	/// </summary>
	void Die(int damage){
		isDie = true;

		if (damage > 1000) {
			Level.theLevel.AddScore (150);
			ShowScore("l3");
			
		} else {
			Level.theLevel.AddScore (100);
			ShowScore("l1");
		}

		GetComponent<AudioSource>().PlayOneShot(dieSound);
		if (Random.Range(0,3)==0) {
			mAnimator.Play("die1");
		} else
			if (Random.Range(0,2)==0) {
			mAnimator.Play("die2");
		} else {
			mAnimator.Play("die3");
		}
		Level.theLevel.dieAEnemy(false,posWallID);
		Destroy (gameObject, 5);
	}

	void ShowScore(string name){
		ScoreLabel.theScoreLabel.Show (mTransform.position + new Vector3 (0, 1, 0), name);
	}
	
	public void PlayerDie(){
		isPlayerDie = true;
	}
}
