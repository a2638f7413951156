/*
 * Flashes a GUIText when its text changes. The color tweens to highLightColor over showTime, and
 * after waitTime it tweens back to defaultColor over hideTime. textColor lets the tween animate
 * the color by name.
 */
using UnityEngine;

public class GUIHighLight : MonoBehaviour
{
	public GUIText textField;

	public float showTime = 0.3f;
	public float hideTime = 0.5f;

	public float waitTime = 1f;

	public Color defaultColor;
	public Color highLightColor;

	public Color textColor
	{
		get {
			return textField.color;
		}
		
		set{
			textField.color = value;
		}
	}

	private GoTween _tween = null;
	private float _timer;

	public void SetText(string txt)
	{
		if(textField.text != txt)
		{
			textField.text = txt;

			if(_tween!=null)
				_tween.complete();

			_tween = Go.to(this, showTime, new GoTweenConfig().colorProp("textColor", highLightColor, false));

			_timer = waitTime;
		}
	}

	void Update()
	{
		if(_timer>0)
		{
			_timer-=Time.deltaTime;
		}
		else if(_timer!=-1)
		{
			// -1 marks the fade back as started, so it runs once per text change.
			_timer = -1;

			if(_tween!=null)
				_tween.complete();

			_tween = Go.to(this, hideTime, new GoTweenConfig().colorProp("textColor", defaultColor, false));
		}
	}
}
