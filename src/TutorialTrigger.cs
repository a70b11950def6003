/*
 * Trigger volume for one tutorial step. When an object tagged m_objectToTrigger enters, it
 * disables its own collider so it fires only once. It then shows its text through TutorialManager,
 * or hands its index to the assigned TutorialScriptables when m_textOnly is off.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    [SerializeField] TutorialScriptables m_scriptable;
    /// <summary>
    /// Set by TutorialManager.Start to this trigger's position in its tutorial array; it stays 0 if
    /// that never happens.
    /// </summary>
    int m_managerIndex;
    public int managerIndex { get { return m_managerIndex; } set { m_managerIndex = value; } }

    TutorialManager m_manager;

    [SerializeField] string m_objectToTrigger = "Player";
    [SerializeField] bool m_textOnly = true;

    void Start()
    {
        m_manager = FindObjectOfType<TutorialManager>();
    }
    
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == m_objectToTrigger)
        {
            GetComponent<Collider>().enabled = false;

            if (m_textOnly)
                m_manager.DisplayTutorialText(m_managerIndex);
            else
                m_scriptable.TriggerTutorialAction(m_managerIndex);            
        }
    }        
}
