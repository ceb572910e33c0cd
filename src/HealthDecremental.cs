/*
 * Applies storm damage to the player on a fixed interval. A coroutine started in Start wakes every
 * stayTime seconds. Once shouldStartStormEye is set, it damages the player by healthDamage
 * whenever isInRadius is false. isInRadius is written by the storm zone's trigger relay, and
 * setCamLight swaps the light colour and the warning sound's mute state to match.
 */
using JalriTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthDecremental : MonoBehaviour {
    public Color[] colors;
    public float stayTime = 1f;
    public float healthDamage = 5f;

    /// <summary>
    /// Starts true, so no damage is applied before the first trigger exit.
    /// </summary>
    public bool isInRadius = true;
    public Light dirLight;
    public NPCManager npcMngr;
    public AreaChange changeArea;
    public GameObject dangerEffact;
    public AudioSource stromEyeSource, stormSource;
    public GameObject playerObject;
    public AudioClip[] stormSounds;
	// Use this for initialization
	void Start () {
        playerObject = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(healthDecreaseCo());
    }
    IEnumerator healthDecreaseCo()
    {
        float distance = 0f;
        while (true)
        {
            // The player may not exist yet, so the lookup is retried, with a one-frame wait before
            // the rest of the pass.
            if(playerObject == null)
            {
                playerObject = GameObject.FindGameObjectWithTag("Player");
                yield return null;
            }
            if (playerObject != null && GameConstants.shouldStartStormEye)
            {
                if (!isInRadius)
                {
                    // The flag is set just above, so the warning sound plays on each damaging pass
                    // unless it is cleared in between.
                    GameConstants.stormEyeFlag = true;
                    stromEyeSource.mute = false;
                    
                    
                    PlayerAnimatorController playerAnimController = playerObject.GetComponent<PlayerAnimatorController>();
                    if (playerAnimController)
                    {
                        playerAnimController.stormEyeDecreaseHealth(healthDamage);
                        if (GameConstants.stormEyeFlag)
                        {
                            GameConstants.stormEyeFlag = false;
                            stromEyeSource.Play();
                        }
                    }
                    setCamLight(false);
                }
                else
                {
                    setCamLight(true);
                }
            }
            yield return new WaitForSeconds(stayTime);
        }
    }
    /// <summary>
    /// colors[0] is the outside colour and colors[1] the inside one, so at least two entries are
    /// needed. Unmuting happens only in the damage branch.
    /// </summary>
    public void setCamLight(bool isnormal)
    {
        if(isnormal)
        {
            dirLight.color = colors[1];
            stromEyeSource.mute = true;
        }
        else
        {
            dirLight.color = colors[0];
        }
    }
    /// <summary>
    /// stormSounds[0] is the enter sound and stormSounds[1] the exit sound, so at least two entries
    /// are needed.
    /// </summary>
    public void PlayEnterSound()
    {
        stormSource.PlayOneShot(stormSounds[0]);
    }
    public void PlayExitSound()
    {
        stormSource.PlayOneShot(stormSounds[1]);
    }
}
