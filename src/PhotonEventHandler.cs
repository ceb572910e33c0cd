using System;

/// <summary>
/// Carries the matchmaking states from PhotonConnectionManager to whoever listens. A plain field, so that
/// listeners can test it against null.
/// </summary>
public static class PhotonEventHandler
{
    public static Action<string> myCallback;
}
