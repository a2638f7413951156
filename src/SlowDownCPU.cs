/*
 * Measures frames per second over half-second windows and shows a button that toggles work. While
 * work is on, each frame casts count empty rays, and count grows by a tenth after each window
 * averaging above 25 fps.
 */
using UnityEngine;

public class SlowDownCPU : MonoBehaviour {

    private int count;
    public bool work=false;
    private bool changeWork=false;
    public float fps;
    float timeleft;	// Left time for current interval
    float accum = 0;	// FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float updateInterval;

    void Start()
    {
        count = 100;
        work = false;
        updateInterval = 0.5F;
        timeleft = updateInterval;
    }

    void Update()
    {
        if (work)
        {
            for (int i = count; i > 0; i--)
                Physics.Raycast(new Ray());
        }

        timeleft -= Time.deltaTime;
        // timeScale over deltaTime is this frame's rate; for example, 30 frames of 1/60 s average
        // to 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            fps = accum / frames;
            timeleft = updateInterval;
            accum=0;
            frames = 0;
            if (fps > 25 && work)
                count += count / 10;
        }

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 150, 100), "work -> "+!work))
        {
            work = !work;
        }
    }

}
