/*
 * Shows frame-rate statistics in a TextMesh on the same object. Each frame adds timeScale /
 * deltaTime to a sum. Once a second has built up, it averages those samples into the current FPS,
 * updates the minimum, the maximum and the mean of all per-second readings, and rewrites the text.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
    private int fps, maxFps, count, average;
    private float timer, accum = 0.0f;
    private float frames = 0;
    private long sum;
    private TextMesh guiText;

    #region Fields
    #region Private Fields

    /// <summary>
    /// Starts high so that the first reading replaces it.
    /// </summary>
    private int minFps = 10000;
    #endregion
    #endregion
    #region Methods
    
    #region Unity Methods
    
    
    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponent<TextMesh>() != null)
        {
            guiText = gameObject.GetComponent<TextMesh>();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (guiText != null)
        {
            timer += Time.deltaTime;
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            if (timer >= 1)
            {
                fps = (int)(accum / frames);

                if (fps < minFps)
                {
                    minFps = fps;
                }
                if (fps > maxFps)
                {
                    maxFps = fps;
                }
                count++;

                sum += fps;
                // Mean of the per-second readings; readings of 60 and 50 give 55.
                average = (int)(sum / (float)count);

                frames = 0;
                accum = 0.0f;
                // Subtracting 1 keeps the overshoot, so a timer of 1.02 carries 0.02 into the next
                // second.
                timer -= 1;
                guiText.text =
                    "FPS Info" + "\nCurrent FPS: " + fps + "\n" +
                    " Average FPS:" + average +
                    "\n" + " Min FPS:" + minFps +
                    "\n" + " Max FPS:" + maxFps;

            }
        }
    }

    
    #endregion
    #endregion
}
