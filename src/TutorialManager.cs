/*
 * Holds tutorial texts and their trigger zones as set in the inspector, and shows or clears a text
 * on the HUD by index. Start writes each zone's array index into it, so a TutorialTrigger reports
 * that index back when entered.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    PlayerHUD m_hud;

    [System.Serializable]
    class TutorialSet
    {
        public TutorialTrigger triggerZone;
        public string tutorialText;
    }

    [SerializeField] TutorialSet[] m_tutorials = new TutorialSet[1];

    void Start()
    {
        //Assign indexes to the trigger zones
        for (int i = 0; i < m_tutorials.Length; i++)
            m_tutorials[i].triggerZone.managerIndex = i;

        m_hud = FindObjectOfType<PlayerHUD>();
    }

    public void DisplayTutorialText(int tutorialIndex)
    {
        // tutorialIndex must be within m_tutorials.
        m_hud.DisplayText(m_tutorials[tutorialIndex].tutorialText);        
    }

    public void RemoveTutorialText()
    {
        m_hud.DisplayText(string.Empty);
    }    
}
