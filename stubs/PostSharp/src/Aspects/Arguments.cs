// Stand-in for PostSharp.Aspects.Arguments (PostSharp): the arguments of the running method.
namespace PostSharp.Aspects
{
    public class Arguments
    {
        private readonly object[] values;

        public Arguments(object[] values)
        {
            this.values = values;
        }

        public object[] ToArray()
        {
            return (object[])values.Clone();
        }
    }
}
