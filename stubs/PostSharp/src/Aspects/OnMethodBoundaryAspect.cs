// Stand-in for PostSharp.Aspects.OnMethodBoundaryAspect (PostSharp): a method attribute whose handlers run around the
// method it marks. The weaving is AspectInjector's: the injection below is inherited by every derived attribute, and
// MethodBoundaryRunner calls the handlers.
using System;
using AspectInjector.Broker;

namespace PostSharp.Aspects
{
    [Serializable]
    [Injection(typeof(MethodBoundaryRunner), Inherited = true)]
    public abstract class OnMethodBoundaryAspect : Attribute
    {
        /// <summary>Order among the aspects of one method: the lower runs its OnEntry first and its OnExit last.</summary>
        public int AspectPriority { get; set; }

        public virtual void OnEntry(MethodExecutionArgs args)
        {
        }

        public virtual void OnExit(MethodExecutionArgs args)
        {
        }

        public virtual void OnException(MethodExecutionArgs args)
        {
        }
    }
}
