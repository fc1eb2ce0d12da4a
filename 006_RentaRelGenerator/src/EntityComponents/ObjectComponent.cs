using System;
using System.Collections.Generic;
using System.Reflection;
using RentaRel.Core;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// An object of a .NET project as a template input component, named after its class. An
    /// entity's children are the fields of its table; any other object's children, and those of a
    /// class given without an object, are its public readable instance properties.
    /// </summary>
    public sealed class ObjectComponent : TemplateInputComponentBase
    {
        /// <param name="instance">The object, or null for the class alone (as listed before
        /// generation, when component variables are set).</param>
        public ObjectComponent(Type cls, object instance, ITemplateInputComponent parent)
            : base(cls.Name, cls, instance,
                instance is IEntity ? BizLayerComponentType.Entity : BizLayerComponentType.Object, parent)
        {
        }

        public override IEnumerable<ITemplateInputComponent> GetChildren()
        {
            List<ITemplateInputComponent> children = new List<ITemplateInputComponent>();
            IEntity entity = Instance as IEntity;
            if (entity != null)
            {
                foreach (IDbColumn column in entity.Table.Columns)
                {
                    children.Add(new MemberComponent(column.PropertyName, column.DataType, column, BizLayerComponentType.Field, this));
                }
                return children;
            }

            foreach (PropertyInfo property in Class.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers have parameters and no single value, so they are left out.
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    children.Add(new MemberComponent(property.Name, property.PropertyType, property, BizLayerComponentType.Property, this));
                }
            }
            return children;
        }
    }
}
