/*
 * Raises this object from its height at enable time to a serialized target height over m_raiseTime
 * seconds, using a coroutine started by an OnPlayerTriggerable message.
 */
using UnityEngine;
using System.Collections;

public class Platform : MonoBehaviour {
	[SerializeField]
	private float m_targetHeight;
	private float m_startingHeight;
	[SerializeField]
	private float m_raiseTime = 5.0f;

	// Use this for initialization
	void OnEnable () {
		m_startingHeight = transform.position.y;
	}
	
	void OnPlayerTriggerable ()
    {
        StartCoroutine(LerpPlatform());
	}

    private IEnumerator LerpPlatform()
    {
        float timer = 0.0f;

        while (timer < m_raiseTime)
        {
            float newHeight = Mathf.Lerp(m_startingHeight, m_targetHeight, (timer / m_raiseTime));

            transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);

            yield return null;

            timer += Time.deltaTime;
        }

        // Snaps to the exact target, since the loop exits with the lerp fraction still below 1.
        transform.position = new Vector3(transform.position.x, m_targetHeight, transform.position.z);
    } 
}
