/*
 * Toggles the attached AudioSource on each OnPortTriggerable call. It stops the sound if playing
 * and otherwise starts it.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour
{
	#region Methods
	public void OnPortTriggerable()
	{
		if (GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
		}
		else
		{
			GetComponent<AudioSource>().Play();
		}
	}
	#endregion
}
