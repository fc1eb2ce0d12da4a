using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// Turns any object into an <see cref="ObjectComponent"/>; registered after the more specific
    /// builders.
    /// </summary>
    public sealed class ObjectComponentBuilder : ITemplateInputComponentBuilder
    {
        public ITemplateInputComponent Build(object instance)
        {
            return new ObjectComponent(instance.GetType(), instance, null);
        }

        public bool IsCompatibleItem(object instance)
        {
            return instance != null;
        }
    }
}
