using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Stores the values of a template's variables in the project file, one
    /// "keyPrefix_Var_Name" entry per variable.
    /// </summary>
    internal static class TemplateVariableSettings
    {
        /// <summary>
        /// A variable without a saved value keeps its current value.
        /// </summary>
        public static void Read(string keyPrefix, RentaRelSettings settings, ITemplate template)
        {
            foreach (TemplateVariableInfo variable in template.Variables.Values)
            {
                string value = settings[keyPrefix + "_Var_" + variable.Name];
                if (value != null)
                    variable.Value = value;
            }
        }

        public static void Write(string keyPrefix, RentaRelSettings settings, ITemplate template)
        {
            foreach (TemplateVariableInfo variable in template.Variables.Values)
            {
                settings[keyPrefix + "_Var_" + variable.Name] = variable.Value;
            }
        }
    }
}
