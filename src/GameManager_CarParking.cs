/*
 * Runs one parking level against the missiontime countdown. Start loads the saved score, sets up
 * the Communicator instance and selected car, and resets the static checkpoint counter, trigger
 * flags and gameState. Each frame Update refreshes the HUD, lowers missiontime and lets
 * CheckIfCrashed turn crash counts into damage icons or failure. It then picks an outcome: meeting
 * the checkpoint total, gameState 4 or both trigger flags set succeed with 400 points, while
 * gameState 5 or an expired missiontime fail with 200. gameStatus limits points, save and ad to
 * once per load, though the end screens are set again every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager_CarParking : MonoBehaviour
{
    private Communicator stats;
    public GameObject[] cars;
    /// <summary>
    /// These are static, so they outlive a scene load. Start and success clear both so a reload
    /// does not start half or fully parked.
    /// </summary>
    public static bool isfrontTriggerCar = false;
    public static bool isRearTriggerCar;
    public GameObject controlsCanvas;
    public GameObject secondaryCanvas;
    public GameObject MissionFailedText;
    public GameObject missionCompletedText;
    public GameObject music;

    public GameObject NextlevelButton;

    public GameObject damage_1;
    public GameObject damage_2;
    public GameObject damage_3;

    public Text timeElapsed;
    public Text missionEndTime;
    /// <summary>
    /// Seconds shown by the countdown text only; failure and stars use missiontime.
    /// </summary>
    public float timeLimit;

    public GameObject missionStars3;
    public GameObject missionStars2;
    public GameObject missionStars1;
    public GameObject missionStars0;

    public float startTime;
    /// <summary>
    /// Seconds left, set in the scene and reduced each frame; it drives failure and the star
    /// rating.
    /// </summary>
    public float missiontime;
    public bool missionFail = false;
    public Text timeRunning;
    public GameObject pauseMenu;
    public GameObject PauseButton;
    public GameObject admobObject;
    /// <summary>
    /// True until the first outcome is scored; it keeps points, save and ad to once per load.
    /// </summary>
    public bool gameStatus;
    /// <summary>
    /// Static count of checkpoints passed, compared with CheckPointInGamePublic each frame; Start
    /// zeros it.
    /// </summary>
    public static int CheckPointInGame;
    public int CheckPointInGamePublic;
    public Text CheckPointText;
    public Text CheckPointTotal;
    public Text CarparkingGold;
    public Text EarnCarparkingGold;





    // Use this for initialization
    void Start()
    {
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        // Control is enabled at once; the saved "SelectedCar" index must fall within cars.
        cars[PlayerPrefs.GetInt("SelectedCar", 0)].GetComponent<RCC_CarControllerV3>().canControl = true;

        // Each outcome adds to this total loaded from "Ranks" and writes it back.
        GameManager.Score = PlayerPrefs.GetInt("Ranks");

        gameStatus = true;

        stats = Communicator.GetInstance();
        if (admobObject == null)
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
        }

        PlayerPrefs.SetInt("lastloadedLevel", Application.loadedLevel);
        PlayerPrefs.Save();
        PlayerPrefs.SetInt("last", Application.loadedLevel);
        PlayerPrefs.Save();
        stats.totalNumberOfCars = cars.Length - 1;
        stats.controlSettings = PlayerPrefs.GetInt("ControlSettings", 0);

        cars[PlayerPrefs.GetInt("SelectedCar", 0)].SetActive(true);
        controlsCanvas.SetActive(true);


        music = GameObject.Find("Music");

        CacheAllAds();
        CheckPointInGame = 0;
        isfrontTriggerCar = false;
        isRearTriggerCar = false;
        // Reset so a leftover 4 or 5 cannot end this attempt on the first frame.
        stats.gameState = 0;
        Time.timeScale = 1f;
        missionFail = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (admobObject == null)
        {
            admobObject = GameObject.FindGameObjectWithTag("adsObject");
            if (admobObject != null)
            {
                CacheAllAds();
            }
        }
        CheckPointText.text = CheckPointInGame.ToString();
        CheckPointTotal.text = CheckPointInGamePublic.ToString();
        CarparkingGold.text = GameManager.Score.ToString();
        EarnCarparkingGold.text = GameManager.Score.ToString();

        // Reaching the checkpoint total succeeds, and a total of 0 is met on the first frame. The
        // condition stays true afterwards, so these steps repeat every frame while the reward
        // stays guarded.
        if (CheckPointInGame >= CheckPointInGamePublic)
        {
            stats.gameState = 4;

            GameEndGuiActive();

            // Keeps the highest unlocked level as current index plus one under "CompletedLevels",
            // a different key from the racing manager's.
            if (PlayerPrefs.GetInt("CompletedLevels") < Application.loadedLevel + 1)
                PlayerPrefs.SetInt("CompletedLevels", Application.loadedLevel + 1);
            PlayerPrefs.Save();
            Time.timeScale = 0f;
            isfrontTriggerCar = false;
            isRearTriggerCar = false;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            NextlevelButton.SetActive(true);
            missionCompletedText.SetActive(true);

            if (gameStatus)
            {
                GameManager.Score = GameManager.Score + 400;
                PlayerPrefs.SetInt("Ranks", GameManager.Score);
                PlayerPrefs.Save();
                ShowLevelCompleteAd();
                gameStatus = false;
            }


        }
        // Scaled delta time, so the countdown halts while timeScale is 0 on pause or end screens.
        missiontime -= Time.deltaTime;
        // Runs before the outcome checks below, so a gameState of 5 it sets is acted on in this
        // same frame.
        CheckIfCrashed();
        CalculateAndPrintTime();

        // Once gameState is 4 this repeats the success steps each frame; gameStatus keeps the
        // reward to one.
        if (stats.gameState == 4)
        {

            GameEndGuiActive();
            if (PlayerPrefs.GetInt("CompletedLevels") < Application.loadedLevel + 1)
                PlayerPrefs.SetInt("CompletedLevels", Application.loadedLevel + 1);
            PlayerPrefs.Save();
            Time.timeScale = 0f;
            isfrontTriggerCar = false;
            isRearTriggerCar = false;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            NextlevelButton.SetActive(true);
            missionCompletedText.SetActive(true);

            if (gameStatus)
            {
                GameManager.Score = GameManager.Score + 400;
                PlayerPrefs.SetInt("Ranks", GameManager.Score);
                PlayerPrefs.Save();
                ShowLevelCompleteAd();
                gameStatus = false;
            }


        }
        // Both static flags must be set together; they are cleared below, and afterwards the
        // gameState 4 branch keeps the success screen up.
        if (isfrontTriggerCar && isRearTriggerCar)
        {

            GameEndGuiActive();
            Handheld.Vibrate();
            stats.gameState = 4;
            if (PlayerPrefs.GetInt("CompletedLevels") < Application.loadedLevel + 1)
                PlayerPrefs.SetInt("CompletedLevels", Application.loadedLevel + 1);
            PlayerPrefs.Save();
            Time.timeScale = 0f;
            isfrontTriggerCar = false;
            isRearTriggerCar = false;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            NextlevelButton.SetActive(true);
            missionCompletedText.SetActive(true);

            if (gameStatus)
            {
                GameManager.Score = GameManager.Score + 400;
                PlayerPrefs.SetInt("Ranks", GameManager.Score);
                PlayerPrefs.Save();
                ShowLevelCompleteAd();
                gameStatus = false;
            }
        }
        else if (stats.gameState == 5)
        {
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            MissionFailedText.SetActive(true);
            missionFail = false;
            if (gameStatus)
            {
                GameManager.Score = GameManager.Score + 200;
                PlayerPrefs.SetInt("Ranks", GameManager.Score);
                PlayerPrefs.Save();
                ShowLevelFailedAd();
                gameStatus = false;
            }
        }
        else if (missiontime <= 0)
        {
            Time.timeScale = 0;
            PauseButton.SetActive(false);
            secondaryCanvas.SetActive(true);
            MissionFailedText.SetActive(true);
            missionFail = false;
            if (gameStatus)
            {
                GameManager.Score = GameManager.Score + 200;
                PlayerPrefs.SetInt("Ranks", GameManager.Score);
                PlayerPrefs.Save();
                ShowLevelFailedAd();
                gameStatus = false;
            }
        }
    }



    /// <summary>
    /// Each crash count shows its damage icon once, guarded by activeSelf, vibrating for counts 1
    /// and 2, and only exact counts match. The third test parses as (count 3 and damage_3 hidden)
    /// or missiontime at or below 0, so an expired timer fails the mission whatever the count,
    /// unless an earlier branch matched.
    /// </summary>
    public void CheckIfCrashed()
    {
        missionFail = false;
        if (stats.crashCount == 1 && !damage_1.gameObject.activeSelf)
        {


            damage_1.gameObject.SetActive(true);
            Handheld.Vibrate();


        }
        else if (stats.crashCount == 2 && !damage_2.gameObject.activeSelf)
        {

            damage_2.gameObject.SetActive(true);
            Handheld.Vibrate();
        }
        else if (stats.crashCount == 3 && !damage_3.gameObject.activeSelf || missiontime <= 0)
        {

            // Failure: Update reads gameState 5, time freezes, and the zero-star panel gets the
            // elapsed time.
            damage_3.gameObject.SetActive(true);
            stats.gameState = 5;

            missionFail = true;
            Time.timeScale = 0;

            missionEndTime.text = timeElapsed.text;
            missionStars0.gameObject.SetActive(true);


        }
    }

    public void CalculateAndPrintTime()
    {
        // Counts down from timeLimit, independent of missiontime. With timeLimit 180 and startTime
        // 0, 65.3 s after load leaves 114.7 s, shown as "1 : 54".
        timeElapsed.text = "Time : " + Mathf.FloorToInt((timeLimit + startTime - Time.timeSinceLevelLoad) / 60) + " : " + Mathf

            .FloorToInt((timeLimit + startTime - Time.timeSinceLevelLoad) % 60);
    }

    /// <summary>
    /// Stars come from missiontime left: 120 s or more gives three and under 120 gives two, and
    /// under 60 the second check overrides with one, so 45 s first picks two, then one. The last
    /// branch tests time since load rather than missiontime.
    /// </summary>
    public void GameEndGuiActive()
    {

        missionEndTime.text = timeElapsed.text;
        missionEndTime.gameObject.SetActive(true);
        if (missiontime >= 120)
        {
            missionStars3.gameObject.SetActive(true);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(false);
        }
        else if (missiontime < 120)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(true);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(false);
        }
        if (missiontime < 60)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(true);
            missionStars0.gameObject.SetActive(false);
        }
        else if (Time.timeSinceLevelLoad <= 0)
        {
            missionStars3.gameObject.SetActive(false);
            missionStars2.gameObject.SetActive(false);
            missionStars1.gameObject.SetActive(false);
            missionStars0.gameObject.SetActive(true);
        }
    }

    public void MainMenuPressed()
    {
        // timeScale is restored before loading because the end screens and Pause leave it at 0.
        Time.timeScale = 1f;
        stats.DestroyInstance();
        Application.LoadLevel(1);
    }

    public void RestartPressed()
    {
        stats.gameState = 0;
        Time.timeScale = 1f;
        stats.DestroyInstance();
        Application.LoadLevel(Application.loadedLevel);
        PauseButton.SetActive(true);
        secondaryCanvas.SetActive(false);
        NextlevelButton.SetActive(false);
        missionCompletedText.SetActive(false);
    }

    public void NextLevelPressed()
    {
        Time.timeScale = 1f;
        stats.DestroyInstance();
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    /// <summary>
    /// The ad is requested before freezing; the freeze also halts the missiontime countdown.
    /// </summary>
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


    /// <summary>
    /// When the object is missing this call only looks it up; Update calls again once it is found.
    /// </summary>
    public void CacheAllAds()
    {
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
    /// With no ad object nothing is shown and only the lookup runs; gameStatus keeps callers from
    /// trying again.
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

}
