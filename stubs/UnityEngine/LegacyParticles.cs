// Stand-in for Unity's legacy particle components (ParticleEmitter, ParticleAnimator), removed from later
// Unity versions: plain values, nothing is emitted. Unity is not available here.
namespace UnityEngine
{
    public class ParticleEmitter : Component { public bool emit = true; }
    public class ParticleAnimator : Component { public bool autodestruct; }
}
