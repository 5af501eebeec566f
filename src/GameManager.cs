/*
 * Runs one mission level: it sets up the level in Start, counts the mission timer down, keeps the
 * score and kill texts current and switches to the win or fail screen. Control passes through the
 * Communicator's gameState, which other scripts and the button handlers here write: 1 pauses time,
 * 4 marks a win and 5 a failure. Update runs in a fixed order each frame: pause handling, then
 * UpdateTexts, MissionComplished and CalculateAndPrintTime. This lets the end-screen code override
 * the time scale set just before it. Scores and level progress are kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	Communicator stats;

    public GameObject controlsCanvas;
    public GameObject secondaryCanvas;
    public GameObject MissionFailedText;
    public GameObject missionCompletedText;
	public GameObject music;
	public GameObject NextlevelButton;
	public GameObject damage_1;
	public  Text timeElapsed;
	public Text missionEndTime;

	public GameObject missionStars3;
	public GameObject missionStars2;
	public GameObject missionStars1;
	public GameObject missionStars0;


	public float timeCount; 
	public float timeCountMisionComplished;

	/// <summary>
	/// timeLimit and startTime feed only the clock text; missiontime decides when the mission ends
	/// and how many stars it earns.
	/// </summary>
	public float timeLimit;
	public float startTime;
	public float missiontime;
	public bool missionFail;
	public GameObject SafeHouse;
	public int requiredEnemy;

	public Text totalEnemy;
    public GameObject chawal;
    public Text timeRunning;
	public GameObject pauseMenu;
	public GameObject PauseButton;
	public GameObject admobObject;

	public bool gameStatus;

	public AudioClip MissionCompleteSound;
	public bool playerTrigger;

	public Text killedEnemy_stats;
	public Text totalEnemyKiledInGame;

	/// <summary>
	/// Static, so the value outlives a scene load; Start reloads it from the "scores" key anyway.
	/// </summary>
	public static int Score;
	public Text ScoreText;
	public Text ScoreinGame;
	public int baseScore;

	public int endBonusState = 0;

	public GameObject InstructionScreen;
	public GameObject InstrEXit;

	public GameObject HealthBar1;
	public GameObject HealthBar2;
	public GameObject HealthBar3;
	public GameObject HealthBar4;
	public GameObject HealthBar5;
	public GameObject HealthBar6;
    // Use this for initialization
    void Start () {

		chawal.SetActive (true);
		Score = PlayerPrefs.GetInt ("scores");

		endBonusState = 1;
		gameStatus = true;

		stats = Communicator.GetInstance();
		if (admobObject == null) 
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
		}

        // saving last mission for three star permormance
        PlayerPrefs.SetInt("lastloadedLevel", Application.loadedLevel);
        PlayerPrefs.Save();
        SafeHouse.SetActive(false);

        // saving level
		PlayerPrefs.SetInt("last", Application.loadedLevel);
		PlayerPrefs.Save ();
        
        controlsCanvas.SetActive(true);
		music = GameObject.Find ("Music");
		CacheAllAds();

		stats.gameState = 0;
		Time.timeScale = 1;


		missionFail = false;
		// EnemyKilled is static and shared with the spawner, so it is reset here, or a reloaded
		// level would keep the last count.
		EnemySpawner.EnemyKilled = 0;

		// baseScore is the saved score. Each kill adds 20 on top of it in UpdateTexts.
		baseScore = PlayerPrefs.GetInt ("Ranks",Score);

		stats.missioncomplete = false;
	// With InstructionScrn set, the level opens paused in state 1 until instruct is pressed.
	if (stats.InstructionScrn) {
		Time.timeScale = 0;
		stats.gameState = 1;
		InstructionScreen.SetActive (true);
		InstrEXit.SetActive (true);
		}
    }

    // Update is called once per frame
    void Update () 
	{
		// Time.deltaTime is 0 while timeScale is 0, so the mission timer stops during pause and
		// instructions.
		missiontime -= Time.deltaTime;

		if(EnemySpawner.EnemyKilled >= requiredEnemy)
		 {
	 	 SafeHouse.SetActive (true);
		 }
	

		// The ads object may appear after Start. The lookup is retried each frame until it is
		// found, and then caching runs once.
		if (admobObject == null) 
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
			if (admobObject != null) 
			{
				CacheAllAds();
			}
		}

			// This sets timeScale to 1 every frame outside state 1, which is why
			// MissionComplished, called later, sets it back to 0 on the end screens.
			if ( stats.gameState == 1)
		{
			chawal.SetActive(false);
			Time.timeScale = 0;
		}
		 else
		{
			Time.timeScale = 1;
			chawal.SetActive(true);
			
			
		}



		
		UpdateTexts();
		MissionComplished();
        CalculateAndPrintTime();
    }

    public void MissionComplished()
    {
		


	
		// The branches are tried in order: a completed mission beats gameState 5, and either beats
		// the timer running out. If the mission completes in the same frame the timer reaches 0,
		// the win screen shows.
		if (stats.missioncomplete) 
		{

			HealthBar1.SetActive (false);
			HealthBar2.SetActive (false);
			HealthBar3.SetActive (false);
			HealthBar4.SetActive (false);
			HealthBar5.SetActive (false);
			HealthBar6.SetActive (false);
	
			GameEndGuiActive ();
			stats.gameState = 4;

			// Stores the highest level index plus 1 reached and only ever raises it: finishing
			// level 3 after level 5 leaves the saved 6 unchanged.
			if (PlayerPrefs.GetInt ("CompletedLevelsSniper") < Application.loadedLevel + 1) {
				PlayerPrefs.SetInt ("CompletedLevelsSniper", Application.loadedLevel + 1);
			}
			PlayerPrefs.Save ();

            
			chawal.SetActive (false);
			Time.timeScale = 0;
			// endBonusState makes sure the end bonus is added only once: 400 for a win, 200 for a
			// failure.
			if (endBonusState == 1) {
				// Score already holds baseScore plus 20 per kill from UpdateTexts earlier this
				// frame; with baseScore 1000 and 3 kills, 1460 is saved to Ranks.
				Score = Score + (400);
				PlayerPrefs.SetInt ("Ranks", Score);
				PlayerPrefs.Save ();
				endBonusState = 2;
			}


	
			playerTrigger = false;
			PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            NextlevelButton.SetActive(true);
            missionCompletedText.SetActive (true);

			// gameStatus goes false at the first end screen, so at most one ad request is made per
			// level.
			if (gameStatus) 
			{
				ShowLevelCompleteAd();
				gameStatus = false;
			}


		} 
			else if (stats.gameState == 5)
		{
			Time.timeScale = 0;
			PauseButton.SetActive(false);
			secondaryCanvas.SetActive(true);
			MissionFailedText.SetActive(true);
			missionFail = false;

			HealthBar1.SetActive (false);
			HealthBar2.SetActive (false);
			HealthBar3.SetActive (false);
			HealthBar4.SetActive (false);
			HealthBar5.SetActive (false);
			HealthBar6.SetActive (false);

			chawal.SetActive (false);

			if (endBonusState == 1) {
				Score = Score + (200);
				PlayerPrefs.SetInt ("Ranks", Score);
				PlayerPrefs.Save ();
				endBonusState = 2;
			}
			missionStars0.gameObject.SetActive(true);
			
			if (gameStatus) 
			{
				ShowLevelFailedAd();
				gameStatus = false;
			}


		}
		else if (missiontime <=0) {
			Time.timeScale =0;
			PauseButton.SetActive(false);

			secondaryCanvas.SetActive(true);


			chawal.SetActive(false);
			HealthBar1.SetActive (false);
			HealthBar2.SetActive (false);
			HealthBar3.SetActive (false);
			HealthBar4.SetActive (false);
			HealthBar5.SetActive (false);
			HealthBar6.SetActive (false);

			if (endBonusState == 1) {
				Score = Score + (200);
				PlayerPrefs.SetInt ("Ranks", Score);
				PlayerPrefs.Save ();
				endBonusState = 2;
			}
			MissionFailedText.SetActive (true);
			missionStars0.gameObject.SetActive(true);
			missionFail = false;

			if (gameStatus) 
			{
				ShowLevelFailedAd();
				gameStatus = false;
			}

				}







	}
	public void CalculateAndPrintTime ()
	{

		// Shows time left as minutes : seconds. For example, 150 s left shows "2 : 30". The
		// seconds are whole, so 59.6 shows 59.
		timeElapsed.text = "Time : "+ Mathf.FloorToInt((timeLimit + startTime - Time.timeSinceLevelLoad)/60).ToString()+ " : " + Mathf.FloorToInt(((timeLimit + startTime - Time.timeSinceLevelLoad)%60)).ToString();

	}
	 
	public void GameEndGuiActive()
	{
		// Keeps the clock text as it stood when the mission ended.
		missionEndTime.text = timeElapsed.text;
		missionEndTime.gameObject.SetActive(true);
	// Stars are based on time left. Three stars at 210 or more, two below 210, one below 60.
	if (missiontime >= 210) {
			missionStars3.gameObject.SetActive (true);
			missionStars2.gameObject.SetActive (false);
			missionStars1.gameObject.SetActive (false);
			missionStars0.gameObject.SetActive (false);
		} else if (missiontime < 210) {
			missionStars3.gameObject.SetActive (false);
			missionStars2.gameObject.SetActive (true);
			missionStars1.gameObject.SetActive (false);
			missionStars0.gameObject.SetActive (false);
		}
		if (missiontime < 60) {
			missionStars3.gameObject.SetActive (false);
			missionStars2.gameObject.SetActive (false);
			missionStars1.gameObject.SetActive (true);
			missionStars0.gameObject.SetActive (false);
		} else if (Time.timeSinceLevelLoad <= 0) {
			missionStars3.gameObject.SetActive (false);
			missionStars2.gameObject.SetActive (false);
			missionStars1.gameObject.SetActive (false);
			missionStars0.gameObject.SetActive (true);

		}
	}

	/// <summary>
	/// Button handler for the instruction screen; with gameState back at 0, Update keeps time
	/// running.
	/// </summary>
	public void instruct()
	{
		InstructionScreen.SetActive (false);
		InstrEXit.SetActive (false);
		Time.timeScale = 1;
		stats.gameState = 0;
	}

    public void MainMenu()
    {
		stats.DestroyInstance();
        stats.gameState = 0;
        Time.timeScale = 1;
        // Loads build index 1 with time scale reset, since the pause or end screen may have set it
        // to 0.
        Application.LoadLevel(1);
    }
    
    public void MainMenuPressed()
    {
		stats.DestroyInstance();
        Time.timeScale = 1;
        stats.gameState = 0;
        Application.LoadLevel(1);
    }

    public void RestartPressed()
    {
		stats.DestroyInstance();
        stats.gameState = 0;
        // Reloads the current build index; the lines below put the end-screen objects back to
        // their playing state.
        Application.LoadLevel(Application.loadedLevel);
       
		PauseButton.SetActive(true);
		secondaryCanvas.SetActive(false);
        NextlevelButton.SetActive(false);
        missionCompletedText.SetActive(false);
    }

    public void NextLevelPressed()
    {
		stats.DestroyInstance();
        stats.gameState = 0;
        // Loads the next build index, so levels follow build order.
        Application.LoadLevel(Application.loadedLevel + 1);
    }
    
    public void Pause()
    {
		// Pausing requests an interstitial when an ads object was found.
		if (admobObject != null) 
		{
			admobObject.SendMessage("ShowAdmobInterstitial");
		}
		// State 1 makes the next Update freeze time and hide chawal.
		stats.gameState = 1;
		pauseMenu.SetActive(true);
		PauseButton.SetActive(false);

    }

    public void Resume()
    {
        // State 0 lets Update set the time scale back to 1.
        stats.gameState = 0;
        pauseMenu.SetActive(false);
		PauseButton.SetActive(true);
    }

	/// <summary>
	/// With no known ads object this only looks one up and caches nothing; the retry in Update
	/// caches once one is found.
	/// </summary>
	public void CacheAllAds()
	{
		if (admobObject != null) 
		{
			admobObject.SendMessage ("CacheInterstitialNew");
		} else 
		{
			admobObject = GameObject.FindGameObjectWithTag ("adsObject");
		}
	}

	public void ShowLevelCompleteAd()
	{
		// Without a known ads object the call only searches for one, so no ad request goes out
		// this time; the same holds for ShowLevelFailedAd.
		if (admobObject != null) 
		{
			admobObject.SendMessage ("ShowAdsLevelComplete");
		} else 
		{
			admobObject = GameObject.FindGameObjectWithTag ("adsObject");
		}
	}

	public void ShowLevelFailedAd()
	{
		if (admobObject != null) 
		{
			admobObject.SendMessage ("ShowAdsGameOver");
		} else 
		{
			admobObject = GameObject.FindGameObjectWithTag ("adsObject");
		}
	}
	private void UpdateTexts()
	{
		// Score is rebuilt each frame from baseScore and kills at 20 each rather than added to, so
		// no kill counts twice; 2 kills over a base of 500 give 540.
		Score = baseScore +( EnemySpawner.EnemyKilled * 20);
		killedEnemy_stats.text = EnemySpawner.EnemyKilled.ToString ();
		totalEnemyKiledInGame.text = EnemySpawner.EnemyKilled.ToString ();
		// Shows the kill target, the count that turns on the safe house.
		totalEnemy.text = (requiredEnemy).ToString ();
		ScoreText.text = Score.ToString ();
		ScoreinGame.text = Score.ToString ();
	}
}
