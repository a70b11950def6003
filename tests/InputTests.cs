/*
 * Drives the input layer with simulated keys and axes and checks what InputManager reports: held
 * state, one-frame down and up edges seen from a component's Update, controller axes that act as
 * keys, and look axes that dev keys invert.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
    // Reads Fire each frame, as the player's scripts do in Update.
    class FireReader : MonoBehaviour
    {
        /// <summary>
        /// Each counter rises by one for each press and release: holding Fire for two frames still
        /// gives one down.
        /// </summary>
        public int downs;
        public int ups;

        void Update()
        {
            downs += InputManager.GetInputDown(InputName.Fire) ? 1 : 0;
            ups += InputManager.GetInputUp(InputName.Fire) ? 1 : 0;
        }
    }

    public InputTests()
    {
        TestData.Boot(System.IO.TextWriter.Null);
        Engine.RunSeconds(0.2f);
    }

    [Fact]
    public void KeysAndControllerAxesDriveTheInputs()
    {
        FireReader reader = new GameObject("Reader").AddComponent<FireReader>();
        Engine.HoldKey(KeyCode.Mouse0);
        Engine.RunFrames(2);
        Assert.True(InputManager.GetInput(InputName.Fire));
        Engine.ReleaseKey(KeyCode.Mouse0);
        Engine.RunFrame();
        Assert.False(InputManager.GetInput(InputName.Fire));
        Assert.Equal(1, reader.downs);
        Assert.Equal(1, reader.ups);

        // A half pull of the trigger is not Fire; a full pull is, and returning it to 0 gives the
        // second down and up.
        Engine.SetAxis("Right Trigger", 0.5f);
        Engine.RunFrame();
        Assert.False(InputManager.GetInput(InputName.Fire));
        Engine.SetAxis("Right Trigger", 1f);
        Engine.RunFrames(2);
        Assert.True(InputManager.GetInput(InputName.Fire));
        Engine.SetAxis("Right Trigger", 0f);
        Engine.RunFrame();
        Assert.Equal(2, reader.downs);
        Assert.Equal(2, reader.ups);

        Engine.SetAxis("Left Stick Y", -1f);
        Assert.True(InputManager.GetInput(InputName.MoveForward));
        Assert.False(InputManager.GetInput(InputName.MoveBackward));
    }

    [Fact]
    public void DevKeysInvertTheLookAxes()
    {
        Engine.SetAxis("Mouse X", 2f);
        Engine.SetAxis("Mouse Y", -1f);
        Assert.Equal(2f, InputManager.GetAxis(AxisName.LookHorizontal));

        // Alpha7 flips LookHorizontal (2 becomes -2) and leaves LookVertical at the raw -1; Alpha8
        // then flips the vertical axis.
        Engine.PressKey(KeyCode.Alpha7);
        Engine.RunFrame();
        Assert.Equal(-2f, InputManager.GetAxis(AxisName.LookHorizontal));
        Assert.Equal(-1f, InputManager.GetAxis(AxisName.LookVertical));
        Engine.PressKey(KeyCode.Alpha8);
        Engine.RunFrame();
        Assert.Equal(1f, InputManager.GetAxis(AxisName.LookVertical));

        Engine.SetAxis("Right Stick X", 0.5f);
        // The result is -0.5, not -2.5, so the moved stick's value, still inverted, is what the
        // axis returns.
        Assert.Equal(-0.5f, InputManager.GetAxis(AxisName.LookHorizontal));
    }
}
