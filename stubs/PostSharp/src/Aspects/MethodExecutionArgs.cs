// Stand-in for PostSharp.Aspects.MethodExecutionArgs (PostSharp): one object per call, shared by the aspects of the
// method.
using System;
using System.Reflection;

namespace PostSharp.Aspects
{
    public class MethodExecutionArgs : AdviceArgs
    {
        public MethodExecutionArgs(object instance, MethodBase method, Arguments arguments)
            : base(instance)
        {
            Method = method;
            Arguments = arguments;
        }

        public MethodBase Method { get; set; }

        public Arguments Arguments { get; set; }

        /// <summary>What the method returns; an aspect that sets FlowBehavior.Return sets it too.</summary>
        public object ReturnValue { get; set; }

        public FlowBehavior FlowBehavior { get; set; }

        /// <summary>Free for the aspects to carry state from one handler to the next during the call.</summary>
        public object MethodExecutionTag { get; set; }

        /// <summary>What the method threw, in OnException.</summary>
        public Exception Exception { get; set; }
    }
}
