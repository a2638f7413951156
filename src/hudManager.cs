/*
 * Updates ammo and health text and tweens their fill images. Every tween goes through animateTo,
 * which reuses one config and skips null targets, and the reload display starts its tween after a
 * delay through a coroutine.
 */
using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class serves as a High Level API for managing weapon-related HUD elements. 
/// Could be put into referenced PlayerHUD prefab, and access though PlayerHero instance.
/// </summary>
public class HUDManager : MonoBehaviour
{
    public Text AmmoText;
    public Image AmmoFill;

    public Text HealthText;
    public Image HealthFill;

    public GameObject AmmoHealthPanel;

    private float tweenLength = 0.5f;
    private GoTweenConfig tweenCfg = new GoTweenConfig();

    public void SetAmmo(int count, int clipSize)
    {
        if (AmmoText != null)
            AmmoText.text = string.Format("{0}/{1}", count, clipSize);
        // The extra 0.01 keeps a sliver visible when empty: 0 of 17 targets 0.01, and 17 of 17
        // targets 1.01, which fillAmount clamps to 1.
        animateTo(AmmoFill, "fillAmount", count / (float)clipSize + 0.01f, tweenLength);
    }
    public void DisplayReload(float duration)
    {
        if (AmmoText != null)
            AmmoText.text = "R";
        // Waits one tween length, then fills over the rest, so a 2 second reload waits 0.5 seconds
        // and fills over 1.5.
        waitAndAnimateTo(tweenLength, AmmoFill, "fillAmount", 0.99f, duration - tweenLength);
    }
    public void SetHealth(int current, int max)
    {
        if (HealthText != null)
            HealthText.text = string.Format("{0}/{1}", current, max);
        animateTo(HealthFill, "fillAmount", current / (float)max + 0.01f, tweenLength);
    }

    public void SetAmmoHealthPanelActive(bool isActive)
    {
        AmmoHealthPanel.SetActive(isActive);
    }

    private void waitAndAnimateTo(float waitTime, object obj, string fieldName, float targetValue, float time)
    {
        StartCoroutine(doWaitAndAnimateTo(waitTime, obj, fieldName, targetValue, time));
    }

    System.Collections.IEnumerator doWaitAndAnimateTo(float waitTime, object obj, string fieldName, float targetValue, float time)
    {
        yield return new WaitForSeconds(waitTime);
        animateTo(obj, fieldName, targetValue, time);
    }

    private void animateTo(object obj, string fieldName, float targetValue, float time)
    {
        if (obj != null)
        {
            // Clearing first keeps properties from earlier calls out of this tween.
            tweenCfg.clearProperties();
            tweenCfg.addTweenProperty(new FloatTweenProperty(fieldName, targetValue, false));
            Go.to(obj, time, tweenCfg);
        }
    }
}
