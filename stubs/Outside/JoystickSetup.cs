// Stand-in for the VR joystick SDK's setup screen (namespace Fibrum.Input), where the player binds
// joystick axes and buttons. It shows nothing: it keeps its title and the controls asked for, and
// knows whether it was started.
using System.Collections.Generic;
using UnityEngine;

namespace Fibrum.Input
{
    public class JoystickSetup : MonoBehaviour
    {
        /// <summary>
        /// One control the screen asks the player to bind: an axis (with the direction to push) or
        /// a button, with its prompt and picture.
        /// </summary>
        public class Control
        {
            public FibrumInput.Axis? Axis;
            public bool Positive;
            public FibrumInput.Button? Button;
            public string Prompt;
            public Texture2D Image;
        }

        private readonly List<Control> controls = new List<Control>();

        public string Title { get; private set; }
        public IReadOnlyList<Control> Controls => controls;
        public bool Started { get; private set; }

        public void ClearControls()
        {
            controls.Clear();
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Asks for an axis; positive tells which way the player is to push it.
        /// </summary>
        public void SetControl(FibrumInput.Axis axis, bool positive, string prompt, Texture2D image)
        {
            controls.Add(new Control { Axis = axis, Positive = positive, Prompt = prompt, Image = image });
        }

        public void SetControl(FibrumInput.Button button, string prompt, Texture2D image)
        {
            controls.Add(new Control { Button = button, Prompt = prompt, Image = image });
        }

        public void StartSetup()
        {
            Started = true;
            Debug.Log("Joystick setup started: " + Title + " (" + controls.Count + " controls)");
        }
    }
}
