/*
 * Cleans up a particle effect once it finishes, by polling its ParticleSystem and then destroying
 * or deactivating the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Runs on each enable, so an object that was only deactivated starts polling again when it
        // is reused.
        StartCoroutine("CheckIfAlive");
    }
	
    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        while(ps != null)
        {
            // Liveness is checked every half second, so removal can lag the last particle by up to
            // 0.5 s.
            yield return new WaitForSeconds(0.5f);
            // Passing true also counts child particle systems, so the effect stays until all of
            // them finish.
            if(!ps.IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                    break;
                }
                else
				{
                    Destroy(this.gameObject);
                    break;
                }
            }
        }
    }
}
