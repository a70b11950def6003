using System;
using UnityEngine;

[Serializable]
public class MouseLook
{
    public float XSensitivity = 2f;
    public float YSensitivity = 2f;

    private Quaternion m_characterTargetRot;
    private Quaternion m_cameraTargetRot;

    public void Init(Transform character, Transform camera)
    {
        m_characterTargetRot = character.localRotation;
        m_cameraTargetRot = camera.localRotation;
    }

    // Turns the character about its up axis and the camera about its right axis by the look axes
    public void LookRotation(Transform character, Transform camera)
    {
        float yRot = InputManager.GetAxis(AxisName.LookHorizontal) * XSensitivity;
        float xRot = InputManager.GetAxis(AxisName.LookVertical) * YSensitivity;

        m_characterTargetRot *= Quaternion.Euler(0f, yRot, 0f);
        m_cameraTargetRot *= Quaternion.Euler(-xRot, 0f, 0f);

        character.localRotation = m_characterTargetRot;
        camera.localRotation = m_cameraTargetRot;
    }
}
