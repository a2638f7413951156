/*
 * Walks the user through ButtonsStack one entry at a time. Update scans joystick axes or buttons
 * for the current entry and records the first one used into result, then WaitTime pauses and moves
 * on. nextButton shows the entry's prompt and starts AxisUpDown, which blinks or shifts the
 * entry's picture until the stop flag is set. After the last entry, the bindings go to jController
 * and are saved; onStart is a separate path that runs the FibrumInput joystick setup instead.
 */
using UnityEngine;
using System.Collections;
using Fibrum.Input;
using System;
using System.Collections.Generic;

public class SettingsJoystickInput : MonoBehaviour {

    public SightSwitch sightSwitch;
    public JoysticController jController;
    public GameObject joysticVizual;
    public bool missAim;

    /// <summary>
    /// One binding step: the key to fill, whether an axis or a button is expected, how the prompt
    /// picture moves or highlights, and the recorded input name.
    /// </summary>
    [Serializable]
    public class StackButtonSettings
    {
        public JoysticController.buttonAndAxisKeys Button;
        public bool axis;
        public Vector3 MoveCoef;
        public GameObject picture;
        public string text;
        [NonSerialized]
        public Vector3 localPositionPicture;
        public string result;
    }

    public List<StackButtonSettings> ButtonsStack;

    public TextMesh text;
    private int currentIndex;
    /// <summary>
    /// True while a binding is being confirmed; it pauses the scan in Update and ends the current
    /// AxisUpDown loop.
    /// </summary>
    private bool stop;

    private Action up;
    private Action down;
    private bool changeUpDown;

    void Update()
    {
        if (!stop)
        {
            // The first joystick axis pushed past half way, or button pressed, binds the entry.
            StackButtonSettings entry = ButtonsStack[currentIndex];
            // Axes are tried as Axis1 to Axis28 and buttons as Button0 to Button19, so these names
            // must exist in the Input Manager; an axis counts once it is pushed past 0.5 in either
            // direction.
            for (int i = 0; i < (entry.axis ? 28 : 20); i++)
            {
                string inputName = entry.axis ? "Axis" + (i + 1) : "Button" + i;
                if (entry.axis ? Mathf.Abs(UnityEngine.Input.GetAxis(inputName)) > 0.5f : UnityEngine.Input.GetButtonDown(inputName))
                {
                    entry.result = inputName;
                    // WaitTime sets stop before its first yield, so scanning stops from the next
                    // frame and no second input overwrites result.
                    StartCoroutine(WaitTime());
                    break;
                }
            }
        }
    }

    public void onStart()
    {
        if (FibrumInput.InitializeJoystickSetup())
        {
            FibrumInput.joystickSetupGO.ClearControls();

            FibrumInput.joystickSetupGO.SetTitle("Setup joystick input");
            FibrumInput.joystickSetupGO.SetControl(FibrumInput.Axis.Vertical1, true, "FORWARD\nChoose joystick axis to move forward", null);
            FibrumInput.joystickSetupGO.SetControl(FibrumInput.Axis.Horizontal1, true, "RIGHT\nChose joystick axis to move right", null);
            FibrumInput.joystickSetupGO.SetControl(FibrumInput.Button.A, "Chose button for fire", null);

            FibrumInput.joystickSetupGO.StartSetup();
        }
    }

    private void nextButton()
    {
        if (ButtonsStack[currentIndex].axis)
        {
            up = () =>
            {
                ButtonsStack[currentIndex].picture.transform.localPosition += ButtonsStack[currentIndex].MoveCoef;
            };

            down = () =>
            {
                ButtonsStack[currentIndex].picture.transform.localPosition -= ButtonsStack[currentIndex].MoveCoef;
            };

            StartCoroutine(AxisUpDown());
        }
        else
        {
            up = () =>
            {
                ButtonsStack[currentIndex].picture.GetComponent<SpriteRenderer>().color = Color.red;
            };

            down = () =>
            {
                ButtonsStack[currentIndex].picture.GetComponent<SpriteRenderer>().color = Color.white;
            };

            StartCoroutine(AxisUpDown());
        }

        text.text = ButtonsStack[currentIndex].text;

        stop = false;
    }

    private IEnumerator WaitTime()
    {
        stop = true;

        text.text = "Ready to next button";

        yield return new WaitForSeconds(1.5f);

        currentIndex++;

        // With missAim, entries 2 and 3 are skipped and keep whatever result they already had,
        // which SaveButtons still stores.
        if(currentIndex == 2 && missAim)
        {
            currentIndex = 4;
        }
        if (currentIndex < ButtonsStack.Count)
        {
            if (ButtonsStack[currentIndex].axis)
            {
                // The rest position is kept so AxisUpDown can put the picture back when the entry
                // is done.
                ButtonsStack[currentIndex].localPositionPicture = ButtonsStack[currentIndex].picture.transform.localPosition;
            }
            nextButton();
        }
        else
        {
            text.text = "Finish";
            SaveButtons();
            joysticVizual.SetActive(false);
            sightSwitch.Active = false;
            currentIndex = 0;
        }
    }

    public void SaveButtons(){
        // Bindings are rebuilt from scratch, and two entries with the same Button make
        // Dictionary.Add throw.
        jController.inputButtonsAndAxis = new Dictionary<JoysticController.buttonAndAxisKeys, string>();
        foreach(StackButtonSettings but in ButtonsStack)
        {
            jController.inputButtonsAndAxis.Add(but.Button, but.result);
        }
        jController.Save();
    }

    private IEnumerator AxisUpDown()
    {
        // Every 0.1 s it calls up or down in turn and starts a fresh copy of itself. Once stop is
        // set, it resets the picture at currentIndex, which is still the entry just bound, because
        // WaitTime advances the index only after 1.5 s.
        yield return new WaitForSeconds(0.1f);
        if (!stop)
        {
            if (changeUpDown)
            {
                up();
            }
            else
            {
                down();
            }
            changeUpDown = !changeUpDown;
            StartCoroutine(AxisUpDown());
        }
        else
        {
            if (ButtonsStack[currentIndex].axis)
            {
                ButtonsStack[currentIndex].picture.transform.localPosition = ButtonsStack[currentIndex].localPositionPicture;
            }
            else
            {
                ButtonsStack[currentIndex].picture.GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }

}
