// Stand-in for the CnControls asset's on-screen joystick, written from the game's calls: it holds the stick
// in the game's own InputManager axes "Horizontal" and "Vertical". It reads no touches: the host's `stick`
// command or a test moves it.
using UnityEngine;
using UnityStandardAssets.Utility;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        /// <summary>Holds the stick at (x, y), each within -1 to 1.</summary>
        public void Move(float x, float y)
        {
            InputManager.SetAxis("Horizontal", Mathf.Clamp(x, -1f, 1f));
            InputManager.SetAxis("Vertical", Mathf.Clamp(y, -1f, 1f));
        }

        /// <summary>Lets go of the stick: both axes back to 0.</summary>
        public void Reset()
        {
            Move(0, 0);
        }
    }
}
