using System;

namespace Northwind.BL
{
    /// <summary>
    /// Names the factory type that a business-object factory class wraps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FactoryWrapperAttribute : Attribute
    {
        public FactoryWrapperAttribute(Type wrappedFactoryType)
        {
            this.WrappedFactoryType = wrappedFactoryType;
        }

        /// <summary>The wrapped factory type.</summary>
        public Type WrappedFactoryType { get; private set; }
    }
}
