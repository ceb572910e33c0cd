using UnityEngine;
using UnityEngine.UI;
using System;

public class FPS : MonoBehaviour
{
    public Text print;
    public String FPS_String = String.Empty;
    private float updateInterval = 0.5f;
    private float accum;    // FPS accumulated over the interval
    private int frames;     // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        Application.targetFrameRate = 60;
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Sums the instantaneous rate timeScale/deltaTime and averages it over the frames in the
        // window, e.g. 30 frames of 1/60 s show 60.00. With timeScale at 0 it reads 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            FPS_String = "FPS = " + (accum / frames).ToString("f2");
            // Any overshoot past 0.5 s is dropped rather than carried into the next window.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
            print.text = FPS_String;
        }
    }
}
