/*
 * Rolls the end credits and then loads the main menu. OnPortTriggerable waits
 * m_secondsAfterTriggered, then PrepareToStartCredits shows the cursor and disables player
 * movement, control and the HUD. It also moves this canvas under the player camera. DisplayCredits
 * fades, scrolls the text, then calls ReturnToMenu.
 */
using UnityEngine;
using System.Collections;

public class FakeCredits : MonoBehaviour
{
	#region Fields
	[SerializeField] GameObject m_creditsObject;
	[SerializeField] RectTransform m_textTransform;
	[SerializeField] float m_secondsAfterTriggered = 60f;
	[SerializeField] float m_creditsCrawlLength = 45f;
	#endregion

	#region Methods
	public void OnPortTriggerable()
	{
		Invoke("PrepareToStartCredits", m_secondsAfterTriggered);
	}

	void PrepareToStartCredits()
	{
		GameManager.instance.SetCursorVisibility(true, false);
		
		//Override the main player controller scripts
		PlayerController playerController = FindObjectOfType<PlayerController>();
		playerController.GetComponent<PlayerMovement>().enabled = false;
		playerController.enabled = false;

		//Reset UI properly
		transform.SetParent(playerController.transform.GetComponentInChildren<PlayerHUD>().transform.parent);
		transform.parent.GetComponentInChildren<PlayerHUD>().enabled = false;
		// The parent was just set to the HUD's parent, so that object must hold the Camera.
		GetComponent<Canvas>().worldCamera = transform.parent.GetComponent<Camera>();
		StartCoroutine(DisplayCredits());
	}

	IEnumerator DisplayCredits()
	{
		GameManager.FadeOut(1f, true);

		yield return new WaitForSeconds(1);
		m_creditsObject.SetActive(true);
		
		Vector2 curAnchPos = m_textTransform.anchoredPosition;
		float time = 0;
		
		while (time < m_creditsCrawlLength)
		{
			// With a 45 s crawl, at time 22.5 the text is halfway from its start to a y equal to
			// its own height, and x stays fixed.
			m_textTransform.anchoredPosition = Vector2.Lerp(curAnchPos, new Vector2(curAnchPos.x, m_textTransform.sizeDelta.y), time / m_creditsCrawlLength);				
			yield return null;
			// Time advances after the yield, so the first frame draws t = 0 and the loop exits
			// before t reaches 1.
			time += Time.deltaTime;
		}

		ReturnToMenu();
	}

	public void ReturnToMenu()
	{
		GameManager.FadeOut(0.5f, true);
		// The 0.5 s delay equals the fade duration passed just above.
		Invoke("ToMenu", 0.5f);
	}

	void ToMenu()
	{
		GameManager.LoadScene("MainMenu");
	}

	#endregion
}
