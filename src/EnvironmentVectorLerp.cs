/*
 * Slides the object between its Awake position and a serialized target over m_moveTime seconds.
 * OnPortTriggerable starts a move toward whichever end ToggleMoveOpposite selects, and ResetObject
 * stops any move and snaps back to the start.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentVectorLerp : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_targetPosition;
    [SerializeField]
    private float m_moveTime = 5.0f;

    private Vector3 m_startingPosition;
    private bool m_moveOpposite;

    void Awake()
    {
        m_startingPosition = transform.position;
    }

    // Moves to the target position, or back to the start after ToggleMoveOpposite
    public void OnPortTriggerable()
    {
        // Stopping first keeps two lerps from fighting over the position.
        StopAllCoroutines();
        StartCoroutine(LerpObject(m_moveOpposite ? m_startingPosition : m_targetPosition));
    }

    public void ToggleMoveOpposite()
    {
        m_moveOpposite = !m_moveOpposite;
    }

    public void ResetObject()
    {
        StopAllCoroutines();
        transform.position = m_startingPosition;
    }

    private IEnumerator LerpObject(Vector3 destination)
    {
        // The move starts from the current position, so a move that interrupts another still takes
        // the full m_moveTime.
        Vector3 origin = transform.position;
        float timer = 0.0f;

        while (timer < m_moveTime)
        {
            transform.position = Vector3.Lerp(origin, destination, timer / m_moveTime);

            yield return null;

            timer += Time.deltaTime;
        }

        transform.position = destination;
    }
}
