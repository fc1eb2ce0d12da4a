using System.Collections.Generic;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// All objects of a generation run, as given to single-file templates; each object is a child.
    /// </summary>
    public sealed class ObjectArrayComponent : TemplateInputComponentBase
    {
        public ObjectArrayComponent(object[] objects)
            : base("Objects", typeof(object[]), objects, BizLayerComponentType.ObjectArray, null)
        {
        }

        public override IEnumerable<ITemplateInputComponent> GetChildren()
        {
            List<ITemplateInputComponent> children = new List<ITemplateInputComponent>();
            foreach (object obj in (object[])Instance)
            {
                children.Add(new ObjectComponent(obj.GetType(), obj, this));
            }
            return children;
        }
    }
}
