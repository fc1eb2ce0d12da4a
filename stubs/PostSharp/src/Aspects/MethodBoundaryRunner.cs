// Stand-in for the weaving PostSharp does at build time: the AspectInjector aspect that OnMethodBoundaryAspect
// injects. Each aspect wraps the next one, ordered by AspectPriority, and the innermost wraps the method body.
using System;
using System.Linq;
using System.Reflection;
using AspectInjector.Broker;

namespace PostSharp.Aspects
{
    [Aspect(Scope.Global)]
    public sealed class MethodBoundaryRunner
    {
        [Advice(Kind.Around)]
        public object Run(
            [Argument(Source.Triggers)] Attribute[] triggers,
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method)
        {
            OnMethodBoundaryAspect[] aspects = triggers.OfType<OnMethodBoundaryAspect>().OrderBy(a => a.AspectPriority).ToArray();
            var args = new MethodExecutionArgs(instance, method, new Arguments(arguments));
            Run(aspects, 0, args, () => target(arguments));
            return args.ReturnValue;
        }

        private static void Run(OnMethodBoundaryAspect[] aspects, int index, MethodExecutionArgs args, Func<object> body)
        {
            if (index == aspects.Length)
            {
                args.ReturnValue = body();
                return;
            }

            OnMethodBoundaryAspect aspect = aspects[index];
            // As with the real weaving, an aspect whose OnEntry throws gets neither OnException nor OnExit.
            aspect.OnEntry(args);
            try
            {
                // FlowBehavior.Return from OnEntry skips the inner aspects and the body; this aspect's OnExit still runs.
                if (args.FlowBehavior != FlowBehavior.Return)
                {
                    Run(aspects, index + 1, args, body);
                }
            }
            catch (Exception e)
            {
                args.Exception = e;
                args.FlowBehavior = FlowBehavior.Default;
                aspect.OnException(args);
                // Continue or Return swallow the exception, and the method returns ReturnValue.
                if (args.FlowBehavior != FlowBehavior.Continue && args.FlowBehavior != FlowBehavior.Return)
                {
                    throw;
                }
            }
            finally
            {
                aspect.OnExit(args);
            }
        }
    }
}
