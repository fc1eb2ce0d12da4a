// Stand-in for PostSharp.Aspects.FlowBehavior (PostSharp): how the call goes on after a handler.
namespace PostSharp.Aspects
{
    public enum FlowBehavior
    {
        /// <summary>Go on as usual: run the method, rethrow its exception.</summary>
        Default = 0,

        /// <summary>In OnException: swallow the exception and return ReturnValue.</summary>
        Continue = 1,

        /// <summary>In OnEntry: skip the method and return ReturnValue; in OnException: as Continue.</summary>
        Return = 3,
    }
}
