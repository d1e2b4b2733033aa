using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

    bool loadScene = false;

    // Scene to load
    [SerializeField]
    public string scene;
    // The loader UI that can be turned on and off.
    [SerializeField]
    private Text loadingText;

    [SerializeField]
    private GameObject loadingLife;

    bool Click = false;

    // When a new level is to be loaded
    public void LoadLevel()
    {
        // Deferred: Update starts the load on its next run, and loadScene keeps it from starting
        // twice.
        Time.timeScale = 1.0f;
        //turn on the loader animation
        loadingText.enabled = true;
        Click = true;
    }
    public void LoadLevel(int life)
    {
        Time.timeScale = 1.0f;
        // Loads immediately; clearing Click stops Update from starting a second load.
        Click = false;
        //turn on the loader animation
        loadingText.transform.parent.gameObject.SetActive(true);
        loadingLife.SetActive(true);
        // Child index 1 of loadingLife must hold a Text, e.g. life 3 shows "x3".
        loadingLife.transform.GetChild(1).GetComponent<Text>().text = "x"+ life;
        loadingText.enabled = false;
        
        // Starts the process of loading the new scene
        StartCoroutine(LoadNewScene()); 
    }

    void Update()
    {
        if (Click && !loadScene)
        {
            Time.timeScale = 1.0f;
            Click = false;
            loadScene = true;
            //turn on the loader animation
            loadingText.transform.parent.gameObject.SetActive(true);
            loadingText.text = "Loading...";

            // Starts the process of loading the new scene
            StartCoroutine(LoadNewScene());

        }
        if (loadScene)
        {
            Time.timeScale = 1.0f;
            // Alpha sweeps from 0 to 1 and back every two seconds.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g,
                loadingText.color.b, Mathf.PingPong(Time.time, 1));
        }
    }
    // This is the Coroutine, It runs alongside your game. 
    IEnumerator LoadNewScene()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 would stall this wait forever.
        Time.timeScale = 1.0f;
        // This line waits for 3 seconds before executing the next line in the Coroutine.
        yield return new WaitForSeconds(3);

        // Start an asynchronous operation to load the scene.
        AsyncOperation async = Application.LoadLevelAsync(scene);
        // While the asynchoronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone)
        {
            yield return null;
        }

    }
}
