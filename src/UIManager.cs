/*
 * Drives the gameplay HUD and its menus. It fills the score, coin, shot, life and time texts from
 * the player, counts the level time down and calls RespawnPlayer when it runs out, and passes
 * on-screen button states to the player's input flags. It also handles the pause, continue, game
 * over, finish, replay and next-level clicks. Start caches the scene's sound manager, player and
 * game manager, and InitUI must run before the countdown means anything. Both end-of-level paths
 * freeze time, store the best score, show it in their panel and send it as a URL request. Level
 * progress and selection are kept in DataStorage as strings.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject UI;
    public GameObject Control;
    public GameObject Pause;
    public GameObject Finish;
    public GameObject GameOver;
    public Text LifeText;
    public Text TimeText;
    /// <summary>
    /// Root image of the three health icons; UpdateLifeIcon fades this image and its first two
    /// children.
    /// </summary>
    public GameObject HealthText;
    public Text ScoreText;
    public Text CoinText;
    public Text ShotText;
    public Text Level;
    public GameObject Loading;
    /// <summary>
    /// auButton plays on every menu button click, and auFinish plays when the level is finished.
    /// </summary>
    public AudioClip auButton; //am thanh nut
    public AudioClip auFinish;

    private DemoScene player;
    GameManager manager;
    private SoundManager sound;
    /// <summary>
    /// startTime is the Time.time at which InitUI ran, and CountSeconds is the level length taken
    /// from player.Tictac; OnGUI derives restSeconds from both.
    /// </summary>
    private float startTime;
    private float CountSeconds;
    private float restSeconds;

    /// <summary>
    /// Holds the last rounded remaining time. Before InitUI runs, CountSeconds is 0, so the
    /// countdown goes negative about half a second into the scene.
    /// </summary>
    int seconds;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Time.timeScale is global and outlives a scene load, and pause, game over and finish set
        // it to 0, so it is reset here.
        Time.timeScale = 1;
        // These lookups run once, and the click and controller handlers use the cached references,
        // so the objects must be in the scene when it starts.
        sound = FindObjectOfType<SoundManager>();
        player = FindObjectOfType<DemoScene>();
        manager = FindObjectOfType<GameManager>();
    }

    public void InitUI(DemoScene player)
    {
        // Shows the selected level exactly as it is stored.
        Level.text = "Lv : " + DataStorage.get(Utils.KEY_SELECTED_LEVEL);
        LifeText.text = "x" + player.Life;
        UpdateLifeIcon(player.Health);
        ShotText.text = string.Empty + player.Shot;
        CoinText.text = string.Empty + player.Coin;
        TimeText.text = string.Empty + player.Tictac;
        ScoreText.text = string.Empty + player.Score;
        startTime = Time.time;
        CountSeconds = player.Tictac;
    }

    /// <summary>
    /// OnGUI can run several times a frame, and each call recomputes the remaining time from scaled
    /// Time.time, so the count holds still while timeScale is 0. Example: with CountSeconds 90 and
    /// 30.4 s elapsed, restSeconds is 59.6 and 60 is shown. Once the rounded value drops below 0
    /// (after about 90.5 s), RespawnPlayer runs, and the early return then skips every later call
    /// while seconds stays negative.
    /// </summary>
    void OnGUI()
    {
        if (seconds < 0)
            return;
        float t = Time.time - startTime;

        restSeconds = CountSeconds - t;
        seconds = Mathf.RoundToInt(restSeconds);
        if (seconds >= 0)
        {
            TimeText.text = string.Format("{0}", seconds);
        }
        if (seconds < 0)
        {
            manager.RespawnPlayer();
        }
    }

    public void UIScoreUpdate(int score)
    {
        ScoreText.GetComponent<Text>().text = string.Empty + score;
    }

    public void UIHealthUpdate(int health)
    {
        UpdateLifeIcon(health);
    }

    public void UIShotUpdate(int shot)
    {
        ShotText.GetComponent<Text>().text = string.Empty + shot;
    }

    public void UICoinUpdate(int coin)
    {
        CoinText.GetComponent<Text>().text = string.Empty + coin;
    }

    public void UpdateScore(int count)
    {
        StartCoroutine(UpdateText(count, ScoreText));
    }

    /// <summary>
    /// Counts the text up by one point per step from the number it already shows, so the text must
    /// hold a plain integer or int.Parse throws. Each step waits 0.01/count seconds; for count 5
    /// that is 0.002 s. A WaitForSeconds still lasts at least one frame, so in practice each point
    /// takes a frame or more. With count 0 the loop does not run.
    /// </summary>
    IEnumerator UpdateText(int count, Text text)
    {
        int score = int.Parse(text.text);

        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(0.01f / count);
            score++;
            text.text = string.Empty + score;
        }
    }

    #region game event

    /// <summary>
    /// Pause button Clicked
    /// </summary>
    public void PauseClick()
    {

        sound.PlaySingle(auButton);
        StartCoroutine(PauseEvent());
    }
    /// <summary>
    /// StartCoroutine runs this body up to its first yield at once, so time is frozen and the Pause
    /// panel is active before PauseClick returns.
    /// </summary>
    IEnumerator PauseEvent()
    {
        Time.timeScale = 0;
        Pause.SetActive(true);
        Pause.GetComponent<Animator>().Play("Show");
        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Menu button Clicked
    /// </summary>
    public void MainMenuClick()
    {
        // Time resumes before loading so the new scene does not start frozen, and the
        // SceneLoader's target name must be set before LoadLevel is called.
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.MAIN_MENU_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }

    /// <summary>
    /// Restart button Clicked
    /// </summary>
    public void RestartClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.GAME_PLAY_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }

    /// <summary>
    /// Continue button Clicked
    /// </summary>
    public void ContinueClick()
    {
        // Time resumes first because ContinuesEvent waits in scaled time, and that wait would not
        // end at timeScale 0; the panel is deactivated 3 s after its Hiden animation starts.
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        StartCoroutine(ContinuesEvent());
    }

    IEnumerator ContinuesEvent()
    {
        Pause.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(3);
        Pause.SetActive(false);
    }

    /// <summary>
    /// GameOver Clicked //on game play
    /// </summary>
    public void GameoverClick()
    {
        Time.timeScale = 0;
        sound.PlaySingle(auButton);
        StartCoroutine(GameOverEvent());
    }
    /// <summary>
    /// Keeps the best score: if one is stored, a higher current score replaces it (best 120, score
    /// 150 stores 150, score 100 keeps 120); if none is stored, the current score becomes the best.
    /// The best is read back with PlayerPrefs.GetInt under the same key.
    /// </summary>
    IEnumerator GameOverEvent()
    {
        GameOver.SetActive(true);

        if (DataStorage.exist(Global._pf_max_score))
        {
            int score = int.Parse(ScoreText.text);
            int highScore = PlayerPrefs.GetInt(Global._pf_max_score);

            if (highScore < score)
            {
                DataStorage.put(Global._pf_max_score, score);
            }

        }
        else
        {
            DataStorage.put(Global._pf_max_score, int.Parse(ScoreText.text));

        }

        // The panel's first child must hold two Text children, the first for the score and the
        // second for the best score.
        GameOver.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Score: " + ScoreText.text;
        GameOver.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "HighScore: " + PlayerPrefs.GetInt(Global._pf_max_score);

        UpHightScore();

        // The stored score is reset to 0 here, whereas FinishEvent keeps it.
        DataStorage.put(Utils.KEY_SCORE, string.Empty + 0);
        // Uses real time, because GameoverClick has set timeScale to 0 and a scaled wait would not
        // end.
        yield return new WaitForSecondsRealtime(2);
        GameOver.GetComponent<Animator>().Play("Show");
        yield return new WaitForSeconds(2);
    }
    /// <summary>
    /// game over menu
    /// </summary>
    public void GameOverMainMenClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.MAIN_MENU_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }
    /// <summary>
    /// gmae over replay
    /// </summary>
    public void GameOverReplayClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        // Stores 3 under the LifeDefault key before reloading the gameplay scene.
        DataStorage.put(Utils.LIFE_DEFAULT, string.Empty + 3);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.GAME_PLAY_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }

    /// <summary>
    /// Finish 
    /// </summary>    
    public void FinishClick()
    {
        // Opens the next level only when the finished level is the highest open one, with the open
        // level starting at 1 if none is stored. Example with 5 maps: open 2 and selected 2 stores
        // 3; open 2 and selected 1 leaves 2; open 5 and selected 5 stays 5, because the value is
        // capped at Maps.Count.
        sound.PlaySingle(auFinish);
        int openlevel = 0;
        if (DataStorage.exist(Utils.KEY_OPEN_LEVEL))
        {
            openlevel = int.Parse(DataStorage.get(Utils.KEY_OPEN_LEVEL));
        }
        else
        {
            DataStorage.put(Utils.KEY_OPEN_LEVEL, string.Empty + 1);
            openlevel = int.Parse(DataStorage.get(Utils.KEY_OPEN_LEVEL));
        }

        int selectlevel = int.Parse(DataStorage.get(Utils.KEY_SELECTED_LEVEL));
        if (selectlevel == openlevel)
        {
            if (openlevel < FindObjectOfType<GameManager>().Maps.Count)
            {
                openlevel++;
            }
            DataStorage.put(Utils.KEY_OPEN_LEVEL, string.Empty + openlevel);
        }

        StartCoroutine(FinishEvent());
    }
    /// <summary>
    /// Follows the same best-score steps as GameOverEvent, but freezes time here rather than in the
    /// click handler, and keeps the current score under KEY_SCORE instead of resetting it.
    /// </summary>
    IEnumerator FinishEvent()
    {
        Time.timeScale = 0;
        Finish.SetActive(true);

        if (DataStorage.exist(Global._pf_max_score))
        {
            int score = int.Parse(ScoreText.text);
            int highScore = PlayerPrefs.GetInt(Global._pf_max_score);

            if (highScore < score)
            {
                DataStorage.put(Global._pf_max_score, score);
            }

        }
        else
        {
            DataStorage.put(Global._pf_max_score, int.Parse(ScoreText.text));

        }

        Finish.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Score: " + ScoreText.text;
        Finish.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "HighScore: " + PlayerPrefs.GetInt(Global._pf_max_score);
        UpHightScore();


        DataStorage.put(Utils.KEY_SCORE, string.Empty + ScoreText.text);
        yield return new WaitForSecondsRealtime(2);
        Finish.GetComponent<Animator>().Play("Show");
        yield return new WaitForSeconds(2);
    }
    /// <summary>
    /// finish menu
    /// </summary>
    public void FinishMainMenClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.MAIN_MENU_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }
    /// <summary>
    /// finish replay
    /// </summary>
    public void FinishReplayClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        DataStorage.put(Utils.LIFE_DEFAULT, string.Empty + 3);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.GAME_PLAY_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }

    /// <summary>
    /// Moves the selection up by one without passing Maps.Count, so on the last map the same level
    /// reloads. Example with 5 maps: 4 becomes 5, and 5 stays 5. The open-level progress is not
    /// checked.
    /// </summary>
    public void NextLevelClick()
    {
        Time.timeScale = 1;
        sound.PlaySingle(auButton);
        int selectlevel = int.Parse(DataStorage.get(Utils.KEY_SELECTED_LEVEL));
        if (selectlevel < FindObjectOfType<GameManager>().Maps.Count)
        {
            selectlevel++;
        }
        DataStorage.put(Utils.KEY_SELECTED_LEVEL, string.Empty + selectlevel);
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().scene = Utils.GAME_PLAY_SCENE_NAME;
        FindObjectOfType<SceneLoader>().GetComponent<SceneLoader>().LoadLevel();
    }

    /// <summary>
    /// Waits the given scaled time, then loads the named scene asynchronously and yields once per
    /// frame until loading is done.
    /// </summary>
    IEnumerator LoadNewScene(string scene, float time)
    {
        yield return new WaitForSeconds(time);
        // Start an asynchronous operation to load the scene
        AsyncOperation async = Application.LoadLevelAsync(scene);

        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done
        while (!async.isDone)
        {
            yield return null;
        }
    }
    #endregion
    #region game UI
    /// <summary>
    /// Health is clamped to 0..3, and icon k (the root first, then child 0, then child 1) is opaque
    /// when health is greater than k and at half alpha otherwise. Example: health 2 makes the root
    /// and child 0 opaque and child 1 faded; -4 acts as 0 and fades all three. Every icon takes the
    /// root image's RGB.
    /// </summary>
    public void UpdateLifeIcon(int health)
    {
        Color color = HealthText.GetComponent<Image>().color;

        if (health < 0)
        {
            health = 0;
        }
        if (health > 3)
        {
            health = 3;
        }
        switch (health)
        {
            case 0:
                {
                    color.a = 0.5f;
                    HealthText.GetComponent<Image>().color = color;
                    color.a = 0.5f;
                    HealthText.transform.GetChild(0).GetComponent<Image>().color = color;
                    color.a = 0.5f;
                    HealthText.transform.GetChild(1).GetComponent<Image>().color = color;

                    break;
                }
            case 1:
                {
                    color.a = 1f;
                    HealthText.GetComponent<Image>().color = color;
                    color.a = 0.5f;
                    HealthText.transform.GetChild(0).GetComponent<Image>().color = color;
                    color.a = 0.5f;
                    HealthText.transform.GetChild(1).GetComponent<Image>().color = color;

                    break;
                }
            case 2:
                {
                    color.a = 1f;
                    HealthText.GetComponent<Image>().color = color;
                    color.a = 1f;
                    HealthText.transform.GetChild(0).GetComponent<Image>().color = color;
                    color.a = 0.5f;
                    HealthText.transform.GetChild(1).GetComponent<Image>().color = color;
                    break;
                }
            case 3:
                {
                    color.a = 1f;
                    HealthText.GetComponent<Image>().color = color;
                    color.a = 1f;
                    HealthText.transform.GetChild(0).GetComponent<Image>().color = color;
                    color.a = 1f;
                    HealthText.transform.GetChild(1).GetComponent<Image>().color = color;
                    break;
                }
        }
    }
    #endregion
    #region controler event
    /// <summary>
    /// Each handler copies a button's pressed state onto one player input flag, and the flag stays
    /// set until a later call passes false.
    /// </summary>
    public void DoLeft(bool touch)
    {
        player.left = touch;
    }

    public void DoRight(bool touch)
    {
        player.right = touch;
    }

    public void DoJump(bool touch)
    {
        player.jump = touch;
    }

    public void DoDown(bool touch)
    {
        player.down = touch;
    }

    public void DoAttack(bool touch)
    {
        player.attack = touch;
    }
    #endregion

    #region Hight Score

    // send a request with score and user displayed name
    IEnumerator PostHightScore(string _url)
    {
        // Sends a GET request to the URL and waits until it completes; the response is not read.
        WWW hs_get = new WWW(_url);
        yield return hs_get;


    }
    /// <summary>
    /// The arguments fill Global.url_up in this order: max score, username, device id, email,
    /// Global.id. Email and username are escaped for the query string.
    /// </summary>
    public void UpHightScore()
    {


        // Called by both end-of-level coroutines after they store the best score, so the request
        // carries the updated value.
        string handleURLUpdate;

        string email = PlayerPrefs.GetString(Global._pf_email);
        string username = PlayerPrefs.GetString(Global._pf_email);
        if (string.IsNullOrEmpty(username))
        {
            // The empty-email fallback applies to username only; email stays empty.
            username = "Player";
        }


        // Global.url_up must contain placeholders {0} to {4}; an index above 4 makes string.Format
        // throw.
        handleURLUpdate = string.Format(Global.url_up, PlayerPrefs.GetInt(Global._pf_max_score), System.Uri.EscapeDataString(username), SystemInfo.deviceUniqueIdentifier, System.Uri.EscapeDataString(email), Global.id);
        StartCoroutine(PostHightScore(handleURLUpdate));
    }
    #endregion

    // Update is called once per frame 
    void Update()
    {

        // On Android the back key opens the pause menu unless the loading screen or pause panel is
        // active. GetKey stays true while the key is held, but PauseClick activates Pause at once,
        // so the check stops repeats.
        if (Application.platform == RuntimePlatform.Android)
        {
            if ((!Loading.activeInHierarchy) && (Input.GetKey(KeyCode.Escape)))
            {
                if (!Pause.activeInHierarchy)
                {
                    PauseClick();
                    return;
                }
            }

        }
    }
}
