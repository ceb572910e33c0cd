/*
 * Every frame, after rendering, casts a 20-unit ray along this object's forward and drives the
 * crosshair from the hit. A nearby NPC gets a lock-on marker above it; otherwise the crosshair
 * returns to defaultPos with a warning or white tint. The hit is published to GameConstants.Hit.
 * Trigger callbacks separately track an NPC punch target and InputManager.IsPunch, and the ray
 * loop drops the target once its Stats health is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class RaycasrController : MonoBehaviour {
    RaycastHit hit;
    Ray ray;
    public GameObject crossHair;
    public GameObject defaultPos;
    public SpriteRenderer crosshair;
    public Color enemyComingInRange;
    bool isPunching = false;
    GameObject playerPunchTarget;
    float distance;
	// Use this for initialization
	void Start () {
        StartCoroutine(DoRayCast());
    }

    // Update is called once per frame
    void Update () {
        
	}
    public IEnumerator DoRayCast()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Physics.Raycast(this.gameObject.transform.position, transform.forward, out hit, 20f))
            {
                // Measured to the hit object's origin, not the hit point.
                distance = Vector3.Distance(this.gameObject.transform.position, hit.collider.gameObject.transform.position);
                // Written only on a hit, so after a miss it still holds the last hit.
                GameConstants.Hit = hit;
                // Lock-on only under 8 units; an opponent 8 to 11 units away tints the crosshair as a
                // warning, and anything else is white.
                if (hit.collider.gameObject.tag.Equals("NPC")&& distance<8f)
                {
                    crossHair.SetActive(true);
                    Vector3 pos = hit.collider.gameObject.transform.position;
                    // The marker sits 1.5 units above the NPC's origin.
                    pos.y = pos.y + 1.5f;
                    crossHair.transform.position = pos;

                    crosshair.color = Color.red;
                    // Lock-on only happens under 8 units, so CrossHairScale always gives a scale
                    // of 2 here.
                    CrossHairScale(Vector3.Distance(this.gameObject.transform.position, hit.collider.gameObject.transform.position));
                }
                else
                {
                    crossHair.transform.localScale = defaultPos.transform.localScale;
                    crossHair.transform.position = defaultPos.transform.position;
                    // Exactly 8 or 11 units falls through to white.
                    if (hit.collider.gameObject.tag.Equals("NPC") && distance > 8 && distance < 11)
                    {
                        crosshair.color = enemyComingInRange;
                    }
                    else
                    {
                        crosshair.color = Color.white;
                    }
                }
            }
            else
            {
                crossHair.transform.localScale = defaultPos.transform.localScale;
                crossHair.transform.position = defaultPos.transform.position;
                crosshair.color = Color.white;
            }
            // Compares health to exactly zero and requires a Stats component on the target.
            if (playerPunchTarget != null && playerPunchTarget.GetComponent<JalriTec.Stats>().health == 0)
            {
                playerPunchTarget = null;
                isPunching = false;
            }
        }
    }
    public void CrossHairScale(float dis)
    {
        Vector3 scaleval = crossHair.transform.localScale;
        // Past 20 units the scale is a tenth of the distance (30 gives 3); otherwise it is 2. The
        // scale is applied on all three axes.
        if (dis > 20)
        {
            dis = dis / 10;
        }
        else
            dis = 2;
        scaleval.x = dis;
        scaleval.y = dis;
        scaleval.z = dis;
        crossHair.transform.localScale = scaleval;
    }
    public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag.Equals("NPC"))
        {
            // The first NPC to enter stays the target; later entries do not replace it but still
            // set IsPunch.
            if (playerPunchTarget == null)
            {
                playerPunchTarget = col.gameObject;
            }

            if (playerPunchTarget != null)
            {
                isPunching = true;
                InputManager.IsPunch = true;
                Debug.LogError("player start punching");
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag.Equals("NPC"))
        {
            // Any NPC leaving clears the target and punching, even if another NPC is still inside.
            playerPunchTarget = null;
            isPunching = false;
            InputManager.IsPunch = false;
            Debug.LogError("player stop punching");
        }
    }

}
