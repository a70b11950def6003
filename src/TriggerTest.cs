/*
 * Calls ManipulateDoor(false, false) on wake; the first Player-tagged entry loads the next level
 * and removes this component.
 */
using UnityEngine;

public class TriggerTest : MonoBehaviour
{	
	void Awake()
	{
		LevelManager.instance.ManipulateDoor(false,false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			LevelManager.instance.StartLoadingNextLevel();
			Destroy(this);
		}
	}
}
