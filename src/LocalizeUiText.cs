/*
 * Translates a UI Text when it starts, using the text set on the component as the lookup key.
 * initText keeps that key, so later calls from ReLocalizeAll translate from the original text, not
 * from the previous translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUItext : MonoBehaviour {

    public Localization.LocalizationBase localizationName;

    string initText;

    public void LocalizeProcess()
    {
        Localization localization = FindObjectOfType<Localization>();

        Text text = gameObject.GetComponent<Text>();
        text.text = localization.GetString(localizationName.ToString(), initText);
    }

	void Start () {
        initText = gameObject.GetComponent<Text>().text;
        LocalizeProcess();
	}
}
