using System;

namespace Northwind.BL
{
    /// <summary>
    /// Names the entity descriptor type that a business-object descriptor class wraps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DescriptorWrapperAttribute : Attribute
    {
        public DescriptorWrapperAttribute(Type wrappedDescriptorType)
        {
            this.WrappedDescriptorType = wrappedDescriptorType;
        }

        /// <summary>The wrapped descriptor type.</summary>
        public Type WrappedDescriptorType { get; private set; }
    }
}
