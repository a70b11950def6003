/*
 * Turns on exponential-squared scene fog and sets its color, density and the ambient sky color
 * from inspector values once, in Awake.
 */
using UnityEngine;

public class FogController : MonoBehaviour
{
    public float m_fogDensity;
    public Color m_fogColor;
    public Color m_ambientColor;

    private void Awake()
    {
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogColor = m_fogColor;
        RenderSettings.fogDensity = m_fogDensity;
        RenderSettings.ambientSkyColor = m_ambientColor;
    }
}
