/*
 * Singleton exposing the background music AudioSource; Start and Update do nothing.
 */
using UnityEngine;

public class BackgroundSound : SingeltonBase<BackgroundSound> {

    public AudioSource BGSound;

    private void Start()
    {
    }

    void Update()
    {

    }
}
