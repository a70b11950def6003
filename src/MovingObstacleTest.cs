/*
 * Moves this object in local space with keypad keys 1 to 4 (right, left, up, down). Each held key
 * moves it a fixed m_moveSpeed per frame, not scaled by deltaTime, and held keys add together.
 */
using UnityEngine;

public class MovingObstacleTest : MonoBehaviour
{
    [SerializeField] float m_moveSpeed;

	void Update () 
    {
        if (Input.GetKey(KeyCode.Keypad1))
            transform.Translate(Vector3.right * m_moveSpeed);

        if (Input.GetKey(KeyCode.Keypad2))
            transform.Translate(Vector3.left * m_moveSpeed);

        if (Input.GetKey(KeyCode.Keypad3))
            transform.Translate(Vector3.up * m_moveSpeed);

        if (Input.GetKey(KeyCode.Keypad4))
            transform.Translate(Vector3.down * m_moveSpeed);
    }
}
