using System;
using System.Collections.Generic;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// A property of an object or a field of an entity; it has no children.
    /// </summary>
    public sealed class MemberComponent : TemplateInputComponentBase
    {
        /// <param name="cls">Type of the member's value.</param>
        /// <param name="instance">The member's PropertyInfo or IDbColumn.</param>
        public MemberComponent(string name, Type cls, object instance, ComponentType type, ITemplateInputComponent parent)
            : base(name, cls, instance, type, parent)
        {
        }

        public override IEnumerable<ITemplateInputComponent> GetChildren()
        {
            return new ITemplateInputComponent[0];
        }
    }
}
