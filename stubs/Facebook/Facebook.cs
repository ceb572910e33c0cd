// Stand-in for the Facebook SDK's namespace Facebook.Unity: the game only imports it and calls nothing, so
// it holds one placeholder type for the `using` lines to compile.
namespace Facebook.Unity
{
    internal static class Placeholder { }
}
