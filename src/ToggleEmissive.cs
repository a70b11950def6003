/*
 * Swaps the renderer's shared material to the emissive one every frame once OnPortTriggerable has
 * been received, such as from a docked port.
 */
using UnityEngine;

public class ToggleEmissive : MonoBehaviour
{	
	public bool active = false;

	public Material emissiveMat;

	private Renderer rend;
	
	void Start () 
	{
		rend = GetComponent<Renderer>();
	}
	
	void Update () 
	{
		if(active)
		{
			rend.sharedMaterial = emissiveMat;
		}
	}

	public void OnPortTriggerable()
	{
		active = true;
	}
}
