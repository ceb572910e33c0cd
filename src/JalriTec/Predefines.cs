using System;
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Physic materials shared by the characters.
    /// </summary>
    [Serializable]
    public class Predefines
    {
        public PhysicMaterial zeroFrictionMaterial;
    }
}
