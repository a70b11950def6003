/*
 * Fills a resolution dropdown and fullscreen toggle from the current screen settings when enabled,
 * unless a flag marks the options as already open. The flag is set after filling and can be
 * cleared through SetOptionsOpen, so the next enable refreshes the controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsOptions : MonoBehaviour 
{
	bool m_optionsOpen;

	[SerializeField]
	Dropdown m_resolutionDrop;

	[SerializeField]
	Toggle m_fullScreen;
	int m_previousResolution;
	bool m_previousFullscreenEnabled;

	/// <summary>
	/// Skipping the refresh while open keeps choices the user has not yet applied.
	/// </summary>
	void OnEnable()
	{
		if(!m_optionsOpen)
		{
			GetCurrentSettings ();
		}
	}

	public void GetCurrentSettings()
	{
		// Sets capacity only, so option indices line up with Screen.resolutions indices.
		m_resolutionDrop.options = new System.Collections.Generic.List<Dropdown.OptionData> (Screen.resolutions.Length);

		//figure out what the current resolution is, display it.
		m_resolutionDrop.captionText.text = Screen.currentResolution.width + " x " + 
								Screen.currentResolution.height + " @ " + 
								Screen.currentResolution.refreshRate;

		for (int i = 0; i < Screen.resolutions.Length; i++)
		{
			//set the values in the dropdown
			Dropdown.OptionData _option = new Dropdown.OptionData ();
			_option.text = Screen.resolutions [i].width + " x " + 
							Screen.resolutions [i].height + " @ " + 
							Screen.resolutions [i].refreshRate;
			m_resolutionDrop.options.Add (_option);

			//set the value of the dropdown
			if (Screen.resolutions [i].height == Screen.currentResolution.height)
			{
				if (Screen.resolutions [i].width == Screen.currentResolution.width)
				{
					if (Screen.resolutions [i].refreshRate == Screen.currentResolution.refreshRate)
					{
						m_previousResolution = i;
						m_resolutionDrop.value = m_previousResolution;
					}
				}
			}
		}

		//figure out if fullscreen is enabled or not
		m_previousFullscreenEnabled = Screen.fullScreen;
		m_fullScreen.isOn = m_previousFullscreenEnabled;

		//We now know that the options are open
		m_optionsOpen = true;
	}

	public void UpdateScreenSettings()
	{
		// Relies on the index alignment built in GetCurrentSettings.
		Resolution _newResolution = Screen.resolutions [m_resolutionDrop.value];

		// In the editor nothing is applied.
		if (!Application.isEditor)
		{
			Screen.SetResolution (_newResolution.width, _newResolution.height, m_fullScreen.isOn, _newResolution.refreshRate);
		}
	}

	public void ApplyChanges()
	{

	}

	public void CancelChanges()
	{

	}

	public void SetOptionsOpen(bool isOpen)
	{
		m_optionsOpen = isOpen;
	}


}
