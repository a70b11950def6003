using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
	Image m_loadingIndicator;

	public LoadingScreen()
	{

	}

	public IEnumerator LoadScene(string name)
	{
		DontDestroyOnLoad (gameObject);

		// This runs synchronously so nothing shows up until the core scene finishes.
		AsyncOperation async = Application.LoadLevelAsync ("LoadScene");
		yield return async;

		// This runs asynchronously so we can tell the load % to the player
		async = Application.LoadLevelAsync (name);

		yield return StartCoroutine (CheckProgress (async));

		if (LevelManager.instance != null)
			LevelManager.instance.isFirstLevel = true;

		Destroy (gameObject);
	}

	IEnumerator CheckProgress(AsyncOperation async)
	{
		while (!async.isDone) 
		{
			if (m_loadingIndicator == null)
				m_loadingIndicator = GameObject.Find ("Loading Circle").GetComponent<Image>();

			m_loadingIndicator.fillAmount = async.progress;
			yield return null;
		}
	}
}
