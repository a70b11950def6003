/*
 * Plays this object's AudioSource once when a Player-tagged collider enters, then destroys the
 * object after playback stops.
 */
using UnityEngine;

public class PlaySoundTrigger : MonoBehaviour {

	private AudioSource m_Audio;

	private bool triggered;

	// Use this for initialization
	void Awake () {
		m_Audio = this.GetComponent<AudioSource> ();
	}

	void Update()
	{
		// The triggered flag keeps Update from destroying the object before it first plays.
		if (triggered && m_Audio.isPlaying == false) 
		{
			Destroy (this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Player") 
		{
			if (m_Audio.isPlaying == false)
			{
				m_Audio.Play ();
                triggered = true;
			}
		}
    }
}
