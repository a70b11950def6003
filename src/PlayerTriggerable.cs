/*
 * Relays a trigger entry to a target object by SendMessage. A Player-tagged collider sends
 * OnPlayerTriggerable when m_playerTriggerable is true; a Drone-tagged one sends
 * OnDroneTriggerable when it is false.
 */
using UnityEngine;

public class PlayerTriggerable : MonoBehaviour {

    [Tooltip("Target object must have a script with function 'OnPlayerTriggerable'")]
    [SerializeField]
    private GameObject m_targetObject;

    [Tooltip("Whether or not object is triggered by the player or the drone")]
    [SerializeField]
    private bool m_playerTriggerable = true;

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && m_playerTriggerable)
        {
            // Disables its own collider before sending, so the message fires only once until the
            // collider is re-enabled.
            GetComponent<Collider>().enabled = false;
            m_targetObject.SendMessage("OnPlayerTriggerable");
        }
        else if(other.tag == "Drone" && !m_playerTriggerable)
        {
            GetComponent<Collider>().enabled = false;
            m_targetObject.SendMessage("OnDroneTriggerable");
        }
    }
}
