/*
 * Stores the error text and the retry and cancel callbacks for one error screen; each button
 * handler takes its own callback, resets both callbacks to no-ops, and then runs the one it took.
 */
using System;
using UnityEngine;

public class ErrorScreenHandler : MonoBehaviour
{
    [SerializeField]
    private TextMesh errorTxt;
    
    /// <summary>
    /// Both callbacks start as no-op delegates, so a button press before any ShowErrorScreen call
    /// does nothing.
    /// </summary>
    private Action retryCall = () => { };
    private Action cancelCall = () => { };

    /// <summary>
    /// Only the retry callback is replaced here, so a cancel callback from an earlier
    /// three-argument call stays in place.
    /// </summary>
    public void ShowErrorScreen(string message, Action retryFunction)
    {
        errorTxt.text = message;
        retryCall = retryFunction;
    }

    public void ShowErrorScreen(string message, Action retryFunction, Action cancelFunction)
    {
        errorTxt.text = message;
        retryCall = retryFunction;
        cancelCall = cancelFunction;
    }

    /// <summary>
    /// Clears only the callbacks; the text is left unchanged.
    /// </summary>
    public void HideErrorScreen()
    {
        retryCall = () => { };
        cancelCall = () => { };
    }

    private void ErrorRetryPressed()
    {
        // Hides before running the callback, so a retry that shows a new error keeps the new
        // screen's callbacks.
        Action retry = retryCall;
        HideErrorScreen();
        retry();
    }

    public void CancelButtonPressed()
    {
        Action cancel = cancelCall;
        HideErrorScreen();
        // The three-argument overload can store a null cancel callback, so it is checked before
        // running.
        if (cancel != null)
        {
            cancel();
        }
    }

}
