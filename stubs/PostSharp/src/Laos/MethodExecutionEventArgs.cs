// Stand-in for the PostSharp.Laos namespace (PostSharp's older aspect API): 017 names it in a using and takes nothing
// from it, so it holds only this placeholder, after the real namespace's class.
namespace PostSharp.Laos
{
    public sealed class MethodExecutionEventArgs
    {
    }
}
