/*
 * Runs the main menu. It switches between the main, level select, high score and settings panels,
 * playing a click sound and waiting for each hide animation before the next panel appears. Start
 * applies the stored music and sound volumes to the shared SoundManager, writing 1 for either one
 * that is missing, and then InitForm shows the main menu. The settings panel loads its sliders
 * from storage, and OK writes them back and applies them. Exit either passes control to the
 * advertisement exit or quits once the menu has hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManagerScript : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject SelectLevel;
    public GameObject HightScore;   
    public GameObject Setting;

    public Slider slidSound;
    public Slider slidMusic;

    public AudioClip click; //am thanh nut     
    private SoundManager sound;

    int count = 0;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        sound = FindObjectOfType<SoundManager>();
        //first init music play
        if (!DataStorage.exist(Utils.KEY_MUSIC))
        {
            // On first run, 1 is stored, but the AudioSource keeps its current volume.
            DataStorage.put(Utils.KEY_MUSIC, string.Empty + 1);
        }
        else
        {
            sound.Music.volume = float.Parse(DataStorage.get(Utils.KEY_MUSIC));
        }

        if (!DataStorage.exist(Utils.KEY_SOUND))
        {
            DataStorage.put(Utils.KEY_SOUND, string.Empty + 1);
        }
        else
        {
            sound.Sound.volume = float.Parse(DataStorage.get(Utils.KEY_SOUND));
        }

        InitForm();
    }

    /// <summary>
    /// Resets to the main menu with the other panels hidden; the settings, level select and high
    /// score panels also use it as their return step.
    /// </summary>
    private void InitForm()
    {        
        HighScore.getName();
        HighScore.getEmail();
         
        MainMenu.SetActive(true);
        MainMenu.GetComponent<Animator>().Play("Show");

        SelectLevel.SetActive(false);
        HightScore.SetActive(false);
        
        Setting.SetActive(false);
    }

    /// <summary>
    /// Writes the Test entry only on the ninth call, because count keeps rising and is never reset
    /// in this class.
    /// </summary>
    public void HackTest()
    {
        count++;
        if (count == 9)
        {
            DataStorage.put("Test", "Test");
        }
    }

    public void PlayClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(ShowSelectLevel());
    }

    IEnumerator ShowSelectLevel()
    {
        MainMenu.GetComponent<Animator>().Play("Hiden");
        // The 1.2 s wait lets the Hiden animation play before the next panel appears; it runs in
        // scaled time, which Start set to 1.
        yield return new WaitForSeconds(1.2f);
        SelectLevel.SetActive(true);
    }

    public void SettingClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(ShowSetting());
    }

    IEnumerator ShowSetting()
    {
        // Both keys exist here, because Start writes 1 for any key that is missing.
        slidSound.value = float.Parse(DataStorage.get(Utils.KEY_SOUND));
        slidMusic.value = float.Parse(DataStorage.get(Utils.KEY_MUSIC));
        MainMenu.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        Setting.SetActive(true);
        Setting.GetComponent<Animator>().Play("Show");
    }

    public void OKSettingClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(SettingOk());
    }

    IEnumerator SettingOk()
    {
        // Slider values are stored as text, the same form that Start and ShowSetting parse back
        // with float.Parse.
        DataStorage.put(Utils.KEY_SOUND, string.Empty + slidSound.value);
        DataStorage.put(Utils.KEY_MUSIC, string.Empty + slidMusic.value);
        sound.Music.volume = slidMusic.value;
        sound.Sound.volume = slidSound.value;
        Setting.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        InitForm();
    }

    public void HighscoreClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(ShowHighScore());
    }

    IEnumerator ShowHighScore()
    {
        MainMenu.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        HightScore.SetActive(true);
        HightScore.GetComponent<Animator>().Play("Show");
    }

    public void ExitClick()
    {
        sound.PlaySingle(click);
        // When the advertisement check passes, the exit is handed over to it and the menu is not
        // hidden here.
        if (MyAdvertisement.isAd())
        {
            MyAdvertisement.ExitGame();
        }
        else
        {
            StartCoroutine(ShowExit());
        }
    }

    IEnumerator ShowExit()
    {
        MainMenu.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        Application.Quit();
    }

    public void LevelBackClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(LevelBack());
    }

    IEnumerator LevelBack()
    {
        SelectLevel.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        InitForm();
    }

    public void HighScoreBackClick()
    {
        sound.PlaySingle(click);
        StartCoroutine(HighScoreBack());
    }

    IEnumerator HighScoreBack()
    {
        HightScore.GetComponent<Animator>().Play("Hiden");
        yield return new WaitForSeconds(1.2f);
        InitForm();
    }

    // Update is called once per frame

    void Update()
    {
        //bat su kien back cua android
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKeyDown is true only on the frame the key goes down, so ExitClick runs once a press.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitClick();
                return;
            }          
        }
    }
}
