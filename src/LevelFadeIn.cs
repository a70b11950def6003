/*
 * Fades the scene in through GameManager over m_fadeTime seconds when this object starts.
 */
using UnityEngine;

public class LevelFadeIn : MonoBehaviour 
{
    [SerializeField] float m_fadeTime = 0.5f;
	
    void Start()
    {
        GameManager.FadeIn(m_fadeTime);
    }
}
