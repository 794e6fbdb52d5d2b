/*
 * Resets the time scale first, because a paused scale of zero would keep the scaled five-second
 * wait from ever ending, then loads the start scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

    void Start()
    {
        Time.timeScale = 1f;
        StartCoroutine(Splash());
    }
    IEnumerator Splash()
    {
        yield return new WaitForSeconds(5f);
        Application.LoadLevel("0_startScene");
    }

    IEnumerator Load()
    {
        // Shows a small device activity indicator during the same five-second wait.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(5f);
        
        Application.LoadLevel("0_startScene");
    }
}
