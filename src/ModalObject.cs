/*
 * Two-button dialog that records which button was pressed; a caller fills in the text, polls
 * CheckForChoice each frame, and clears the text when done.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalObject : MonoBehaviour
{
    [SerializeField]
    Text m_title;
    public Text title
    {
        get { return m_title; }
        set { m_title = value; }
    }

    [SerializeField]
    Text m_body;
    public Text body
    {
        get { return m_body; }
        set { m_body = value; }
    }

    [SerializeField]
    Text m_buttonA;
    public Text buttonA
    {
        get { return m_buttonA; }
        set { m_buttonA = value; }
    }

    [SerializeField]
    Text m_buttonB;
    public Text buttonB
    {
        get { return m_buttonB; }
        set { m_buttonB = value; }
    }

    [SerializeField]
    AudioClip m_optionSelect;

    /// <summary>
    /// Declaration order fixes the values CheckForChoice returns: none is 0, optionA is 1, optionB
    /// is 2.
    /// </summary>
    private enum m_options
    {
        none,
        optionA,
        optionB
    }

    private m_options m_chosenOption;

    /// <summary>
    /// Resetting on enable means each showing of the dialog starts with no choice, so an earlier
    /// answer is not read again.
    /// </summary>
    void OnEnable()
    {
        m_chosenOption = m_options.none;
    }

    public int CheckForChoice()
    {
        return (int)m_chosenOption;
    }

    public void ChooseOptionA()
    {
        Audio.PlaySound(m_optionSelect);
        m_chosenOption = m_options.optionA;
    }

    public void ChooseOptionB()
    {
        Audio.PlaySound(m_optionSelect);
        m_chosenOption = m_options.optionB;
    }

    public void ClearText()
    {
        m_title.text = string.Empty;
        m_body.text = string.Empty;
        m_buttonA.text = string.Empty;
        m_buttonB.text = string.Empty;
    }
}
