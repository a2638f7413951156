// Stand-in for the VR joystick SDK's input class (FibrumInput): a plain device whose stick axes and
// buttons are what the host feeds in, the way engine input is fed. The joystick setup screen is
// Fibrum.Input.JoystickSetup.
using System.Collections.Generic;
using Fibrum.Input;
using UnityEngine;

public static class FibrumInput
{
    public enum Axis
    {
        Vertical1,
        Horizontal1
    }

    public enum Button
    {
        A,
        B
    }

    private static JoystickDevice device;

    /// <summary>
    /// The setup screen made by InitializeJoystickSetup; equals null before that and after the
    /// engine was reset.
    /// </summary>
    public static JoystickSetup joystickSetupGO { get; private set; }

    /// <summary>
    /// Makes the setup screen if there is none yet; true when a setup screen is there to use.
    /// </summary>
    public static bool InitializeJoystickSetup()
    {
        if (joystickSetupGO == null)
        {
            joystickSetupGO = SdkObject.Create<JoystickSetup>("JoystickSetup");
        }
        return joystickSetupGO != null;
    }

    /// <summary>
    /// The stick's position on that axis, -1 to 1, as the host set it; 0 when never set.
    /// </summary>
    public static float GetJoystickAxis(Axis axis)
    {
        float value;
        if (device != null && device.axes.TryGetValue(axis, out value))
        {
            return value;
        }
        return 0f;
    }

    /// <summary>
    /// True only in the frame after the host pressed the button (until the device's LateUpdate).
    /// </summary>
    public static bool GetJoystickButtonDown(Button button)
    {
        return device != null && device.down.Contains(button);
    }

    // Host API: feeds the device. The state lives on a hidden engine object, so EngineHost.Reset
    // clears it.

    /// <summary>
    /// Host: sets the stick's position on that axis (clamped to -1..1).
    /// </summary>
    public static void SetAxis(Axis axis, float value)
    {
        Device.axes[axis] = Mathf.Clamp(value, -1f, 1f);
    }

    /// <summary>
    /// Host: presses or releases a button; pressing a released button makes GetJoystickButtonDown
    /// true in the next frame.
    /// </summary>
    public static void SetButton(Button button, bool pressed)
    {
        JoystickDevice d = Device;
        if (pressed)
        {
            if (d.held.Add(button))
            {
                d.down.Add(button);
            }
        }
        else
        {
            // A press and release fed between two frames still counts as a press in the next one.
            d.held.Remove(button);
        }
    }

    private static JoystickDevice Device
    {
        get
        {
            if (device == null)
            {
                device = SdkObject.Create<JoystickDevice>("FibrumJoystick");
            }
            return device;
        }
    }

    /// <summary>
    /// The joystick's state; a button's down state ends with the frame's LateUpdate.
    /// </summary>
    internal class JoystickDevice : MonoBehaviour
    {
        internal Dictionary<Axis, float> axes = new Dictionary<Axis, float>();
        internal HashSet<Button> held = new HashSet<Button>();
        internal HashSet<Button> down = new HashSet<Button>();

        private void LateUpdate()
        {
            down.Clear();
        }
    }
}
