using UnityEngine;
using System.Collections;

public class AttractLoopTimer : MonoBehaviour
{
    [SerializeField]
    private float           m_waitTime = 30.0f; // 30 seconds is a normal wait time (roughly)...
    [SerializeField]
    private GameObject      m_videoObject;
    private Transform       m_planeParent;
    private GameObject      m_movie;

    private Vector3         m_mousePosition;
    private bool            m_loopStarted;

    private void OnEnable()
    {
        // Cache all values...
        m_planeParent = GameObject.Find("Movie Plane Transform").transform;
        m_mousePosition = Input.mousePosition;

        Invoke("StartAttractLoop", m_waitTime);
    }

    private void Update()
    {
        if (!m_loopStarted)
        {
            // If any of the input checks return true, cancel the invoke and re-start it...
            if (Input.anyKeyDown || Input.GetMouseButton(0) || Input.GetMouseButton(1) || m_mousePosition != Input.mousePosition)
            {
                CancelInvoke();
                Invoke("StartAttractLoop", m_waitTime);
            }
        }
        else
        {
            // If any of these checks are true, stop the video...
            if (Input.anyKeyDown || Input.GetMouseButton(0) || Input.GetMouseButton(1))
                EndAttractLoop();
        }

        // For the sake of efficiency, update this at the end of the frame.  If the mouse has moved but no actions were taken, 
        // this will reset the cycle...
        m_mousePosition = Input.mousePosition;
    }

    private void StartAttractLoop()
    {
        // Disable Main Menu control
        GetComponent<MainMenu>().enabled = false;   // Disable the run-time functions of the main menu after the attract loop starts!

        // Turn on the video plane object...
        m_movie = Instantiate(m_videoObject);
        MovieTexture movieTexture = (MovieTexture)m_movie.GetComponent<Renderer>().material.mainTexture;
        movieTexture.Play();

        Audio.PlayMusic(movieTexture.audioClip, 0.5f);

        m_loopStarted = true;
        StartCoroutine(StopVideoAtEnd(movieTexture));
    }

    private IEnumerator StopVideoAtEnd(MovieTexture videoTexture)
    {
        while (videoTexture.isPlaying)
            yield return null;

        // Otherwise...
        EndAttractLoop();
    }

    private void EndAttractLoop()
    {
        if (!m_loopStarted)
            return;

        // Bool to re-start the loop...
        m_loopStarted = false;

        Audio.StopMusic(0f);

        // Destroy the video attractor...
        MovieTexture movie = (MovieTexture)m_movie.GetComponent<Renderer>().material.mainTexture;
        movie.Stop();

        Destroy(m_movie);
        m_movie = null;

        // Enable Run-time...
        GetComponent<MainMenu>().enabled = true;

        // Reset the timer...
        Invoke("StartAttractLoop", m_waitTime);
    }
}
