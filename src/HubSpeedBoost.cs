/*
 * Multiplies the player's move speed by 1.2 when boosted and sets it back to 1 when this component
 * is disabled.
 */
using UnityEngine;

public class HubSpeedBoost : MonoBehaviour
{
    private PlayerMovement m_movement;

    private void Start()
    {
        m_movement = FindObjectOfType<PlayerMovement>();
    }

    public void StartBoost()
    {
        m_movement.AlterMoveSpeed(1.2f);
    }

    public void OnPortTriggerable()
    {
        StartBoost();
    }

    private void OnDisable()
    {
        m_movement.AlterMoveSpeed(1f);
    }
}
