/*
 * When a Player-tagged object enters, sends OnPortTriggerable to every listed object and then
 * disables its own collider, so it fires once. When moveopposite is set, objects with an
 * EnvironmentVectorLerp have it toggled first.
 */
using UnityEngine;

public class PlayerDoorTrigger : MonoBehaviour
{
    [SerializeField] GameObject[] m_triggerableObjects;
    public bool moveopposite;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            for (int i = 0; i < m_triggerableObjects.Length; i++)
            {
                if(moveopposite && m_triggerableObjects[i].GetComponent<EnvironmentVectorLerp>() != null)
                {
                    m_triggerableObjects[i].GetComponent<EnvironmentVectorLerp>().ToggleMoveOpposite();
                }
                // SendMessage requires a receiver by default, so a listed object with no
                // OnPortTriggerable method logs an error.
                m_triggerableObjects[i].SendMessage("OnPortTriggerable");
            }
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }
}
