/*
 * Makes a Player-tagged collider a child of this object while it is inside the trigger, and
 * detaches it on exit.
 */
using UnityEngine;

public class PlatformParenting : MonoBehaviour {

	public void OnTriggerEnter (Collider Other) 
	{
		if (Other.tag == "Player") 
		{
			Other.transform.SetParent(this.transform);
		}
	}

	public void OnTriggerExit (Collider Other)
	{
		if (Other.tag == "Player") 
		{
			Other.transform.SetParent(null);
		}
	}
}
