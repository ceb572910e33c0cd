// Stand-in for the FingerGestures asset's drag gesture (DragRecognizer with its OnGesture event, and
// DragGesture.DeltaMove), written from the game's calls. It reads no touches: the host's `drag` command or a
// test raises the gesture through RaiseDrag.
using System;
using UnityEngine;

public class DragGesture
{
    public Vector2 DeltaMove;
}

public class DragRecognizer : MonoBehaviour
{
    public event Action<DragGesture> OnGesture;

    /// <summary>A drag of deltaMove on an active, enabled recognizer raises OnGesture.</summary>
    public void RaiseDrag(Vector2 deltaMove)
    {
        if (isActiveAndEnabled && OnGesture != null) OnGesture(new DragGesture { DeltaMove = deltaMove });
    }
}
