/*
 * Logs the GameObject's name to the console when PrintName is called.
 */
using UnityEngine;

public class PrintButtonPressed : MonoBehaviour
{
	#region Methods
	public void PrintName()
	{
		print(gameObject.name + " was pressed.");
	}
	#endregion
}
