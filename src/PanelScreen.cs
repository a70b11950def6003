/*
 * Hides both sub-views whenever the panel is deactivated, so reopening shows neither until one is
 * switched on.
 */
using UnityEngine;

public class PanelScreen : MonoBehaviour
{
    public GameObject options;
    public GameObject credits;

    private void OnDisable()
    {
        options.SetActive(false);
        credits.SetActive(false);
    }
}
