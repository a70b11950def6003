/*
 * Checkpoint volume: entering it makes every KillZone found at Awake respawn the player here.
 */
using UnityEngine;

public class KillZoneRespawn : MonoBehaviour
{
    private KillZone[] m_kZone;

    private void Awake()
    {
        m_kZone = FindObjectsOfType<KillZone>();
    }

    private void OnTriggerEnter()
    {
        for (int i = 0; i < m_kZone.Length; i++)
        {
            m_kZone[i].SetCurrentZone(transform);
        }
    }
}
