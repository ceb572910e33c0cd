// Stand-in for the DoozyUI asset's namespace: the game only imports it and calls nothing, so it holds one
// placeholder type for the `using` lines to compile.
namespace DoozyUI
{
    internal static class Placeholder { }
}
