using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    // Singleton used to access our inputs globally!
    private static InputManager s_instance;
    public static InputManager instance
    {
        get { return s_instance; }
    }

    [SerializeField]    // Inputs are stored in a serializable array so that they can be edited in the inspector.
    private InputKey[] m_inputs = new InputKey[Enum.GetNames(typeof(InputName)).Length];
    public InputKey[] inputs
    {
        get { return m_inputs; }
    }

    [SerializeField]    // Same with axes!
    private InputAxis[] m_axis = new InputAxis[Enum.GetNames(typeof(AxisName)).Length];
    public InputAxis[] axes
    {
        get { return m_axis; }
    }

    public static bool currentlyUsingController;
    public bool invertMouseXAxis = false;
    public bool invertMouseYAxis = false;

    private static bool[] m_inputAxesDown;
    private static bool[] m_inputAxesUp;    // A bool to track whether we should catch the Input Up for an axis.

    private void Awake()
    {
        // Set up the singleton...
        s_instance = this;

        // CATCH
        int numInputs = Enum.GetNames(typeof(InputName)).Length;
        if (m_inputs.Length > numInputs)
            Debug.LogError("Inputs array is longer than the number of possible defined inputs!");

        // Initialize input array...
        for (int i = 0; i < m_inputs.Length; i++)
        {
            m_inputs[i].currentKey = m_inputs[i].defaultKey;                // Set all inputs to their default values
            m_inputs[i].currentAxis = m_inputs[i].defaultContAxis;
            m_inputs[i].desiredAxisValue = m_inputs[i].defaultAxisValue;
        }

        // Initialize axes array...
        for (int i = 0; i < m_axis.Length; i++)
        {
            m_axis[i].assignedInput = m_axis[i].defaultInput;               // Set all axes to their default values
            m_axis[i].assignedContInput = m_axis[i].defaultContInput;
        }

        m_inputAxesDown = new bool[m_inputs.Length];
        m_inputAxesUp = new bool[m_inputs.Length];

        for (int i = 0; i < m_inputAxesUp.Length; i++)
            m_inputAxesUp[i] = true;
    }

    public static bool GetInput(InputName name)
    {
        int i = (int)name;

        if (Input.GetKey(s_instance.m_inputs[i].currentKey))    // If our key has been pressed, return true!
        {
            currentlyUsingController = false;
            return true;
        }
        else if (Input.GetAxisRaw(s_instance.m_inputs[i].currentAxis) != 0) // ...Otherwise if our controller axis has been used, return true!
        {
            currentlyUsingController = true;
            float desiredValue = s_instance.m_inputs[i].desiredAxisValue;

            if (desiredValue == 0)
                Debug.LogWarning("There's a desired axis value of zero somewhere in the Input Manager!");

            if (desiredValue < 0 && Input.GetAxisRaw(s_instance.m_inputs[i].currentAxis) <= desiredValue)
                return true;
            else if (desiredValue > 0 && Input.GetAxisRaw(s_instance.m_inputs[i].currentAxis) >= desiredValue)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    public static bool GetInputDown(InputName name)
    {
        int i = (int)name;

        if (Input.GetKeyDown(s_instance.m_inputs[i].currentKey))
        {
            currentlyUsingController = false;
            return true;
        }
        else if (Input.GetAxis(s_instance.m_inputs[i].currentAxis) != 0)
        {
            currentlyUsingController = true;
            if (m_inputAxesDown[i])
                return false;

            float desiredValue = s_instance.m_inputs[i].desiredAxisValue;

            if (desiredValue == 0)
                Debug.LogWarning("There's a desired axis value of zero somewhere in the Input Manager!");

            if (desiredValue < 0 && Input.GetAxis(s_instance.m_inputs[i].currentAxis) <= desiredValue)
            {
                m_inputAxesDown[i] = true;
                return true;
            }
            else if (desiredValue > 0 && Input.GetAxis(s_instance.m_inputs[i].currentAxis) >= desiredValue)
            {
                m_inputAxesDown[i] = true;
                return true;
            }
            else
            {
                m_inputAxesDown[i] = false;
                return false;
            }
        }
        else
        {
            m_inputAxesDown[i] = false;
            return false;
        }
    }

    public static bool GetInputUp(InputName name)
    {
        int i = (int)name;

        if (Input.GetKeyUp(s_instance.m_inputs[i].currentKey))
            return true;
        else if (Input.GetAxis(s_instance.m_inputs[i].currentAxis) == 0)
        {
            if (m_inputAxesUp[i])           // If we're not waiting for the axis to be reset, return false...
                return false;
            else
            {                               // Otherwise, return true, and set our current bool to true!
                m_inputAxesUp[i] = true;
                return true;
            }
        }
        else
        {                                   // While the axis is held, set this bool to false!
            m_inputAxesUp[i] = false;
            return false;
        }
    }

    public static float GetAxis(AxisName name)
    {
        int i = (int)name;

        // Check for axes that need to be inverted...
        if ((name == AxisName.LookHorizontal && s_instance.invertMouseXAxis) || (name == AxisName.LookVertical && s_instance.invertMouseYAxis))
        {
            if (Input.GetAxis(s_instance.m_axis[i].assignedContInput) != 0)
            {
                currentlyUsingController = true;
                return -Input.GetAxis(s_instance.m_axis[i].assignedContInput);
            }
            else
            {
                if (Input.GetAxis(s_instance.m_axis[i].assignedInput) != 0)
                    currentlyUsingController = false;

                return -Input.GetAxis(s_instance.m_axis[i].assignedInput);
            }
        }
        else
        {
            if (Input.GetAxis(s_instance.m_axis[i].assignedContInput) != 0)
            {
                currentlyUsingController = true;
                return Input.GetAxis(s_instance.m_axis[i].assignedContInput);
            }
            else
            {
                if (Input.GetAxis(s_instance.m_axis[i].assignedInput) != 0)
                    currentlyUsingController = false;

                return Input.GetAxis(s_instance.m_axis[i].assignedInput);
            }
        }
    }

    public static string GetInputName(string parsedText)
    {
        string[] names = Enum.GetNames(typeof(InputName));

        for (int i = 0; i < names.Length; i++)
        {
            if (parsedText == names[i])
            {
                string inputToName = currentlyUsingController ? s_instance.m_inputs[i].currentAxis : s_instance.m_inputs[i].currentKey.ToString();

                if (inputToName == "Mouse1")
                    inputToName = "Right Mouse Button";
                else if (inputToName == "Mouse0")
                    inputToName = "Left Mouse Button";
                else if (inputToName == "LeftShift")
                    inputToName = "Left Shift";

                return inputToName;
            }
        }

        return string.Empty;
    }
}


[Serializable]
public class InputKey
{
    public string           description;        // This is not used, but can be useful for naming the commands for an in-game menu guide.
    public KeyCode          defaultKey;
    public string           defaultContAxis;
    public float            defaultAxisValue;
    [HideInInspector]
    public KeyCode          currentKey;
    [HideInInspector]
    public string           currentAxis;
    [HideInInspector]
    public float            desiredAxisValue;
}

[Serializable]
public class InputAxis
{
    public string           description;        // This is not used, but can be useful for naming the commands for an in-game menu guide.
    public string           defaultInput;
    public string           defaultContInput;
    [HideInInspector]
    public string           assignedInput;
    [HideInInspector]
    public string           assignedContInput;
}
