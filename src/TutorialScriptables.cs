/*
 * Base class whose TriggerTutorialAction does nothing. Level tutorial scripts override it to react
 * to a trigger's index.
 */
using UnityEngine;

public class TutorialScriptables : MonoBehaviour 
{
    public virtual void TriggerTutorialAction(int tutorialIndex) { }
}
