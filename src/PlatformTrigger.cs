using UnityEngine;

public class PlatformTrigger : MonoBehaviour {
	[SerializeField]
	private Animator platformAnimator;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") 
		{
			platformAnimator.enabled = true;
		}
	}
}
