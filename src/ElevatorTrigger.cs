/*
 * When a collider tagged Player enters, resets the EnvironmentVectorLerp on this object and then
 * triggers it through OnPortTriggerable.
 */
using UnityEngine;

public class ElevatorTrigger : MonoBehaviour
{
    EnvironmentVectorLerp elevatorObject;

    void Start()
    {
        elevatorObject = GetComponent<EnvironmentVectorLerp>();
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            elevatorObject.ResetObject();
            elevatorObject.OnPortTriggerable();
        }
    }
}
