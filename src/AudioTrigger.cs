/*
 * Holds no fields and runs no code, because its Start and Update bodies are empty.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour
{
	#region Fields

	#endregion

	#region Methods
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	#endregion
}
