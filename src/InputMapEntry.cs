/*
 * Caches two Text labels: one on this object and one on the object of the first Button found under
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputMapEntry : MonoBehaviour
{
    internal Text inputLabel;
    internal Text inputKeyLabel;

    void Awake()
    {
        inputLabel = GetComponent<Text>();
        inputKeyLabel = GetComponentInChildren<Button>().GetComponent<Text>();
    }
}
