// Stand-in for PostSharp.Aspects.AdviceArgs (PostSharp): what every handler is told about the call.
namespace PostSharp.Aspects
{
    public class AdviceArgs
    {
        public AdviceArgs(object instance)
        {
            Instance = instance;
        }

        /// <summary>The object whose method runs, or null for a static method.</summary>
        public object Instance { get; set; }
    }
}
