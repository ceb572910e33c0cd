using System.Collections.Generic;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// The virtual controller of the local player: the HUD buttons set the action flags, the
    /// on-screen joystick writes the "Horizontal" and "Vertical" axes, and the local player's
    /// PlayerInputController reads both every frame.
    /// </summary>
    public static class InputManager
    {
        public class Axis
        {
            public string name;
            public float value;
        }

        public static bool IsParachute;
        public static bool IsGlide;
        public static bool IsDive;
        public static bool IsPunch;
        public static bool IsBlock;
        public static bool IsJump;
        public static bool IsDance;
        public static bool IsFiring;

        // The same list is handed out by getAllAxis, so readers see every later SetAxis.
        private static List<Axis> listOfAxis = new List<Axis>();

        public static void SetAxis(string name, float value)
        {
            foreach (Axis a in listOfAxis)
            {
                if (a.name.Equals(name))
                {
                    a.value = value;
                    return;
                }
            }
            Axis ax = new Axis();
            ax.name = name;
            ax.value = value;
            listOfAxis.Add(ax);
        }

        public static List<Axis> getAllAxis()
        {
            return listOfAxis;
        }
    }
}
