/*
 * Loops the vocal clip for the object's whole life, first waiting a random 0.2 to 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class BotSFX : MonoBehaviour
{
    public AudioSource vocal;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(PlayVocals());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator PlayVocals()
    {
        yield return new WaitForSeconds(Random.Range(0.2f, 1.5f));
        while (true)
        {
            vocal.Play();
            // Each new play starts 1.1 to 2.1 s after the current clip's length has elapsed.
            yield return new WaitForSeconds(vocal.clip.length + Random.Range(1.1f, 2.1f));
        }
    }
}
