/*
 * Menu drawn with immediate-mode GUI. OnGUI draws one button per buttonText entry. A click shows
 * the slider panel and loads the matching scene asynchronously, with the slider tracking progress.
 * buttonText, sceneName and buttonHeight are parallel arrays read at the same index. LaunchPlayers
 * instead activates the game already in the scene, passes the player count to its g_GameManager,
 * and hides this menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class g_GUIroot : MonoBehaviour {

    public int buttonWidth = 150;
    public string[] buttonText;
    public string[] sceneName;
    public int[] buttonHeight;
    public bool rungui = true;
    public GameObject sliderpanel;
    public Slider slider;
    public GameObject actualgame;
    public Scene[] loadedScenes;
    void Awake()
    {
        if (rungui)
        {
            // Hides the progress panel and resets the slider until a button is pressed.
            sliderpanel.gameObject.SetActive(false);
            slider.value = 0;
        }
    }

    void OnGUI()
    {
        if (!rungui)
            return;
        for (int i = 0; i < buttonText.Length; i++)
        {
            ListButtonOption(i);
        }
    }

    void ListButtonOption(int i)
    {
        
        // Buttons are 50 high and start 50 left of centre, with each one offset vertically from
        // the screen centre by its buttonHeight entry.
        if (GUI.Button(new Rect((Screen.width / 2) - 50, (Screen.height / 2) + buttonHeight[i], buttonWidth, 50), buttonText[i]))
        {
            sliderpanel.gameObject.SetActive(true);
            StartCoroutine(loadsceneasync(sceneName[i]));
        }
    }

    IEnumerator loadsceneasync(string scenename)
    {
        // Replaces the current scenes once loading completes. Until then, the slider is updated
        // every frame.
        AsyncOperation async = SceneManager.LoadSceneAsync(scenename);
        while (!async.isDone)
        {
            float progress = Mathf.Clamp01(async.progress);
            slider.value = progress;
            yield return null;
        }
        
    }
    public void LaunchPlayers(int count)
    {
        actualgame.SetActive(true);
        actualgame.GetComponentInChildren<g_GameManager>(true).SwitchLPC(count);
        gameObject.SetActive(false);
    }

    void GetAllScenes()
    {
        var scenecount = SceneManager.sceneCount;
        // Takes a snapshot of the scenes loaded right now.
        loadedScenes = new Scene[scenecount];
        for(int i = 0; i < scenecount; i++)
        {
            loadedScenes[i] = SceneManager.GetSceneAt(i);
        }
    }
}
