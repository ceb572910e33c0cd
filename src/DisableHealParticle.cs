using UnityEngine;


public class DisableHealParticle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Start runs once per component, so re-enabling the object does not re-arm this 3 s
        // deactivation.
        Invoke("DisableMe", 3f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DisableMe()
    {
        gameObject.SetActive(false);
    }
}
