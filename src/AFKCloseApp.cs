/*
 * Quits the application after a stretch with no key press or mouse button. The object survives
 * scene loads. Start turns the 1.5-minute wait into 90 seconds once. Every input restarts the
 * countdown, which fades out and quits half a second after it ends.
 */
using UnityEngine;
using System.Collections;

public class AFKCloseApp : MonoBehaviour
{
    #region Fields
    private float waitMinutes = 1.5f;
    #endregion


    #region Methods
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        waitMinutes *= 60f;
        StartCoroutine("AFKTimer");
    }

    // Update is called once per frame
    void Update()
    {
        //NOTE: this makes us susceptible to not catching some input (eg PS4 controller), but we'll use it for now.
        if (Input.anyKeyDown || Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            // Stopping by string works only because the coroutine was started by the same string.
            StopCoroutine("AFKTimer");
            StartCoroutine("AFKTimer");
        }

    }

    IEnumerator AFKTimer()
    {
        //Wait until user is done with this sesh
        yield return new WaitForSeconds(waitMinutes);
        GameManager.FadeOut(0.5f, false);
        Invoke("CloseApp", 0.5f);
    }

    void CloseApp()
    {
        Application.Quit();
    }
    #endregion
}
