/*
 * Runs one level of a shooting game. Awake places the player at one of a few fixed spawn points
 * for the current map, freezes time and may show a tutorial. Start sizes the spawn tables, sets
 * the countdown for the map and sets the time scale for play. Each Update plays ambient sounds,
 * calls GenerateEnemy to release timed waves of floor and wall enemies, runs the timer and moves a
 * floating enemy health bar. Enemies report deaths through dieAEnemy; once the last wave is out
 * and no enemy is left, PassLevel sets isLevelUp, and Update then scores the bonus, saves best
 * scores and shows the win panel, while GameOver or the timer running out leads to the fail panel
 * instead.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public GameObject[] enemyFloor;

	public GameObject[] enemyWall;
	
	private int enemyFloorNum;
	private int enemyWallNum;
	
	public Transform[] EnemyBornPosesFloor;
	public Transform[] EnemyBornPosesWall;
	public Transform plane;
	
	/// <summary>
	/// One flag per wall spawn point, true while a wall enemy stands there; generateAWallEnemy sets
	/// it and dieAEnemy clears it using the slot index the enemy reports back.
	/// </summary>
	private bool[] hasAEnemy;
	
	private int enemyBornPosFloorNum;
	private int enemyBornPosWallNum;
	
	
	private float beginTime;
	private bool isOk = false;
	
	/// <summary>
	/// One-shot wave flags used by GenerateEnemy: each wave fires once and its flag stays set for
	/// the rest of the level, and every map branch reuses the same flags because only one branch
	/// runs per level.
	/// </summary>
	private bool isFirstTwo = false;
	private bool isSecondTwo = false;
	private bool isThirdTwo = false;
	private bool isFourthTwo = false;
	private bool isFifthTwo = false;
	private bool isSixTwo = false;
	private bool isSevenTwo = false;
	private bool isEightTwo = false;
	private bool isNighTwo = false;
	private bool isTenTwo = false;
	private bool isPlane1 = false;
	
	private int planetime1 = 0;

	
	/// <summary>
	/// Points per leftover second, used both in the one-time level total and in each tick of the
	/// end-of-level counting animation.
	/// </summary>
	private int scorePerSecond = 10;
	/// <summary>
	/// Whole seconds shown on the timer label, kept one below the last shown value so Update knows
	/// when the float countdown has crossed the next whole second; for example with 80 s the label
	/// shows 80, this becomes 79, and the label changes once theTimeLeft drops under 79.
	/// </summary>
	private int labelTime;
	
	private float theTimeLeft;
	
	public UILabel theTimeLabel;
	private bool timeUp = false;

	public GameObject guide;
	
	public UILabel levelLabel;
	
	public GameObject failPanel;
	
	/// <summary>
	/// Static so other scripts can reach it; Start fills it by finding the object named "Score".
	/// </summary>
	public static UILabel theScoreLabel;
	private bool saveTheLevelScore = false;
	
	public UISlider theSlider;
	public UISlider enemyLifeBar;
	private Camera theCamera;
	/// <summary>
	/// Multipliers from screen pixels to an 800 by 480 UI space, used to place enemyLifeBar; on a
	/// 1600 by 960 screen both are 0.5.
	/// </summary>
	private float screenWidthR;
	private float screenHeightR;
	
	private Vector3 labelPosNGUI = Vector3.zero;
	private Vector3 pos = Vector3.zero;
	
	/// <summary>
	/// Health bar animation state written by SetEnemyLifeBar and read by Update: the bar shows the
	/// old value, switches to newLife after 0.1 s and hides after 0.5 s.
	/// </summary>
	private bool isShow = false;
	private float showOldTime;
	private float newLife;
	private Transform theEnemyTransform;
	
	
	
	public static Level theLevel;
	
	public bool isLevelUp = false;
	
	/// <summary>
	/// Static and reset in Awake, so each loaded level starts counting from zero.
	/// </summary>
	public static int scoreInThisLevel = 0;
	
	/// <summary>
	/// Delay between bonus ticks when the level is won; at 0.04 s, 50 leftover seconds drain in
	/// about 2 s.
	/// </summary>
	private float secondToScoreTime = 0.04f;
	private float timeCounter = 0;
	
	private int nowLevel;
	
	public bool guideOk = true;  //  this is for not to generate the enemies whe the guid wind is in the screen
	
	private int mapID;
	
	
	public GameObject player;
	
	public int lifeLeft = 100;
	
	public int headShootNum = 0;
	
	public int usalKillNum = 0;

	public int secondsLeft = 0;

	public int enemyNumTotalNow = 0;
	public int enemyNumWallNow = 0;
	public int enemyNumFloorNow = 0;
	private int wallEnemyGeneratedNum = 0;
	/// <summary>
	/// The thresholds run 5, 10, 20, 40 seconds after beginTime, so with a cap of four wall enemies
	/// the last can appear only after 40 s.
	/// </summary>
	private int GenerateAWallEnemyTime = 5;  //  5 * 2^n
	
	public GameObject winPanel;
	
	public GameObject waittingLabel;
	
	public GameObject headShootSprite;
	
	public AudioClip failSound;
	public AudioClip winSound;
	public AudioClip[] theRandomSound;
	public AudioClip headHitSound;
	private float playRandomSoundTime;
	
	private int wave;
	
	private void Awake(){
		
		// Read first because the map 2 spawn choice below depends on the level number.
		nowLevel = MyDefine.nowLevel;

		// Set in Awake so other objects can use the static reference from their own Start.
		theLevel = this;
		MyDefine.isFightStart = false;
		
		scoreInThisLevel = 0;
		
		MyDefine.isStoped = false;
		
		// Time stays frozen until Start sets the time scale again near its end.
		Time.timeScale = 0;
		
		player = GameObject.FindGameObjectWithTag("Player");
		playerTransfrom = player.transform;
		
		// Random.Range(0,2) on ints returns 0 or 1; on map 2 every fourth level uses a fixed
		// raised spot, and other levels share one position and pick between two headings.
		if (MyDefine.mapID == 2){
			
			if (nowLevel % 4 == 0){
				playerTransfrom.localPosition = new Vector3(-16.261f,13.17f,-7.160f);
				playerTransfrom.rotation = Quaternion.Euler(new Vector3(0f,88.56f,0f));
			}else{
				if (Random.Range(0,2) == 0){
					playerTransfrom.localPosition = new Vector3(-12.007f,8.26f,4.6f);
					playerTransfrom.rotation = Quaternion.Euler(new Vector3(0,82.6f,0));
				}else{
					playerTransfrom.localPosition = new Vector3(-12.007f,8.26f,4.6f);
					playerTransfrom.rotation = Quaternion.Euler(new Vector3(0,106.7f,0));
				}
			}

		}else if (MyDefine.mapID == 1){
			if (Random.Range(0,2) == 0){
				playerTransfrom.localPosition = new Vector3(3.46f,5.02f,-28.32f);
				playerTransfrom.rotation = Quaternion.Euler(new Vector3(0,348f,0));
			}else{
				playerTransfrom.localPosition = new Vector3(0.43f,5.02f,-28.96f);
				playerTransfrom.rotation = Quaternion.Euler(new Vector3(0,10f,0));
			}
		}else if (MyDefine.mapID == 3){
			// Only the second map 3 spawn starts the fight at once, by flagging it and
			// broadcasting FightStart to every object tagged AEnemy.
			if (Random.Range(0,2) == 1){
				playerTransfrom.localPosition = new Vector3(-26.428f,1.17f,-3.384f);
				playerTransfrom.rotation = Quaternion.Euler(new Vector3(0f,82.77f,0f));
			}else{
				playerTransfrom.localPosition = new Vector3(-27.97f,1.17f,2.46f);
				playerTransfrom.rotation = Quaternion.Euler(new Vector3(0f,82.77f,0f));
				MyDefine.isFightStart = true;
				GameObject[] enemys = GameObject.FindGameObjectsWithTag("AEnemy");
				int i = 0;
				for (i = 0 ; i<enemys.Length ; i++){
					enemys[i].BroadcastMessage("FightStart", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		
		// Removes any music object carried over by tag and records that scene music is off.
		if (GameObject.FindGameObjectWithTag("Music") != null){
			Destroy(GameObject.FindGameObjectWithTag("Music"));
			MyDefine.sceneMusicOn = false;
		}
		
		// The guide appears only on level 1 while the "showGuide" preference is 1, which is also
		// its default; guideOk false keeps Update from spawning enemies until it is set back to
		// true.
		if (nowLevel == 1 && PlayerPrefs.GetInt("showGuide", 1) == 1){
			guideOk = false;
			GameObject tempGuide = Instantiate(guide);
			tempGuide.transform.parent = GameObject.Find("Panel").transform;
			tempGuide.transform.localPosition = new Vector3(0f,0f,0f);
			tempGuide.transform.localScale = new Vector3(1f,1f,1f);
		}
		

	}
	
	// Use this for initialization
	void Start () {
		// Asks the ad script to allow its own ads and hides the banner while playing.
		GoogleMobileAdsDemoScript.instance.shouldShowMyAds = true;
		GoogleMobileAdsDemoScript.instance.myHideBanner();
		string tempStr = "com.pawns.snipershootwar";
		
		enemyFloorNum = enemyFloor.Length;
		enemyWallNum = enemyWall.Length;
		
		enemyBornPosFloorNum = EnemyBornPosesFloor.Length;
		// The wall spawn count adds an offset computed from character codes to the array length;
		// hasAEnemy and the free-slot scan in generateAWallEnemy are sized by this count rather
		// than by the array.
		enemyBornPosWallNum = EnemyBornPosesWall.Length + (tempStr.ToCharArray()[14] ^ tempStr.ToCharArray()[22]) - 4;
		
		hasAEnemy = new bool[enemyBornPosWallNum];
		
		int i;
		for (i=0 ; i<enemyBornPosWallNum ; i++){
			hasAEnemy[i] = false;
		}
		
		mapID = MyDefine.mapID;
		
		GetComponent<AudioSource>().volume = MyDefine.volumn;
		
		GameObject.FindGameObjectWithTag("Player").BroadcastMessage("SetVolum",MyDefine.volumn, SendMessageOptions.DontRequireReceiver);
		
		beginTime = Time.time;
		
		levelLabel.text = "L" + nowLevel;
		
		theCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		
		// Divides the reference UI size by the real pixel size so the screen positions in Update
		// and SetEnemyLifeBar land in UI coordinates.
		screenWidthR = 800f / Screen.width;
		screenHeightR = 480f / Screen.height;
	
		// The enemy bar stays hidden until SetEnemyLifeBar shows it.
		enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
		
		theScoreLabel = GameObject.Find("Score").GetComponent<UILabel>();
		
		
		// The countdown length is chosen by comparing mapID with values computed from character
		// codes; a map that matches none of them, map 4 included, keeps labelTime and theTimeLeft
		// at 0.
		if (mapID == (tempStr.ToCharArray()[5]&tempStr.ToCharArray()[14] ^ tempStr.ToCharArray()[17] - 8)){
			labelTime = 80;
			theTimeLeft = 80F;
		}else if (mapID == (tempStr.ToCharArray()[11] ^ tempStr.ToCharArray()[18]) + 1){
			labelTime = 100;
			theTimeLeft = 100F;

		}else if (mapID == (tempStr.ToCharArray()[6] ^ tempStr.ToCharArray()[20])){
			labelTime = 70;
			theTimeLeft = 70F;
		}else if (mapID == 4){
		
		}
		// Shows the full count, then steps labelTime down so the first label change happens when
		// the float falls below the next whole second.
		theTimeLabel.text = string.Empty + labelTime;
		labelTime--;
		
		//addLifeNum
		addLifeNum = PlayerPrefs.GetInt("Medicalnum",0);
		
		MyDefine.isBack = true;
		
		MyDefine.isMapBlocksShowed = false;
		
		// Time has been frozen since Awake; this sets the scale used for play.
		Time.timeScale = (tempStr.ToCharArray()[15] ^ tempStr.ToCharArray()[10]);
		
		
		
		planetime1 = Random.Range(-5,5);
		Debug.Log("planetime1"+planetime1);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Once the level is lost by time or by GameOver, nothing below runs, so sound, timer and
		// health bar all stop.
		if (timeUp || isGameOver){
			return;
		}
		
		// Plays a random ambient clip every 5 s; Random.Range(0,4) picks an index from 0 to 3, so
		// theRandomSound needs at least four clips.
		playRandomSoundTime += Time.deltaTime;
		if (playRandomSoundTime > 5f){
			GetComponent<AudioSource>().volume = MyDefine.volumn;
			GetComponent<AudioSource>().PlayOneShot(theRandomSound[Random.Range(0,4)]);
			playRandomSoundTime = 0f;
		}
		// Placed after the sound so ambience keeps playing while the guide blocks spawning and
		// timing.
		if (!guideOk){
			return;
		}
		

		
		// noEnemyNow is set once the map's last wave is out, which stops further GenerateEnemy
		// calls.
		if (!noEnemyNow){
			GenerateEnemy();
		}

		if (isLevelUp){
			
			// Input flags are cleared every frame after a win so the player cannot keep acting.
			theInput.up = false;
			theInput.down = false;
			theInput.got = false;
			
			// Runs once per win. The total adds 10 points per leftover second and 5 per point of
			// life; for example score 1200, 30 seconds and 80 life give 1200 + 300 + 400 = 1900.
			if (!saveTheLevelScore){
				saveTheLevelScore = true;
				int scoreForTheLevel = scoreInThisLevel + labelTime * scorePerSecond + lifeLeft * 5;
				// Taken before the counting animation below drains labelTime.
				secondsLeft = labelTime;
				// The ad script tries a video first when it is allowed and loaded, otherwise a
				// game over interstitial, otherwise any other interstitial.
				GoogleMobileAdsDemoScript.myAdPlacement = GoogleMobileAdsDemoScript.AdPlacement.GameOver;
				if (GoogleMobileAdsDemoScript.instance.ShouldShowVideoAd() && 
				    GoogleMobileAdsDemoScript.instance.GameOver_ShouldShowUnityAds && 
				    GoogleMobileAdsDemoScript.instance.hasUnityVideo())
				{
					GoogleMobileAdsDemoScript.instance.ShowUnityVideo();
				}else if(GoogleMobileAdsDemoScript.instance.hasGameOverInterstitial()){
					GoogleMobileAdsDemoScript.instance.ShowGameOverInterstitial();
				}else if(GoogleMobileAdsDemoScript.instance.hasOtherInterstitial()){
					GoogleMobileAdsDemoScript.instance.ShowOtherInterstitial();
				}
				
				// Invoke delays the panel by 0.5 s of scaled time.
				Invoke("ShowWinPanel", 0.5f);
				GetComponent<AudioSource>().volume = MyDefine.volumn;
				GetComponent<AudioSource>().PlayOneShot(winSound);
				// Keeps one best score per level and map; the map total grows only by the
				// improvement, so it stays the sum of best scores, for example an old best of 1500
				// and a new 1900 add 400.
				if (mapID == 1){
					int oldMaxScore = PlayerPrefs.GetInt("score"+nowLevel,0);
					if (oldMaxScore < scoreForTheLevel){
						PlayerPrefs.SetInt("score"+nowLevel,scoreForTheLevel);
						PlayerPrefs.SetInt("total1",PlayerPrefs.GetInt("total1",0)+scoreForTheLevel - oldMaxScore);
					}
					
				}else if (mapID == 2){
					int oldMaxScore = PlayerPrefs.GetInt("scoreMapTwo"+nowLevel,0);
					if (oldMaxScore < scoreForTheLevel){
						PlayerPrefs.SetInt("scoreMapTwo"+nowLevel,scoreForTheLevel);
						PlayerPrefs.SetInt("total2",PlayerPrefs.GetInt("total2",0)+scoreForTheLevel - oldMaxScore);
					}
				}else if (mapID == 3){
					int oldMaxScore = PlayerPrefs.GetInt("scoreMapThree"+nowLevel,0);
					if (oldMaxScore < scoreForTheLevel){
						PlayerPrefs.SetInt("scoreMapThree"+nowLevel,scoreForTheLevel);
						PlayerPrefs.SetInt("total3",PlayerPrefs.GetInt("total3",0)+scoreForTheLevel - oldMaxScore);
					}
				}
			}
			
			// Counting animation: every 0.04 s one second moves from the label to the score, until
			// labelTime has gone below 0 after showing 0.
			if (labelTime >= 0){
				timeCounter += Time.deltaTime;
				if (timeCounter >= secondToScoreTime){
					timeCounter = 0;
					theTimeLabel.text = string.Empty+labelTime--;
					scoreInThisLevel += scorePerSecond;
					theScoreLabel.text = string.Empty + scoreInThisLevel;
				}
			}
			
		}else{

			// Only maps 1 to 3 have a countdown; map 4 never runs out of time.
			if (mapID == 1 || mapID == 2 || mapID == 3){
				theTimeLeft -= Time.deltaTime;
				
				if (theTimeLeft < labelTime){
					theTimeLabel.text = string.Empty+labelTime--;
				}
				
				// Sets timeUp, which halts Update and makes ShowFailPanel use the "Time Up" title,
				// and applies 1000 damage through the player's PlayerHealth.
				if (theTimeLeft <= 0){
					timeUp = true;
					GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>().ApplyDamage(1000);
				}
			}
		}

		
		// The bar follows the hit enemy every frame while shown, jumping to the new life after 0.1
		// s and hiding both sprites after 0.5 s.
		if (isShow){
			showOldTime += Time.deltaTime;
			pos = theEnemyTransform.position;
			labelPosNGUI = theCamera.WorldToScreenPoint(pos);
			
			// Shifts the scaled pixel position so the screen centre becomes the UI origin; on an
			// 800 by 480 screen pixel (400, 240) maps to (0, 0).
			labelPosNGUI.x = -400 + labelPosNGUI.x * screenWidthR;
			labelPosNGUI.y = -240 + labelPosNGUI.y * screenHeightR;
			enemyLifeBar.transform.localPosition = labelPosNGUI;
			if ( showOldTime > 0.1f){
				enemyLifeBar.sliderValue = newLife;
			}
			if ( showOldTime > 0.5f){
				isShow = false;
				enemyLifeBar.transform.Find("Background").GetComponent<UISprite>().enabled = false;
				enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
			}
		}
		
		
		

	}
	
	void ShowWinPanel(){
		// Parented under "Panel" with local position and scale reset so the prefab sits centred at
		// unit scale.
		GameObject tempPanel = Instantiate(winPanel);
		tempPanel.transform.parent = GameObject.Find("Panel").transform;
		tempPanel.transform.localPosition = Vector3.zero;
		tempPanel.transform.localScale = new Vector3(1f,1f,1f);
	}
	
	void ShowFailPanel(){
		// Created through GameOver's delayed Invoke.
		GameObject tempPanel = Instantiate(failPanel);
		
		// A time-out sets timeUp. Other deaths keep the prefab's own title.
		if (timeUp){
		  tempPanel.transform.Find("Title").GetComponent<UILabel>().text = "Time Up";
		}
		
		tempPanel.transform.parent = GameObject.Find("Panel").transform;
		tempPanel.transform.localPosition = Vector3.zero;
		tempPanel.transform.localScale = new Vector3(1f,1f,1f);
	}
	
	void ShowWaittingWinLabel(){
		// Puts a waiting message 71 units above the centre of "Panel".
		GameObject tempLabel = Instantiate(waittingLabel);
		tempLabel.gameObject.GetComponent<UILabel>().text = "Waitting Game Win !";
		tempLabel.transform.parent = GameObject.Find("Panel").transform;
		tempLabel.transform.localPosition = new Vector3(0f,71f,0f);
		tempLabel.transform.localScale = new Vector3(1f,1f,1f);
	}
	
	void ShowWaittingFailLabel(){
		// Same as the win message, with the failure text.
		GameObject tempLabel = Instantiate(waittingLabel);
		tempLabel.gameObject.GetComponent<UILabel>().text = "Waitting Game Fail !";
		tempLabel.transform.parent = GameObject.Find("Panel").transform;
		tempLabel.transform.localPosition = new Vector3(0f,71f,0f);
		tempLabel.transform.localScale = new Vector3(1f,1f,1f);
	}
	
	/// <summary>
	/// Called each frame until noEnemyNow. Each wave fires once, when enough time has passed since
	/// beginTime and the live count is under that wave's cap; low levels end early by setting
	/// noEnemyNow. For example map 1 level 4 gets four enemies at once, then one more after 8 s if
	/// fewer than four are alive, and that is its last wave. A wave whose condition fails does not
	/// block later waves that frame.
	/// </summary>
	void GenerateEnemy(){
		if (mapID == 1){
			// The plane is created once per level on map 1.
			if (!isPlane1){
				Instantiate(plane);
				isPlane1 = true;
			}

			if (!isFirstTwo){
				isFirstTwo = true;
				generateNFloorEnemy(4);
				// Keeps the enemy bar's foreground hidden when the first wave spawns.
				enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
				if (nowLevel < 3){
					noEnemyNow = true;
					return;
				}
			}

			if (!isSecondTwo && Time.time - beginTime > 8f && enemyNumTotalNow < 4){
				isSecondTwo = true;
				if (nowLevel < 15){
					generateNFloorEnemy(1);
				}else if (nowLevel < 30){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(3);
				}
				if (nowLevel < 6){
					noEnemyNow = true;
					return;
				}
			}

			if (!isThirdTwo && Time.time - beginTime > 18f && enemyNumTotalNow < 5){
				isThirdTwo = true;
				if (nowLevel < 10){
					generateNFloorEnemy(1);
				}else if (nowLevel < 30){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(3);
				}
				if (nowLevel < 15){
					noEnemyNow = true;
					return;
				}
			}

			if (!isFourthTwo && Time.time - beginTime > 23f && enemyNumTotalNow < 6){
				isFourthTwo = true;
				if (nowLevel < 20){
					generateNFloorEnemy(1);
				}else if (nowLevel < 35){
					generateNFloorEnemy(1);
				}else{
					generateNFloorEnemy(1);
				}
				if (nowLevel < 25){
					noEnemyNow = true;
					return;
				}
			}

			if (!isFifthTwo && Time.time - beginTime > 27f && enemyNumTotalNow < 6){
				isFifthTwo = true;
				if (nowLevel < 20){
					generateNFloorEnemy(1);
				}else if (nowLevel < 35){
					generateNFloorEnemy(1);
				}else{
					generateNFloorEnemy(1);
				}
				if (nowLevel < 40){
					noEnemyNow = true;
					return;
				}
			}

			// No alive-count cap here, and this wave always ends spawning on map 1.
			if (!isSixTwo && Time.time - beginTime > 30f){
				isSixTwo = true;
				generateNFloorEnemy(1);
				noEnemyNow = true;
				return;
			}
		}



		//mapTwo
		if (mapID == 2){
			// Map 2 adds wall enemies alongside the floor waves; the level bracket sets how many
			// may be alive at once and how many may appear in total, and levels below 3 or from 46
			// up get none. The wait doubles after each spawn.
			if (nowLevel >= 3 && nowLevel < 10  && enemyNumWallNow < 2){
				if (Time.time - beginTime > GenerateAWallEnemyTime && wallEnemyGeneratedNum < 4){
					generateAWallEnemy();
					GenerateAWallEnemyTime += GenerateAWallEnemyTime;
				}
			}else if (nowLevel >= 10 && nowLevel < 20 && enemyNumWallNow < 3){
				if (Time.time - beginTime > GenerateAWallEnemyTime && wallEnemyGeneratedNum < 5){
					generateAWallEnemy();
					GenerateAWallEnemyTime += GenerateAWallEnemyTime;
				}
			}else if (nowLevel >= 20 && nowLevel < 30 && enemyNumWallNow < 4){
				if (Time.time - beginTime > GenerateAWallEnemyTime && wallEnemyGeneratedNum < 6){
					generateAWallEnemy();
					GenerateAWallEnemyTime += GenerateAWallEnemyTime;
				}
			}else if (nowLevel >= 30 && nowLevel < 40 && enemyNumWallNow < 4){
				if (Time.time - beginTime > GenerateAWallEnemyTime && wallEnemyGeneratedNum < 7){
					generateAWallEnemy();
					GenerateAWallEnemyTime += GenerateAWallEnemyTime;
				}
			}else if (nowLevel >= 40 && nowLevel < 46  && enemyNumWallNow < 4){
				if (Time.time - beginTime > GenerateAWallEnemyTime && wallEnemyGeneratedNum < 8){
					generateAWallEnemy();
					GenerateAWallEnemyTime += GenerateAWallEnemyTime;
				}
			}
			
			if (!isFirstTwo){
				isFirstTwo = true;
				generateNFloorEnemy(4);
				enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
				if (nowLevel < 3){
					noEnemyNow = true;
					return;
				}
			}
			
			// Map 2 caps its waves by floor enemies alive, not by the total.
			if (!isSecondTwo && Time.time - beginTime > 8f && enemyNumFloorNow < 4){
				isSecondTwo = true;
				if (nowLevel < 15){
					generateNFloorEnemy(2);
				}else if (nowLevel >= 15 && nowLevel < 30){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(3);
				}
				if (nowLevel < 6){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isThirdTwo && Time.time - beginTime > 18f && enemyNumFloorNow < 4){
				isThirdTwo = true;
				if (nowLevel < 20){
					generateNFloorEnemy(1);
				}else if (nowLevel >= 20 && nowLevel < 30){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 15){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isFourthTwo && Time.time - beginTime > 23f && enemyNumFloorNow < 4){
				isFourthTwo = true;
				if (nowLevel < 25){
					generateNFloorEnemy(1);
				}else if (nowLevel >= 25 && nowLevel < 35){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 20){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isFifthTwo && Time.time - beginTime > 27f && enemyNumFloorNow < 4){
				isFifthTwo = true;
				if (nowLevel < 25){
					generateNFloorEnemy(2);
				}else if (nowLevel >= 25 && nowLevel < 35){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 25){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isSixTwo && Time.time - beginTime > 30f && enemyNumFloorNow < 4){
				isSixTwo = true;
				
				if (nowLevel < 30){
					generateNFloorEnemy(2);
				}else if (nowLevel >= 30 && nowLevel < 40){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 30){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isSevenTwo && Time.time - beginTime > 40f && enemyNumFloorNow < 5){
				isSevenTwo = true;
				if (nowLevel < 35){
					generateNFloorEnemy(2);
				}else if (nowLevel < 40){
					generateNFloorEnemy(2);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 35){
					noEnemyNow = true;
					return;
				}
			}
			
			// This wave always ends spawning on map 2, though it only adds enemies on levels 35 to
			// 45.
			if (!isEightTwo && Time.time - beginTime > 45f && enemyNumFloorNow < 6){
				isEightTwo = true;
				if (nowLevel >= 35 && nowLevel < 40){
					generateNFloorEnemy(2);
				}else if (nowLevel >= 40 && nowLevel < 46){
					generateNFloorEnemy(2);
				}
				noEnemyNow = true;
				return;
			}
			
			// Its 35 s threshold is earlier than the eighth wave's 45 s, so it can fire first.
			if (!isNighTwo && Time.time - beginTime > 35f && enemyNumFloorNow < 7){
				isNighTwo = true;
				generateNFloorEnemy(3);
				if (nowLevel < 40){
					noEnemyNow = true;
					return;
				}
			}
		}
		
		// Follows the map 1 pattern without the plane; the fifth wave adds an enemy only from
		// level 35 up.
		if (mapID == 3){
			if (!isFirstTwo){
				isFirstTwo = true;
				generateNFloorEnemy(4);
				enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
				if (nowLevel < 3){
					noEnemyNow = true;
					return;
				}
			}
			
			
			if (!isSecondTwo && Time.time - beginTime > 8f && enemyNumTotalNow < 4){
				isSecondTwo = true;
				if (nowLevel < 15){
					generateNFloorEnemy(1);
				}else if (nowLevel < 30){
					generateNFloorEnemy(1);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 6){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isThirdTwo && Time.time - beginTime > 18f && enemyNumTotalNow < 5){
				isThirdTwo = true;
				if (nowLevel < 10){
					generateNFloorEnemy(1);
				}else if (nowLevel < 30){
					generateNFloorEnemy(1);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 15){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isFourthTwo && Time.time - beginTime > 23f && enemyNumTotalNow < 6){
				isFourthTwo = true;
				if (nowLevel < 20){
					generateNFloorEnemy(1);
				}else if (nowLevel < 35){
					generateNFloorEnemy(1);
				}else{
					generateNFloorEnemy(2);
				}
				if (nowLevel < 25){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isFifthTwo && Time.time - beginTime > 27f && enemyNumTotalNow < 6){
				isFifthTwo = true;
				if (nowLevel >= 35){
					generateNFloorEnemy(1);
				}
				if (nowLevel < 40){
					noEnemyNow = true;
					return;
				}
			}
			
			if (!isSixTwo && Time.time - beginTime > 30f){
				isSixTwo = true;
				generateNFloorEnemy(2);
				noEnemyNow = true;
				return;
			}
		}

		
		// Map 4 never sets noEnemyNow, so dieAEnemy never calls PassLevel on this map.
		if (mapID == 4){
			if (!isFirstTwo){
				isFirstTwo = true;
				enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = false;
			}
		}
		
		
	}
	
	
	/// <summary>
	/// Counters rise before the spawn. Free slots are gathered in order and one is picked at
	/// random; for flags [true, false, false] the free list is [1, 2] with emptyNum 2.
	/// </summary>
	private void generateAWallEnemy(){
		Debug.Log("generated a wall eneny>>>>>>>>>>>>>>>>>>>>>>");
		wallEnemyGeneratedNum++;
		enemyNumWallNow++;
		enemyNumTotalNow++;
		
		int emptyNum = 0;
		int[] emptyID = new int[enemyBornPosWallNum];
		
		int i;
		for (i=0 ; i<enemyBornPosWallNum ; i++){
			if (!hasAEnemy[i]){
				emptyID[emptyNum++] = i;
			}
		}
		
		int randomID = Random.Range(0,emptyNum);
		
		// Spawns 0.6 units below the slot point; SetPos hands the slot index to the enemy so its
		// death can free the slot through dieAEnemy.
		GameObject tempObj = Instantiate(enemyWall[Random.Range(0,enemyWallNum)],
		                                 EnemyBornPosesWall[emptyID[randomID]].position - new Vector3(0,0.6f,0),
		                                 Quaternion.identity);
		
		
		tempObj.GetComponent<EnemyWall>().SetPos(emptyID[randomID]);
		hasAEnemy[emptyID[randomID]] = true;
	}
	
	
	/// <summary>
	/// id matters only for wall enemies. Counts are not clamped, so a repeated report lowers them
	/// again, and the level passes once the total is at or below zero after the last wave.
	/// </summary>
	public void dieAEnemy(bool isFloor,int id = 0){
		if (isFloor){
			enemyNumFloorNow--;
			enemyNumTotalNow--;
		}else{
			enemyNumWallNow--;
			enemyNumTotalNow--;
			hasAEnemy[id] = false;
		}
		
		if (enemyNumTotalNow <= 0 && noEnemyNow){
			PassLevel();
		}
	}
	
	/// <summary>
	/// Unlocks the next level only when the stored unlock equals this level; with blockIDMap1 at 5,
	/// passing level 5 stores 6, while replaying level 3 changes nothing.
	/// </summary>
	private void PassLevel(){
		
		MyDefine.isStoped = true;
		
		if (MyDefine.mapID == 1){
			if (PlayerPrefs.GetInt("blockIDMap1",1) == MyDefine.nowLevel){
				PlayerPrefs.SetInt("blockIDMap1", MyDefine.nowLevel+1);
			}
		}else if (MyDefine.mapID == 2){
			if (PlayerPrefs.GetInt("blockIDMap2",1) == MyDefine.nowLevel){
				PlayerPrefs.SetInt("blockIDMap2", MyDefine.nowLevel+1);
			}
		}else if (MyDefine.mapID == 3){
			if (PlayerPrefs.GetInt("blockIDMap3",1) == MyDefine.nowLevel){
				PlayerPrefs.SetInt("blockIDMap3", MyDefine.nowLevel+1);
			}
		}
		
		isLevelUp = true;
	}
	
	/// <summary>
	/// Picks N distinct floor spawn points without repeats, so N must not exceed their count. The
	/// pick comes from the first size minus i entries, and the chosen one is removed by shifting
	/// later entries left; with [0,1,2,3] picking index 1 leaves [0,2,3,3] and the next pick uses
	/// only the first three.
	/// </summary>
	private void generateNFloorEnemy(int N){
		enemyNumFloorNow += N;
		enemyNumTotalNow += N;
		
		int[] emptyID = new int[enemyBornPosFloorNum];
		
		int i;
		for (i=0 ; i<enemyBornPosFloorNum ; i++){
			emptyID[i] = i;
		}
		
		int randomID;
		for (i = 0 ; i < N ; i++){
			randomID = Random.Range(0,enemyBornPosFloorNum - i);
			Instantiate(enemyFloor[Random.Range(0,enemyFloorNum)],EnemyBornPosesFloor[emptyID[randomID]].position,Quaternion.identity);
			
			// No shift is needed when the pick is already the last live entry.
			if (randomID != enemyBornPosFloorNum - 1 - i){
				int j;
				for (j = randomID ; j < enemyBornPosFloorNum - 1 ; j++){
					emptyID[j] = emptyID[j+1];
				}
			}
		}
	}
	
	public GameObject buyPanel;
	
	/// <summary>
	/// No buy panel once life is gone; opening it freezes time and sets MyDefine.isBuying.
	/// </summary>
	public void ShowBuyPanel(){
		
		if (lifeLeft <= 0){
			return;
		}
		
		
		GetComponent<AudioSource>().volume = MyDefine.volumn;
		GetComponent<AudioSource>().PlayOneShot(winSound);	
		GameObject tempObj = Instantiate(buyPanel);
		tempObj.transform.parent = GameObject.Find("Panel").transform;
		tempObj.transform.localPosition = new Vector3(0,-41,-20);
		tempObj.transform.localScale = new Vector3(1f,1f,1f);
		Time.timeScale = 0;
		MyDefine.isBuying = true;			
	}
	
	public int addLifeNum = 0;
	
	/// <summary>
	/// Keeps the in-memory count and the "Medicalnum" preference in step; the label shows the
	/// stored value.
	/// </summary>
	public void AddLifeNum(int n){
		addLifeNum += n;
		PlayerPrefs.SetInt("Medicalnum",PlayerPrefs.GetInt("Medicalnum",0) + n);
		addLifeNumLabel.text = string.Empty + PlayerPrefs.GetInt("Medicalnum",0);
	}
	
	/// <summary>
	/// Works only with an item held and life below 100, and always refills to 100.
	/// </summary>
	public void UseAddLife(){
		
		if (addLifeNum <= 0 || lifeLeft >99){
			return;
		}
		
		AddLifeNum(-1);
		SetLife(100);
	}
	
	public void GenerateOneWave(){
		
	}

	private Transform playerTransfrom;
	
	/// <summary>
	/// Caps life at 100 with no lower bound and only moves the slider, unlike SetLife, which also
	/// tells the player object.
	/// </summary>
	public void SetLifeBar(int s){
		if (s <= 100){
			lifeLeft = s;
		}else{
			lifeLeft = 100;
		}
		theSlider.sliderValue = lifeLeft/100f;
	}
	
	public UILabel addLifeNumLabel;
	
	/// <summary>
	/// Goes through SetLife so the cap holds; 70 plus 50 gives 100.
	/// </summary>
	public void AddBlood(int b){
		SetLife(b + lifeLeft);
	}
	
	/// <summary>
	/// Both timer fields move together so the label keeps tracking the float countdown.
	/// </summary>
	public void AddTime(int t){
		theTimeLeft += t;
		
		labelTime += t;
	}
	
	/// <summary>
	/// Sends the capped value to the player with SetHealth; the player object may lack a receiver.
	/// </summary>
	public void SetLife(int s){
		if (s <= 100){
			lifeLeft = s;
		}else{
			lifeLeft = 100;
		}
		theSlider.sliderValue = lifeLeft/100f;
		GameObject.FindGameObjectWithTag("Player").SendMessage("SetHealth",lifeLeft, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Life values are slider fractions; with oldLife 0.8 and deltaLife 0.3 the bar shows 0.8, then
	/// Update sets 0.5 after 0.1 s.
	/// </summary>
	public void SetEnemyLifeBar(float oldLife,float deltaLife,Transform theEnemy){
		enemyLifeBar.transform.Find("Background").GetComponent<UISprite>().enabled = true;
		enemyLifeBar.transform.Find("Foreground").GetComponent<UISprite>().enabled = true;
		
		pos = theEnemy.position;
		labelPosNGUI = theCamera.WorldToScreenPoint(pos);
		
		labelPosNGUI.x = -400 + labelPosNGUI.x * screenWidthR;
		labelPosNGUI.y = -240 + labelPosNGUI.y * screenHeightR;
		enemyLifeBar.transform.localPosition = labelPosNGUI;
		
		enemyLifeBar.sliderValue = oldLife;
		showOldTime = 0f;
		isShow = true;
		newLife = oldLife - deltaLife;
		
		theEnemyTransform = theEnemy;
		
	}
	
	
	private bool noEnemyNow = false;
	
	private bool isGameOver = false;
	public InputItem theInput;
	/// <summary>
	/// Clears input and sets isGameOver, which stops Update, then picks an ad the same way as a win
	/// and shows the fail panel after 0.5 s.
	/// </summary>
	public void GameOver(){
		
		theInput.up = false;
		theInput.down = false;
		theInput.got = false;
		
		isGameOver = true;
		
		
		GoogleMobileAdsDemoScript.myAdPlacement = GoogleMobileAdsDemoScript.AdPlacement.GameOver;
		if (GoogleMobileAdsDemoScript.instance.ShouldShowVideoAd() && 
		    GoogleMobileAdsDemoScript.instance.GameOver_ShouldShowUnityAds && 
		    GoogleMobileAdsDemoScript.instance.hasUnityVideo())
		{
			GoogleMobileAdsDemoScript.instance.ShowUnityVideo();
		}else if(GoogleMobileAdsDemoScript.instance.hasGameOverInterstitial()){
			GoogleMobileAdsDemoScript.instance.ShowGameOverInterstitial();
		}else if(GoogleMobileAdsDemoScript.instance.hasOtherInterstitial()){
			GoogleMobileAdsDemoScript.instance.ShowOtherInterstitial();
		}
		
		
		Invoke("ShowFailPanel", 0.5f);
		GetComponent<AudioSource>().volume = MyDefine.volumn;
		GetComponent<AudioSource>().PlayOneShot(failSound);	
		MyDefine.isStoped = true;
	}
	
	
	/// <summary>
	/// 150 counts as a head shot and 100 as an ordinary kill. Every amount is added to the "money"
	/// preference, and the best score is saved at once, so a record can rise even in a level that
	/// is later lost; the map total grows only by the improvement.
	/// </summary>
	public void AddScore(int s){
		scoreInThisLevel += s;
		theScoreLabel.text = string.Empty + scoreInThisLevel;
		if (s == 150){
			headShootNum++;
			headShootSprite.GetComponent<headShoot>().OneShow();
			GetComponent<AudioSource>().volume = MyDefine.volumn;
			GetComponent<AudioSource>().PlayOneShot(headHitSound);
		}else if (s == 100){
			usalKillNum++;
		}
		
		//      all the map is added  to moneny which can be used to
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money",0) + s);		
		
		
		if (mapID == 1){
			int oldMaxScore = PlayerPrefs.GetInt("score"+nowLevel,0);
			if (oldMaxScore < scoreInThisLevel){
				PlayerPrefs.SetInt("score"+nowLevel,scoreInThisLevel);
				PlayerPrefs.SetInt("total1",PlayerPrefs.GetInt("total1",0)+scoreInThisLevel - oldMaxScore);
			}
			
		}else if (mapID == 2){
			int oldMaxScore = PlayerPrefs.GetInt("scoreMapTwo"+nowLevel,0);
			if (oldMaxScore < scoreInThisLevel){
				PlayerPrefs.SetInt("scoreMapTwo"+nowLevel,scoreInThisLevel);
				PlayerPrefs.SetInt("total2",PlayerPrefs.GetInt("total2",0)+scoreInThisLevel - oldMaxScore);
			}
		}else if (mapID == 3){
			int oldMaxScore = PlayerPrefs.GetInt("scoreMapThree"+nowLevel,0);
			if (oldMaxScore < scoreInThisLevel){
				PlayerPrefs.SetInt("scoreMapThree"+nowLevel,scoreInThisLevel);
				PlayerPrefs.SetInt("total3",PlayerPrefs.GetInt("total3",0)+scoreInThisLevel - oldMaxScore);
			}
		}
	}
}
