/*
 * Raises this object with Keypad1 and lowers it with Keypad2, at m_elevatorSpeed units per second,
 * between its starting height and m_maximumHeight.
 */
using UnityEngine;

public class ElevatorTest : MonoBehaviour
{
    [SerializeField] float m_elevatorSpeed;

    [SerializeField] float m_maximumHeight;
    [SerializeField] float m_minimumHeight;

    void Start()
    {
        // The serialized minimum is replaced by the start height.
        m_minimumHeight = transform.position.y;
    }

    void Update()
    {        
        // The limit is checked before moving, so one frame's step can carry it a little past
        // either bound. Keypad1 wins when both keys are held.
        if(Input.GetKey(KeyCode.Keypad1) && transform.position.y <= m_maximumHeight)
        {
            transform.Translate(Vector3.up * m_elevatorSpeed * Time.deltaTime);
        }
        else if(Input.GetKey(KeyCode.Keypad2) && transform.position.y >= m_minimumHeight)
        {
            transform.Translate(Vector3.down * m_elevatorSpeed * Time.deltaTime);
        }
    }
}
