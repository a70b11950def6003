/*
 * Starts loading the next level when any collider whose object or children carry a DroneController
 * enters this trigger.
 */
using UnityEngine;

public class EndNodeTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInChildren(typeof(DroneController)))
        {
            Debug.Log("drone hit end node");
            LevelManager.instance.StartLoadingNextLevel();
        }
    }
}
