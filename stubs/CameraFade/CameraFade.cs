// Stand-in for the CameraFade asset, written from the game's calls: StartFade eases the screen overlay
// colour to a new colour over game time; the colour is held, nothing is drawn.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Color currentColor = Color.clear;
    Color from, to;
    float duration, passed;
    bool fading;

    public void StartFade(Color newColor, float seconds)
    {
        from = currentColor;
        to = newColor;
        duration = seconds;
        passed = 0;
        fading = true;
    }

    void Update()
    {
        if (!fading) return;
        passed += Time.deltaTime;
        currentColor = duration > 0 ? Color.Lerp(from, to, passed / duration) : to;
        if (passed >= duration - 1e-4f) { currentColor = to; fading = false; }
    }
}
