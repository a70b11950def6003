/*
 * Switches the options panel between graphics, audio and input tabs. It keeps one content panel
 * active, one tab animator highlighted and the scroll view pointed at the visible panel. Save and
 * Cancel pass the call on to the options component of each content panel, then ask an ancestor to
 * close the options panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    [SerializeField]
    ScrollRect			m_scrollView;

	[SerializeField]
	RectTransform		m_graphicsContent;
	[SerializeField]
	RectTransform 		m_audioContent;
	[SerializeField]
	RectTransform 		m_inputContent;

    [SerializeField]
    Animator m_graphicsTab;
    [SerializeField]
    Animator m_audioTab;
    [SerializeField]
    Animator m_inputTab;

    void OnEnable()
    {
        // Every open resets to the graphics tab, whichever tab was showing when the menu closed.
        SetGraphicsContent(); // Whenever we open the Options Menu, we want to start with the Graphics content...
    }

	public void SetGraphicsContent()
    {
		m_audioContent.gameObject.SetActive (false);
		m_inputContent.gameObject.SetActive (false);
        m_graphicsContent.gameObject.SetActive(true);

        // Setting Normal on the other two tabs leaves only the chosen tab highlighted.
        m_graphicsTab.SetTrigger("Highlighted");
        m_audioTab.SetTrigger("Normal");
        m_inputTab.SetTrigger("Normal");

        // A ScrollRect scrolls only its content rect, so it must be repointed whenever the active
        // panel changes.
        m_scrollView.content = m_graphicsContent;
    }

	public void SetAudioContent()
    {
        m_graphicsContent.gameObject.SetActive(false);
        m_inputContent.gameObject.SetActive(false);
        m_audioContent.gameObject.SetActive(true);

		m_graphicsTab.SetTrigger("Normal");
		m_audioTab.SetTrigger("Highlighted");
		m_inputTab.SetTrigger("Normal");

		m_scrollView.content = m_audioContent;
    }

	public void SetInputContent()
    {
        m_graphicsContent.gameObject.SetActive(false);
        m_audioContent.gameObject.SetActive(false);
        m_inputContent.gameObject.SetActive(true);

		m_graphicsTab.SetTrigger("Normal");
		m_audioTab.SetTrigger("Normal");
		m_inputTab.SetTrigger("Highlighted");

		m_scrollView.content = m_inputContent;
    }

    public void SaveChanges()
    {
		// Outside the editor, this applies changes and clears the open flag on all three panels.
		// In the editor the whole block is skipped, so the flags stay set and the next open keeps
		// the old saved values.
		if (!Application.isEditor) {
			// Each content object must carry the matching options component, or GetComponent
			// returns null and the call throws.
			m_graphicsContent.GetComponent<GraphicsOptions> ().ApplyChanges ();
			m_graphicsContent.GetComponent<GraphicsOptions> ().SetOptionsOpen (false);
			m_audioContent.GetComponent<AudioOptions> ().ApplyChanges ();
			m_audioContent.GetComponent<AudioOptions> ().SetOptionsOpen (false);
			m_inputContent.GetComponent<InputOptions> ().ApplyChanges ();
			m_inputContent.GetComponent<InputOptions> ().SetOptionsOpen (false);
		}

        // The search starts at the parent and walks up, so CloseOptionsMenu is called on MainMenu
        // or on any other ancestor component that defines it.
        transform.parent.SendMessageUpwards("CloseOptionsMenu");    // Close the Options Panel via the Main Menu...
    }

    public void CancelChanges()
    {
		// Clearing each open flag makes the panel's next OnEnable read fresh settings.
		m_graphicsContent.GetComponent<GraphicsOptions> ().CancelChanges ();
		m_graphicsContent.GetComponent<GraphicsOptions> ().SetOptionsOpen (false);
		m_audioContent.GetComponent<AudioOptions> ().CancelChanges (); // Cancel on all three content panels to make sure that no changes will be applied when another tab is opened...
		m_audioContent.GetComponent<AudioOptions> ().SetOptionsOpen (false);
		m_inputContent.GetComponent<InputOptions> ().CancelChanges ();
		m_inputContent.GetComponent<InputOptions> ().SetOptionsOpen (false);

        transform.parent.SendMessageUpwards("CloseOptionsMenu");    // Send the message upwards to the parent for closing the Options Menu...
    }
}
