/*
 * Runs a slow-motion effect. StartEffect drops timeScale and audio pitch to 0.1 and fades the
 * sprite's alpha up and back down; StopEffect restores speed 1 and clears the sprite. The effect
 * lasts as long as the budget held in timeSlow, which Update spends in scaled time.
 */
using UnityEngine;

public class TimeTriggerUI : MonoBehaviour
{
    private SpriteRenderer sprite;
    private bool up = false;
    private bool down = false;
    private float current = 0.0f;
    private float speed;

    private Color tColor;

    private float timeSlow = 0.0f;

    void Start()
    {
        sprite = transform.GetComponent<SpriteRenderer>();
        current = 0.0f;
        speed = 0.2f;
        up = false;
        down = false;
        tColor = sprite.material.color;
        SetAlpha(0);
    }

	void Update()
    {
        if(Time.timeScale != 1)
        {
            // deltaTime is scaled, so at timeScale 0.1 each real second removes 0.1 from the
            // budget.
            timeSlow -= Time.deltaTime;

            if(timeSlow <= 0)
            {
                StopEffect();
            }
        }

        if(up)
        {
            // Alpha rises to 1, fully opaque, over the first half of the budget and falls back
            // over the second.
            if(current < 1.0f)
            {
                current += speed * Time.deltaTime;
            }
            else
            {
                up = false;
                down = true;
            }
        }

        if(down)
        {
            if(current > 0.0f)
            {
                current -= speed * Time.deltaTime;
            }
            else
            {
                StopEffect();
            }
        }

        if(down || up)
        {
            SetAlpha(current);
        }
    }

    public void AddSlowTime()
    {
        // Each call adds 0.3 scaled seconds, which at timeScale 0.1 is 3 real seconds.
        timeSlow += 0.3f;
    }

    private void SetAlpha(float alpha)
    {
        tColor.a = alpha;
        sprite.material.color = tColor;
    }

    public void StopEffect()
    {
        up = false;
        down = false;
        current = 0.0f;
        SetAlpha(0);

        Time.timeScale = 1;
        SetSoundsSpeed(1);
    }

    private void SetSoundsSpeed(float speed)
    {
       // Every active AudioSource found gets the pitch, so sounds slow down together with time.
       AudioSource[] objects = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
       if (objects != null)
       {
           foreach (AudioSource o in objects)
           {
               o.pitch = speed;
           }
       }
    }

    public void StartEffect(float time)
    {
        Time.timeScale = 0.1f;
        // The fade rate comes from the budget at this moment, so AddSlowTime calls must come
        // first: a budget of 0.6 gives speed 3.33, which reaches full alpha after 0.3 scaled
        // seconds.
        speed = 2f / timeSlow;
        up = true;
        SetSoundsSpeed(0.1f);
    }

    void OnDestroy()
    {
    }
}
