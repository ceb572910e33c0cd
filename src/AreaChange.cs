/*
 * Runs a shrinking circular storm zone. Once startDecreasing is set, Update resets the shield to
 * startRadius at the centre point and starts decreaseSizeCo. That coroutine trims the shield's x
 * and z scale by decreaseSpeed every 0.1 seconds until it reaches decreaseLimit. While it runs,
 * two countdown coroutines drive the on-screen label and timer, red while shrinking and green
 * while resting. startDecreasingRadius is the entry point for each step, and isDecreasingSize
 * keeps Update from starting a second shrink while one is running.
 */
using JalriTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AreaChange : MonoBehaviour {
    [HideInInspector]
    public float radius;

    [HideInInspector]
    public float startRadius = 160;
    public float decreaseLimit = 150f;
    [HideInInspector]
    public float decreaseSpeed = 0.1f;
    public float decreaseTimer = 5;
    public float restTimer = 5;

    public Transform centrePoint;
    
    public GameObject stormShield;

    public GameObject borderPoint;
    public GameObject stormText;

    bool isDecreasingSize;
    public bool startDecreasing;

    public Text stormEyeInfo;
    public Text stormEyeTimer;
    
    public TransitionScale transitionScale;
    bool stormEyeShrink;

    public bool startAllTimer;

    public void startDecreasingRadius(float m_startRadius, float m_decreaseSpeed, float m_iterationDecrease)
    {
        startRadius = m_startRadius;
        decreaseSpeed = m_decreaseSpeed;
        // Target scale for this step: a start of 160 and an iteration of 20 give a limit of 140.
        decreaseLimit = startRadius - m_iterationDecrease;
        // Update polls this flag, so the shrink begins on the next frame.
        startDecreasing = true;
    }
	// Use this for initialization
	void Start () {
	}

    IEnumerator StormEyeShrinkTimer()
    {
        stormEyeShrink = true;
        // Counts 5 down once per second, but only while stormEyeShrink stays true.
        int timer = 5;
        stormEyeTimer.color = Color.red;
        transitionScale.enabled = true;
        stormEyeInfo.text = "Circle shrinking";
        stormEyeTimer.text = timer.ToString();
        while (timer > 0)
        {
            yield return new WaitForSeconds(1f);
            if (stormEyeShrink)
            {
                timer = timer - 1;
                stormEyeTimer.text = timer.ToString();
            }
        }
        yield return new WaitForEndOfFrame();
    }

    IEnumerator StormEyeRestTimer()
    {
        stormEyeShrink = false;
        // Counts 10 down and stops early as soon as a new shrink timer sets stormEyeShrink.
        int timer =10;
        stormEyeTimer.color = Color.green;
        transitionScale.enabled = false;
        stormEyeInfo.text = "Circle will shrink";
        stormEyeTimer.text = timer.ToString();
        while (timer > 0 && !stormEyeShrink)
        {
            yield return new WaitForSeconds(1f);
            if (!stormEyeShrink)
            {
                timer = timer - 1;
                stormEyeTimer.text = timer.ToString();
            }
        }
        yield return new WaitForEndOfFrame();
    }
    IEnumerator decreaseSizeCo()
    {
        stormEyeTimer.gameObject.SetActive(true);
        stormEyeInfo.gameObject.SetActive(true);
        isDecreasingSize = true;
        StartCoroutine(StormEyeShrinkTimer());
        // Only x is tested, but x and z drop together. From 160 to 140 at 0.1 per step, that is
        // 200 steps of 0.1 s, about 20 seconds.
        while (stormShield.transform.localScale.x > decreaseLimit)
        {
            yield return new WaitForSeconds(0.1f);
            stormShield.transform.localScale = new Vector3(stormShield.transform.localScale.x - decreaseSpeed, stormShield.transform.localScale.y, stormShield.transform.localScale.z- decreaseSpeed);
        }
        StartCoroutine(StormEyeRestTimer());
        // Clearing both flags lets Update accept the next startDecreasingRadius call.
        isDecreasingSize = false;
        startDecreasing = false;
    }


   
    void spawnShield()
    {
        // The scale is reset to startRadius at every step, so any small overshoot past the
        // previous limit is discarded; y is kept.
        stormShield.transform.localScale = new Vector3(startRadius, stormShield.transform.localScale.y, startRadius);
        stormShield.transform.position = centrePoint.position;
    }
    public void setCentrePointPos(Vector3 pos)
    {
        centrePoint.position = pos;
    }
    /// <summary>
    /// This coroutine and StartRestTimer alternate: startDecreasing is held true for decreaseTimer
    /// seconds, then released for restTimer seconds, then the cycle repeats.
    /// </summary>
    IEnumerator StartDecreaseTimer()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < decreaseTimer; i++)
        {
            startDecreasing = true;
            yield return new WaitForSeconds(1f);
        }
        startDecreasing = false;
        StartCoroutine(StartRestTimer());
    }

    IEnumerator StartRestTimer()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < restTimer; i++)
        {
            yield return new WaitForSeconds(1f);
        }
        StartCoroutine(StartDecreaseTimer());
    }
    void Update () {
        if (startDecreasing && !isDecreasingSize)
        {
            spawnShield();
            StartCoroutine(decreaseSizeCo());
        }
	}
    /// <summary>
    /// Waits one frame at a time until sandbox mode is on, then shows the storm text for one
    /// second. DisableStormText is called by name through Invoke, so renaming it breaks the call.
    /// </summary>
    IEnumerator StormEye()
    {
        while (!GameConstants.sandBoxMode)
        {
            yield return new WaitForEndOfFrame();
        }
        stormText.SetActive(true);
        Invoke("DisableStormText", 1f);
    }
    public void DisableStormText()
    {
        stormText.SetActive(false);
    }
}
