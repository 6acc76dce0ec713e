/*
 * Drives one scene's play loop and menus. SetState moves the scene to a lost or won state; the
 * game clock then stops and Update fades a full-screen image in, reloading the scene on a loss or
 * advancing on a win. Level progress is kept in PlayerPrefs under CurrentLevel, MaxLevel and
 * per-level LevelNStars keys: NextLevel writes them and the main-menu handlers read them. UI
 * screens are shown by scaling their RectTransform to one and hidden by scaling to zero. On
 * Android, several handlers also call a static ShowMsg on a MainActivity Java class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameState : MonoBehaviour
{
    const string appKey = "com.zalnerio.balls";

    /// <summary>
    /// Active scene, read in Start and again in LevelSpecificChange; its name picks the main-menu
    /// or level behaviour.
    /// </summary>
    private Scene SC;
    /// <summary>
    /// Holds "Playing", "Lost" or "Won". Update and the flash logic compare against these exact
    /// strings.
    /// </summary>
    public string CurrentState;
    public Image FlashImage;
    public GameObject MovementButtons;
    public GameObject PauseMenu;
    /// <summary>
    /// While true, Update raises FlashImage alpha each frame. When it is false and the state is
    /// Playing, Update lowers it instead.
    /// </summary>
    private bool ShouldFlash;
    /// <summary>
    /// Stars collected in the current level, saved by NextLevel.
    /// </summary>
    private int Stars;

    void Start()
    {

        // Each scene starts with the clock running, because a previous scene may have left
        // Time.timeScale at zero.
        CurrentState = "Playing";
        PlayTime();

        if (IsMobile())
        {
            GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor = 2.0f;
        }

        SC = SceneManager.GetActiveScene();
        // Opening the main menu is the only place MaxLevel is written. Before that,
        // PlayerPrefs.GetInt returns 0 for it.
        if (SC.name == "MainMenu")
            PlayerPrefs.SetInt("MaxLevel", 9);
        else
        {
            // Kept inactive until the first flash, which enables it in Update.
            FlashImage.gameObject.SetActive(false);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MovementButtons.SetActive(true);
                // Outside Level0, the on-screen arrows are dimmed to a quarter opacity. Their
                // shared colour is copied from the Right image.
                if (SC.name != "Level0")
                {
                    Color color = GameObject.Find("Right").GetComponent<Image>().color;
                    color.a = 0.25f;
                    GameObject.Find("Right").GetComponent<Image>().color = color;
                    GameObject.Find("Left").GetComponent<Image>().color = color;
                    GameObject.Find("Top").GetComponent<Image>().color = color;
                    GameObject.Find("Bottom").GetComponent<Image>().color = color;
                }
            }
        }

        LevelSpecificChange();
        Stars = 0;
        // Hides the eleventh Text and the eleventh Button found under LevelsMenu, in hierarchy
        // order. These fail with an index error if the menu has ten or fewer of either.
        GameObject.Find("LevelsMenu").GetComponentsInChildren<Text>()[10].gameObject.SetActive(false);
        GameObject.Find("LevelsMenu").GetComponentsInChildren<Button>()[10].gameObject.SetActive(false);
    }

	void Update()
    {
        // Update keeps running while Time.timeScale is zero, so the fade still advances after
        // PauseTime.
        if (SC.name != "MainMenu")
        {

            if (ShouldFlash == true)
            {

                FlashImage.gameObject.SetActive(true);
                Color color = FlashImage.color;
                // At 0.05 per frame, a fade from alpha 0 to 1 takes about 20 frames.
                color.a += 0.05f;
                FlashImage.color = color;
                // At full opacity the flash stops, and the state decides between reloading this
                // level and loading the next. A flash started by Flash() during Playing only fades
                // back out.
                if (color.a >= 1)
                {
                    ShouldFlash = false;

                    if (CurrentState == "Lost")
                        ReloadLevel();
                    if (CurrentState == "Won")
                        NextLevel();
                }

            }

            else
            {
                // The fade-out runs only in the Playing state, so a finished level stays covered
                // until the new scene loads.
                if (CurrentState == "Playing" && ShouldFlash == false && FlashImage.color.a > 0)
                {
                    Color color = FlashImage.color;
                    color.a -= 0.05f;
                    FlashImage.color = color;
                }
            }

        }
	}

    /// <summary>
    /// Any string is stored. Only "Lost" and "Won" trigger an end sequence; "Playing" lets the
    /// fade-out resume.
    /// </summary>
    public void SetState(string st)
    {
        CurrentState = st;

        if (st == "Lost")
            Lost();

        else if (st == "Won")
            Won();

    }

    /// <summary>
    /// A loss stops the clock and starts the flash immediately.
    /// </summary>
    void Lost()
    {
        PauseTime();
        ShouldFlash = true;
    }

    /// <summary>
    /// A win waits one second before stopping the clock. WaitForSeconds uses scaled time, so the
    /// delay elapses only while timeScale is above zero.
    /// </summary>
    void Won()
    {
        StartCoroutine(PauseAndFlash(1.0f));
    }

    IEnumerator PauseAndFlash(float t)
    {

        yield return new WaitForSeconds(t);
        PauseTime();
        ShouldFlash = true;
    }

    /// <summary>
    /// Reloads the currently loaded scene by index.
    /// </summary>
    void ReloadLevel()
    {
        DisplayInteristitialAd();
        Application.LoadLevel(Application.loadedLevel);
    }

    IEnumerator ShowLevelEndHUD(float t)
    {

        yield return new WaitForSeconds(t);
        ReloadLevel();
    }

    /// <summary>
    /// Works out the next level to load and saves the finished level's stars.
    /// </summary>
    void NextLevel()
    {
        int LevelNum = PlayerPrefs.GetInt("CurrentLevel") + 1;
        int Level = PlayerPrefs.GetInt("CurrentLevel");

        int SenceNum;
        // The scene name minus "Level" gives the level number, so "Level5" parses to 5. If parsing
        // fails, the number is 0.
        int.TryParse(SC.name.Replace("Level", string.Empty), out SenceNum);

        // The scene number wins over the stored CurrentLevel. For example, CurrentLevel 2 in scene
        // Level5 gives LevelNum 6 instead of 3.
        if (Level != SenceNum)
            LevelNum = SenceNum + 1;

        // The finished level is one below LevelNum, before any wrap, so stars are filed under the
        // scene just played.
        int FinishedLevel = LevelNum - 1;

        // Wraps after the last level. In Level9 with MaxLevel 9, LevelNum becomes 10, Level9Stars
        // is saved, and Level0 loads.
        if (LevelNum > PlayerPrefs.GetInt("MaxLevel"))
            LevelNum = 0;

        PlayerPrefs.SetInt("CurrentLevel", LevelNum);
        PlayerPrefs.SetInt("Level" + FinishedLevel + "Stars", Stars);
        Application.LoadLevel("Level" + LevelNum.ToString());
    }

    void PauseTime()
    {
        // A timeScale of zero freezes physics and scaled timers, but not Update.
        Time.timeScale = 0;
    }

    void PlayTime()
    {
        Time.timeScale = 1;
    }

    public void Flash()
    {
        ShouldFlash = true;
    }

    public void PauseAction()
    {
        PauseTime();
        PauseMenu.SetActive(true);
        // Sends "pause" to the static ShowMsg of the MainActivity class under appKey. This needs
        // an Android Java runtime.
        AndroidJavaClass MainActivity = new AndroidJavaClass(appKey + ".MainActivity");
        MainActivity.CallStatic("ShowMsg", "pause");
    }

    public void PlayAction()
    {
        PauseMenu.SetActive(false);
        PlayTime();
    }

    public void RestartAction()
    {
        ReloadLevel();
        AndroidJavaClass MainActivity = new AndroidJavaClass(appKey + ".MainActivity");
        MainActivity.CallStatic("ShowMsg", "restart");
    }

    /// <summary>
    /// Loads the main menu and sends "mainmenu" through the same Java call.
    /// </summary>
    public void BackAction()
    {
        Application.LoadLevel("MainMenu");
        AndroidJavaClass MainActivity = new AndroidJavaClass(appKey + ".MainActivity");
        MainActivity.CallStatic("ShowMsg", "mainmenu");
    }

    /// <summary>
    /// Sets the TextMesh on the first child of the TV object to a per-level hint. Each level has
    /// its own text on Android and iPhone; only Level0 gets text on other platforms.
    /// </summary>
    void LevelSpecificChange()
    {
        SC = SceneManager.GetActiveScene();
        // Off mobile, Level0 shows the keyboard instructions.
        if (SC.name == "Level0" && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text = "( Use WASD to " + "\nReach the Blue Block " + "\nand Rise )";
        // Each block below runs only on Android or iPhone, and only when the scene name matches
        // exactly.
        if (SC.name == "Level0")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
              "停到蓝色区域";
        }
        if (SC.name == "Level1")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
              "栏杆可以停下小球";
        }
        if (SC.name == "Level2")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
             "银球会同步移动";
        }

        if (SC.name == "Level3")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
              "银球很重";
        }
        if (SC.name == "Level4")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
              "滑动左侧旋转屏幕";
        }
        if (SC.name == "Level5")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =

              "前进,后退";
        }
        if (SC.name == "Level6")
        {
           if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
              "不要着急";
        }
        if(SC.name == "Level7")
        {
          if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
             "大胆一点";
        }
        if (SC.name == "Level8")
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
                  "小心细致";
        }

        if (SC.name == "Level9")
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                GameObject.Find("TV").transform.GetChild(0).GetComponent<TextMesh>().text =
                  "旅途漫长";
        }
    }

    /// <summary>
    /// Increments first, so the first star collected reveals the object named Star1 and the second
    /// reveals Star2.
    /// </summary>
    public void AddStar()
    {
        Stars++;
        Vector3 tempVect = new Vector3(1, 1, 1);
        GameObject.Find("Star" + Stars).GetComponent<RectTransform>().localScale = tempVect;
    }

    /// <summary>
    /// Brakes the ball only on mobile, through the MobileBrake flag on the Bowl component of the
    /// Boll object.
    /// </summary>
    public void BrakeBoll()
    {
        if (IsMobile())
        {
            GameObject.Find("Boll").GetComponent<Bowl>().MobileBrake = true;
        }
    }

    /// <summary>
    /// Releases the brake on any platform.
    /// </summary>
    public void UnbrakeBoll()
    {
        GameObject.Find("Boll").GetComponent<Bowl>().MobileBrake = false;
    }

    /// <summary>
    /// Resumes at the stored CurrentLevel, which is 0 if none was saved.
    /// </summary>
    public void MainMenuPlayAction()
    {
        int level = PlayerPrefs.GetInt("CurrentLevel");
        Application.LoadLevel("Level" + level);
    }

    /// <summary>
    /// Shows LevelsMenu and marks earned stars on each level entry.
    /// </summary>
    public void MainMenuLevelsAction()
    {
        GameObject.Find("LevelsMenu").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        Transform parent = GameObject.Find("LevelsMenu").transform.GetChild(1);
        // Entries start at child index 3 of the menu's second child. Each entry's name plus
        // "Stars" forms the key, so an entry named Level3 reads the Level3Stars value saved by
        // NextLevel.
        for (int lvlIndex = 3; lvlIndex < parent.childCount; lvlIndex++)
        {
            GameObject lvlObj = parent.GetChild(lvlIndex).gameObject;
            // The first lvlStars children of the entry get the StarCircle sprite. A count of 0
            // changes nothing.
            int lvlStars = PlayerPrefs.GetInt(lvlObj.name + "Stars");
            for (int star = 0; star < lvlStars; star++)
            {
                lvlObj.transform.GetChild(star).GetComponent<Image>().sprite =
                    Resources.Load<Sprite>("2D/StarCircle");
            }
        }
    }

    public void MainMenuInfoAction()
    {
    }

    public void MainMenuLoveAction()
    {
        AndroidJavaClass MainActivity = new AndroidJavaClass(appKey + ".MainActivity");
        MainActivity.CallStatic("ShowMsg", "exit");
    }

    public void CompanyAction()
    {
    }

    public void TwitterAction()
    {
    }

    public void EmailAction()
    {
    }

    public void WebAction()
    {
    }

    public void RequestLevelsAction()
    {
    }

    public void RateAction()
    {
    }

    /// <summary>
    /// Hides every UIScreen-tagged object by scaling it to zero, then restarts the clock, which
    /// undoes the pause from HintAction.
    /// </summary>
    public void CloseAction()
    {
        GameObject[] UIObjects = GameObject.FindGameObjectsWithTag("UIScreen");

        for (int i = 0; i < UIObjects.Length; i++)
        {
            Vector3 tempVect = new Vector3(0, 0, 0);
            UIObjects[i].GetComponent<RectTransform>().localScale = tempVect;
        }

        PlayTime();
    }

    public void DonateAction()
    {
    }

    public void JoinAction()
    {
    }

    public void ChooseLevelAction(int Level)
    {
        Application.LoadLevel("Level" + Level);
    }

    /// <summary>
    /// Stops the clock and shows HintMenu. The Level argument is not read.
    /// </summary>
    public void HintAction(int Level)
    {
        PauseTime();
        GameObject.Find("HintMenu").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// True only for Android and iPhone players. Start uses it to double the canvas scale factor.
    /// </summary>
    public bool IsMobile()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Waits for the request to finish, then logs either its data or its error.
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
    {

        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.data);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    /// <summary>
    /// Picks one of the two clip names at random; the int overload of Random.Range excludes its
    /// upper bound, so i is 0 or 1.
    /// </summary>
    IEnumerator PlayMusic()
    {
        string[] Songs = { "Piano", "Snowfall" };

        int i = Random.Range(0, Songs.Length);

        GetComponent<AudioSource>().enabled = true;

        GetComponent<AudioSource>().clip = Resources.Load("Sounds/" + Songs[i]) as AudioClip;

        // The clip is loaded and the source enabled at once, but playback starts 2.5 seconds later
        // in scaled time.
        yield return new WaitForSeconds(2.5f);

        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// On mobile, caches a Chartboost interstitial for the HomeScreen location.
    /// </summary>
    void CacheAds()
    {
        if (IsMobile())
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.HomeScreen);
        }
    }

    void DisplayInteristitialAd()
    {
    }

    public void DisplayRVAd()
    {
    }

    /// <summary>
    /// Subscribes each time the component is enabled.
    /// </summary>
    void OnEnable()
    {
        //Listen to the didCompleteRewardedVideo event
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    /// <summary>
    /// Logs the reward and location, then replaces the text of the HintInfoText object.
    /// </summary>
    void didCompleteRewardedVideo( ChartboostSDK.CBLocation location, int reward )
    {
        Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        GameObject.Find("HintInfoText").GetComponent<Text>().text = "Just a second, Opening Hint Video...";
    }

    /// <summary>
    /// Waits three seconds of scaled time, then writes a log line.
    /// </summary>
    IEnumerator OpenHintVideo()
    {
        yield return new WaitForSeconds(3.0f);
        Debug.Log("???");
    }
}
