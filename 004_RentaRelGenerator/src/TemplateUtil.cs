using System.Collections.Generic;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Template helpers for the user interface.
    /// </summary>
    internal static class TemplateUtil
    {
        /// <summary>
        /// The component variables that at least one template uses for at least one child of the
        /// given type, each name once (the first definition found wins).
        /// </summary>
        public static IList<TemplateComponentVariableDefinition> GetApplicableComponentVariablesForChildren(
            ITemplateInputComponent parent, ComponentType childType, IEnumerable<ITemplate> allTemplates)
        {
            List<TemplateComponentVariableDefinition> result = new List<TemplateComponentVariableDefinition>();
            if (parent == null || allTemplates == null)
            {
                return result;
            }

            foreach (ITemplate template in allTemplates)
            {
                // A template control without a loaded file contributes nothing.
                if (template == null)
                {
                    continue;
                }
                foreach (ITemplateInputComponent child in parent.GetChildren(childType))
                {
                    foreach (TemplateComponentVariableDefinition variable in template.GetComponentVariablesUsedFor(child))
                    {
                        if (!result.Exists(v => v.Name == variable.Name))
                        {
                            result.Add(variable);
                        }
                    }
                }
            }
            return result;
        }
    }
}
