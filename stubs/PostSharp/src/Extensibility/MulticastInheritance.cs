// Stand-in for the PostSharp.Extensibility namespace (PostSharp): 017 names it in a using and takes nothing from it, so
// it holds only this placeholder, after the real namespace's enum.
namespace PostSharp.Extensibility
{
    public enum MulticastInheritance
    {
        None,
        Strict,
        Multicast,
    }
}
