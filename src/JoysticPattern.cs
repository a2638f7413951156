/*
 * Base for joystick tutorial patterns: StartPattern stores a completion callback and enables the
 * component, and subclasses fill in the hooks that show and check conditions. Update counts a help
 * timer down each frame. Once the timer is below zero, with showHelp set and no help showing, it
 * restarts the timer at timeToShowHelp and calls showCondition. stopPatern ends the pattern and
 * fires the stored callback.
 */
using UnityEngine;
using System;

public class JoysticPattern : MonoBehaviour
{
    public MoveController MoveController;
    
    protected Action endAction;
    protected bool showHelp;
    protected bool showingHelp;
    protected float timeToShowHelp;
    protected float timerToShowHelp;
    protected int condionalCounter;
    protected int currentConditionalToShow;

    void Awake()
    {
        timerToShowHelp = 0;
        condionalCounter = 0;
    }

    public virtual void StartPattern(Action _endAction)
    {
        endAction = _endAction;
        if (!enabled)
        {
            enabled = true;
        }
    }

	void Start ()
	{
        AfterStart();
    }

    protected virtual void AfterStart()
    {

    }
	
    void Update ()
    {
        // Awake starts the timer at zero, so help can appear after the first frame once a subclass
        // sets showHelp.
        if (timerToShowHelp < 0)
        {
            if (showHelp)
            {
                if (!showingHelp)
                {
                    timerToShowHelp = timeToShowHelp;
                    currentConditionalToShow = 0;
                    showingHelp = true;
                    showCondition();
                }
            }
        }

        timerToShowHelp -= Time.deltaTime;

        checkCurrentCondition();

        AfterUpdate();
    }

    protected virtual void AfterUpdate()
    {

    }

    protected virtual void showCondition()
    {
    }

    protected virtual void checkCurrentCondition()
    {

    }

    protected virtual void nextCondition()
    {
        timerToShowHelp = timeToShowHelp;
    }

    protected virtual void stopPatern()
    {
        // The component is disabled only when MoveController is assigned; endAction runs either
        // way.
        if (MoveController != null)
            if (enabled)
            {
                enabled = false;
            }

        if(endAction != null)
            endAction();
    }

}
