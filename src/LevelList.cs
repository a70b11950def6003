/*
 * Forwards a scene name unchanged to GameManager.LoadScene.
 */
using UnityEngine;

public class LevelList : MonoBehaviour
{
	public LevelList()
	{

	}

	public void LoadLevel(string levelName)
	{
		GameManager.LoadScene(levelName);
	}
}
