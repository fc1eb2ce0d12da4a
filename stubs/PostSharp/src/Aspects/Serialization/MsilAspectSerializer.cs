// Stand-in for the PostSharp.Aspects.Serialization namespace (PostSharp): 017 names it in a using and takes nothing
// from it, so it holds only this placeholder, after the real namespace's class.
namespace PostSharp.Aspects.Serialization
{
    public sealed class MsilAspectSerializer
    {
    }
}
