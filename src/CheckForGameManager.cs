/*
 * Spawns the manager prefab on Awake when no GameManager instance exists yet.
 */
using UnityEngine;

public class CheckForGameManager : MonoBehaviour
{
    [SerializeField]
    GameObject managerObject;

    void Awake()
    {
        if (GameManager.instance == null)
        {
            Instantiate(managerObject);
        }
    }
}
