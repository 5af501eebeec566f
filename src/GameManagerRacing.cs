/*
 * Runs one racing level around the shared Communicator instance. Start restores the saved score
 * and control setting, records the level in preferences and activates the chosen car. Once more
 * than 3 s of scaled time have passed, StartRace hands control to the player and AI cars and
 * stamps the start time. Each frame the HUD is refreshed, and while gameState reads 3 the code
 * shows the finish time, judges win or loss from the static Zposition, banks points into "Ranks"
 * once, shows an ad and freezes time. Ads go through SendMessage on an object tagged "adsObject",
 * which is looked up again whenever it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManagerRacing : MonoBehaviour
{
	/// <summary>
	/// Shared Communicator instance; every scene change in this class calls DestroyInstance on it
	/// first.
	/// </summary>
	private Communicator stats;
	public GameObject[] cars;
	public GameObject controlsCanvas, secondaryCanvas;

	public Text position;
	public Text timeTaken;

	private bool positionWritten = false;

	public GameObject music;
	public bool isEngineOn;
	public GameObject[] aiCars;
	public GameObject NextlevelButton;
	public int numberOFCars;
	public Text NumberOfCarText;
	public int numberOfLaps = 1;
	public Text laps;
	public Text timeRunning;
	public GameObject pauseMenu;
	public GameObject admobObject;


	public static int missileLimitInManager;
	public Text MissileLimitInM;
	/// <summary>
	/// Static, so it keeps its value across scene loads; Update treats any value below 2 as a win.
	/// </summary>
	public static int Zposition;
	public Text ZPositionText;
	public Text PositionMissionComplete;
	public Text PointsText;
	public Text pointsinGame;
	/// <summary>
	/// Keeps the finish bonus to a single award; Start clears it.
	/// </summary>
	public bool StopMissionScoring;

	public GameObject mainCamera;
	public bool GameStatusRacing;


	// Use this for initialization
	void Start()
	{

		Time.timeScale = 1;
		RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Racing;
		StopMissionScoring = false;
		// The score is reloaded from the saved "Ranks" total here and in each finish branch, so
		// points accumulate in that preference.
		GameManager.Score = PlayerPrefs.GetInt("Ranks");




		if (admobObject == null)
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
		}
		GameStatusRacing = true;




		PlayerPrefs.SetInt("lastloadedLevel", Application.loadedLevel);
		PlayerPrefs.Save();
		stats = Communicator.GetInstance();
		PlayerPrefs.SetInt("last", Application.loadedLevel);
		PlayerPrefs.Save();
		stats.totalNumberOfCars = cars.Length - 1;
		stats.controlSettings = PlayerPrefs.GetInt("ControlSettings", 0);

		// The saved "SelectedCar" value indexes cars directly and is reused in StartRace and
		// Update, so it must fall within the array.
		cars[PlayerPrefs.GetInt("SelectedCar", 0)].SetActive(true);
		stats.totalLaps = numberOfLaps;
		controlsCanvas.SetActive(true);


		music = GameObject.Find("Music");

		CacheAllAds();

	}

	// Update is called once per frame
	void Update()
	{
		UpdateTexts();

		if (admobObject == null)
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
			if (admobObject != null)
			{
				CacheAllAds();
			}
		}

		// This block runs every frame while gameState stays 3; GameStatusRacing lets only one
		// finish branch run, and only once, while the time text and the freeze repeat.
		if (stats.gameState == 3)
		{

			// Minutes, seconds and hundredths come from time since StartRace, so 125.5 s gives
			// "2 : 5 : 50".
			timeTaken.text = "Time : " + Mathf.FloorToInt((Time.timeSinceLevelLoad - stats.startTime) / 60) + " : " + Mathf.FloorToInt((Time.timeSinceLevelLoad - stats.startTime) % 60) + " : " + Mathf.FloorToInt(((Time.timeSinceLevelLoad - stats.startTime) % 1) * 100);

			laps.gameObject.SetActive(false);

			// Position 0 or 1 wins with 600 points and the next-level button; any higher value
			// loses with 300.
			if (GameStatusRacing && (Zposition < 2))
			{

				NextlevelButton.SetActive(true);
				cars[PlayerPrefs.GetInt("SelectedCar", 0)].GetComponent<RCC_CarControllerV3>().canControl = false;
				GameManager.Score = PlayerPrefs.GetInt("Ranks");
				if (!StopMissionScoring)
				{
					GameManager.Score = GameManager.Score + 600;
					StopMissionScoring = true;
				}

				PlayerPrefs.SetInt("Ranks", GameManager.Score);
				PlayerPrefs.Save();

				// Stores the highest unlocked level as current index plus one, so replaying an
				// earlier level never lowers it.
				if (PlayerPrefs.GetInt("CompletedLevelsRacingGame") < Application.loadedLevel + 1)
					PlayerPrefs.SetInt("CompletedLevelsRacingGame", Application.loadedLevel + 1);
				PlayerPrefs.Save();

				secondaryCanvas.SetActive(true);

				ShowLevelCompleteAd();
				GameStatusRacing = false;


			}
			else if (GameStatusRacing)
			{

				ShowLevelFailedAd();
				secondaryCanvas.SetActive(true);
				cars[PlayerPrefs.GetInt("SelectedCar", 0)].GetComponent<RCC_CarControllerV3>().canControl = false;
				GameManager.Score = PlayerPrefs.GetInt("Ranks");
				if (!StopMissionScoring)
				{
					GameManager.Score = GameManager.Score + 300;
					StopMissionScoring = true;
				}



				PlayerPrefs.SetInt("Ranks", GameManager.Score);
				PlayerPrefs.Save();
				GameStatusRacing = false;
			}
			// Time.timeSinceLevelLoad is scaled time, so once frozen the finish time shown above
			// stops changing.
			Time.timeScale = 0;
		}

		// isEngineOn makes this fire once, on the first frame after 3 s of scaled time since load.
		if (Time.timeSinceLevelLoad > 3 && !isEngineOn)
		{
			StartRace();
			isEngineOn = true;
		}
	}




	public void MainMenuPressed()
	{
		stats.DestroyInstance();
		Application.LoadLevel(1);
	}

	public void RestartPressed()
	{
		stats.DestroyInstance();
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void NextLevelPressed()
	{
		stats.DestroyInstance();
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	public void StartRace()
	{
		cars[PlayerPrefs.GetInt("SelectedCar", 0)].GetComponent<RCC_CarControllerV3>().canControl = true;

		controlsCanvas.SetActive(true);
		stats.controlSettings = PlayerPrefs.GetInt("ControlSettings", 0);

		for (int i = 0; i < aiCars.Length; i++)
		{
			aiCars[i].GetComponent<RCC_CarControllerV3>().canControl = true;
		}

		// Update subtracts this from time since load to get the finish time.
		stats.startTime = Time.timeSinceLevelLoad;

	}

	public void Pause()
	{
		if (admobObject != null)
		{
			admobObject.SendMessage("ShowAdmobInterstitial");
		}
		Time.timeScale = 0f;
		pauseMenu.SetActive(true);
	}

	public void Resume()
	{

		Time.timeScale = 1f;
		pauseMenu.SetActive(false);
	}

	public void Restart()
	{
		Time.timeScale = 1f;
		stats.DestroyInstance();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void MainMenu()
	{
		Time.timeScale = 1f;
		stats.DestroyInstance();
		Application.LoadLevel(1);
	}


	public void CacheAllAds()
	{
		// When the object is missing this call only looks it up; Update calls again once it is
		// found.
		if (admobObject != null)
		{
			admobObject.SendMessage("CacheInterstitialNew");
		}
		else
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
		}
	}
	/// <summary>
	/// With no ad object nothing is shown and only the lookup is repeated; the finish branches call
	/// this once.
	/// </summary>
	public void ShowLevelCompleteAd()
	{
		if (admobObject != null)
		{
			admobObject.SendMessage("ShowAdsLevelComplete");
		}
		else
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
		}
	}

	public void ShowLevelFailedAd()
	{
		if (admobObject != null)
		{
			admobObject.SendMessage("ShowAdsGameOver");
		}
		else
		{
			admobObject = GameObject.FindGameObjectWithTag("adsObject");
		}
	}

	void UpdateTexts()
	{
		NumberOfCarText.text = numberOFCars.ToString();
		PointsText.text = GameManager.Score.ToString();
		pointsinGame.text = GameManager.Score.ToString();
		MissileLimitInM.text = missileLimitInManager.ToString();
		ZPositionText.text = Zposition.ToString();
		PositionMissionComplete.text = Zposition.ToString();
	}
}
