// Stand-in for the PostSharp.Aspects.Advices namespace (PostSharp): 017 names it in a using and takes nothing from it,
// so it holds only this placeholder, after the real namespace's attribute.
using System;

namespace PostSharp.Aspects.Advices
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class OnMethodEntryAdvice : Attribute
    {
    }
}
