using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// Turns the array of objects given to single-file templates into an
    /// <see cref="ObjectArrayComponent"/>.
    /// </summary>
    public sealed class ObjectArrayComponentBuilder : ITemplateInputComponentBuilder
    {
        public ITemplateInputComponent Build(object instance)
        {
            return new ObjectArrayComponent((object[])instance);
        }

        public bool IsCompatibleItem(object instance)
        {
            return instance is object[];
        }
    }
}
