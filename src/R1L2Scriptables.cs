using UnityEngine;

public class R1L2Scriptables : TutorialScriptables 
{
    [SerializeField] bool m_hasFired;
    [SerializeField] bool m_hasRetrieved;

    [SerializeField] bool m_tutorialActive;

    void Update()
    {
        if(m_tutorialActive)
        {
            if(m_hasFired)
            {
                m_tutorialActive = false;
                LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText();
            }
            else
            {
                if (InputManager.GetInputDown(InputName.Fire))
                    m_hasFired = true;
            }   
        }
    }
    
    public override void TriggerTutorialAction(int tutorialIndex)
    {
        if (tutorialIndex == 0) //Tutorial starter (really just sound)
        {
            m_tutorialActive = true;

            LevelManager.instance.GetComponent<TutorialManager>().DisplayTutorialText(0);
            FindObjectOfType<DroneController>().PlayVoiceClip(7); //intro voice clip
        }            
        else if (tutorialIndex == 1) //First pad-held step in config
            FindObjectOfType<DroneController>().PlayVoiceClip(6); //second voice clip
        else if (tutorialIndex == 2) //First bounce step in config
            FindObjectOfType<DroneController>().PlayVoiceClip(5); //third voice clip
        else if (tutorialIndex == 3) //first scriptable trigger (3rd switch)
            LevelManager.instance.GetComponent<TutorialManager>().RemoveTutorialText(); //Remove helper text
    }
}
