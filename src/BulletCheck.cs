/*
 * Holds a body object reference and receives trigger-enter events without acting on them.
 */
using UnityEngine;
using JalriTec;

public class BulletCheck : MonoBehaviour
{
    public GameObject body;

    private void OnTriggerEnter(Collider col)
    {
    }
}
