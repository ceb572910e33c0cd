// Stand-in for the DOTween asset's namespace DG.Tweening: the game only imports it and calls nothing, so it
// holds one placeholder type for the `using` lines to compile.
namespace DG.Tweening
{
    internal static class Placeholder { }
}
