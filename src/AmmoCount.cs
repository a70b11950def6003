/*
 * Keeps a HUD ammo readout in step with the player's ammo, using a text count and a row of marker
 * images, one for each child of the marker container. Awake caches the parent HUD, the child Text
 * and its starting color, then collects the markers. UpdateAmmoCount redraws whichever of the two
 * displays is active. At zero ammo a help hint is scheduled three seconds later through Invoke; a
 * later update with ammo left cancels it and clears a hint already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoCount : MonoBehaviour 
{
    [SerializeField] Transform m_markerContainer;

    PlayerHUD m_hud;    
    Text m_ammoText;    

    [SerializeField] Color m_emptyColor = new Color(1f, 0.55f, 0f);
    bool m_isShowingHint; public bool isShowingHint { get { return m_isShowingHint; } }
    Color m_defaultClipColor;

    int m_currentAmmoCount;
    int m_totalAmmoCount;

    /// <summary>
    /// Filled once in child order, so index 0 is the container's first child.
    /// </summary>
    Image[] m_markerList;

    void Awake()
    {
        m_hud = GetComponentInParent<PlayerHUD>();
        m_ammoText = GetComponentInChildren<Text>();

        m_defaultClipColor = m_ammoText.color;

        GatherMarkers();
    }
    
    void GatherMarkers()
    {
        m_markerList = new Image[m_markerContainer.childCount];

        for (int i = 0; i < m_markerContainer.childCount; i++)
        {
            m_markerList[i] = m_markerContainer.GetChild(i).GetComponent<Image>();
        }
    }

    public void MakeCounterVisible(bool isVisible)
    {
        if(isVisible)
        {
            if (m_ammoText == null)
                m_ammoText = GetComponentInChildren<Text>();

            m_ammoText.enabled = true;
            m_markerContainer.gameObject.SetActive(true);
        }            
        else
        {
            if (m_ammoText == null)
                m_ammoText = GetComponentInChildren<Text>();

            m_ammoText.enabled = false;
            m_markerContainer.gameObject.SetActive(false);
        }        
    }

    public void UpdateAmmoCount(int ammoCount, int maxCount)
    {
        m_currentAmmoCount = ammoCount;
        m_totalAmmoCount = maxCount;

        if (m_ammoText.enabled)
        {
            m_ammoText.text = m_currentAmmoCount.ToString();

            if (ammoCount <= 0)
            {
                m_ammoText.color = m_emptyColor;
                // Invoke is by method name, and each empty-ammo update schedules another call;
                // CancelInvoke below clears every pending Invoke on this component.
                Invoke("DisplayHelpText", 3f);
            }
            else
            {
                m_ammoText.color = m_defaultClipColor;
                CancelInvoke();

                if (m_isShowingHint)
                    HideHelpText();
            }
        }

        // Skipped while MakeCounterVisible(false) has deactivated the container. Slots below
        // maxCount are shown and the rest hidden. Then markers from index total minus current
        // upward get the light color and the rest gray: with total 3 and current 1, only index 2
        // is lit, so spent shots gray out from the start of the row.
        if (m_markerContainer.gameObject.activeSelf)
        {
            //First enable/disable the appropriate number of marker slots for the starting ammo count
            for (int i = 0; i < m_markerList.Length; i++)
            {
                if (i < m_totalAmmoCount)
                    m_markerList[i].gameObject.SetActive(true);
                else
                    m_markerList[i].gameObject.SetActive(false);
            }
            
            //Then colour each marker in
            for (int i = m_markerList.Length - 1; i >= 0; i--)
            {
                //Markers currently used are coloured                
                if (i >= m_totalAmmoCount - m_currentAmmoCount)
                    m_markerList[i].color = new Color(0.78f, 1f, 1f);
                else
                    m_markerList[i].color = Color.gray;
            }
        }      
    }

    void DisplayHelpText()
    {
        m_hud.DisplayText("Press *Launch* to launch Mari. Press *Return* to retrieve used Waypoints.");
        // Lets the next update with ammo left know it must clear this hint.
        m_isShowingHint = true;
    }

    public void HideHelpText()
    {
        m_hud.DisplayText(string.Empty);
        m_isShowingHint = false;
    }
}
