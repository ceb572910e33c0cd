/*
 * Sequences the storm zone shrink steps. Start offsets the centre point randomly within plus or
 * minus maxValueForRandom on x and z. The controller coroutine then waits for shouldStartStormEye
 * and shows the shield after startTime. On the Photon master client it repeatedly calls
 * startDecreasingRadius, lowering startRadius by iterationDecrease each step.
 */
using JalriTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// Controll storm eye radius sirnk and spwan shield mesh
public class StormEyeController : MonoBehaviour {
    public AreaChange changeArea;

    public bool startedWorking;

    public float startRadius = 160f;

    public float decreaseSpeed = 0.1f;

    public float iterationDecrease = 20f;
    public float startTime = 1f;
    public float waitTime = 1f;
    public float maxValueForRandom = 30f;
    void Start()
    {
        float m_forPosX = Random.Range(-1 * maxValueForRandom, maxValueForRandom);
        float m_forPosZ = Random.Range(-1 * maxValueForRandom, maxValueForRandom);
        // The random values are swapped between x and z, but both share one range, so the spread
        // is the same.
        changeArea.centrePoint.localPosition = new Vector3(m_forPosZ, changeArea.centrePoint.localPosition.y, m_forPosX);
        StartCoroutine(controller());
    }

    // controller for logic
    IEnumerator controller()
    {
        
        while (!GameConstants.shouldStartStormEye)
        {
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(startTime);
        changeArea.stormShield.SetActive(true);

        while (!PhotonNetwork.isMasterClient)
        {
            // Until this client is master, it copies AreaChange's radius once a second, so a
            // client that becomes master continues from that value.
            startRadius = changeArea.startRadius;
            yield return new WaitForSeconds(1f);
        }
        startedWorking = true;
        changeArea.startAllTimer = true;
        // 160 with steps of 20 gives eight calls, at 160, 140, down to 20, before startRadius
        // reaches 0.
        while (startRadius > 0)
        {
            // A new step is issued only after AreaChange clears startDecreasing at the end of a
            // shrink; until then it polls once a second.
            if (!changeArea.startDecreasing)
            {
                changeArea.startDecreasingRadius(startRadius, decreaseSpeed, iterationDecrease);
                startRadius-= iterationDecrease;
                yield return new WaitForSeconds(waitTime);// redius shrining time decrease start here
            }
            else
            {
                yield return new WaitForSeconds(1f);// waiting for storm eye pause time to complete
            }
        }
    }
}
