using System.Collections.Generic;

namespace RentaRel.Generator
{
    /// <summary>
    /// Stores component variable values in the project file: "prefix_ComponentVariableCount" and
    /// one "prefix_ComponentVariable_NN" entry per value, as "component|variable|value".
    /// </summary>
    internal static class ComponentVariableSettings
    {
        public static IDictionary<string, IDictionary<string, string>> Read(string keyPrefix, RentaRelSettings settings)
        {
            var result = new Dictionary<string, IDictionary<string, string>>();
            int count;
            int.TryParse(settings[keyPrefix + "_ComponentVariableCount"], out count);
            for (int i = 0; i < count; i++)
            {
                string[] parts = (settings[keyPrefix + "_ComponentVariable_" + i.ToString("D2")] ?? "").Split(new char[] { '|' }, 3);
                // An entry cut short (edited by hand) is skipped.
                if (parts.Length < 3)
                    continue;
                IDictionary<string, string> variables;
                if (!result.TryGetValue(parts[0], out variables))
                    result[parts[0]] = variables = new Dictionary<string, string>();
                variables[parts[1]] = parts[2];
            }
            return result;
        }

        /// <summary>
        /// Values left at their default (null) are not stored.
        /// </summary>
        public static void Write(string keyPrefix, RentaRelSettings settings, IDictionary<string, IDictionary<string, string>> allComponentVariables)
        {
            int count = 0;
            foreach (var component in allComponentVariables)
            {
                foreach (var variable in component.Value)
                {
                    if (variable.Value != null)
                        settings[keyPrefix + "_ComponentVariable_" + (count++).ToString("D2")] = component.Key + "|" + variable.Key + "|" + variable.Value;
                }
            }
            settings[keyPrefix + "_ComponentVariableCount"] = count.ToString();
        }
    }
}
