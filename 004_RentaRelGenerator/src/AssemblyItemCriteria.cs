using System;
using System.Collections.Generic;

namespace RentaRel.Generator
{
    /// <summary>
    /// Assembly search criteria.
    /// </summary>
    public class AssemblyItemCriteria : IAssemblyItemCriteria
    {
        /// <summary>
        /// Determines whether the specified type matches assembly search criteria.
        /// </summary>
        /// <param name="type">Type to check against search criteria.</param>
        /// <returns>True if type matches assembly seacrh criteria.</returns>
        public bool IsMatch(Type type)
        {
            // The cheapest rejection runs first: base class, then interfaces, and the custom
            // predicate only last.
            if (!IsSubClassCriteriaMatched(type))
                // Base class is specified but type does not implement it.
                return false;

            bool hasRequiredInterfaces = RequiredInterfaces != null && RequiredInterfaces.Length > 0;
            bool hasAlternativeInterfaces = AlternativeInterfaces != null && AlternativeInterfaces.Length > 0;
            // The interface list is built only when some interface rule exists, so types are not
            // reflected needlessly.
            if (hasRequiredInterfaces || hasAlternativeInterfaces)
            {
                // Get interfaces implemented by the type.
                List<string> implementedInterfaces = GetInterfaces(type);

                if (!ImplementsAllRequiredInterfaces(implementedInterfaces))
                    // Type does not implement one of required interfaces.
                    return false;

                if (!ImplementsOneOfAlternativeInterfaces(implementedInterfaces))
                    // Type does not implement any of alternative interfaces.
                    return false;
            }

            // The custom test sees only types that already passed every name rule.
            return AdditionalCriteria == null || AdditionalCriteria(type);
        }
        
        private bool IsSubClassCriteriaMatched(Type type)
        {
            // Null or empty means no base class rule, so every type passes.
            if (!string.IsNullOrEmpty(BaseClass))
            {
                List<string> classes = GetBaseClasses(type);
                // Matching is by simple Name, not FullName, so same-named classes in different
                // namespaces all count as matches.
                if (!classes.Contains(BaseClass))
                    return false;
            }
            return true;
        }

        private bool ImplementsAllRequiredInterfaces(List<string> interfacesImplementedByType)
        {
            // Null or empty means nothing is required; otherwise every listed name must appear.
            if (RequiredInterfaces != null && RequiredInterfaces.Length > 0)
            {
                foreach (string itf in RequiredInterfaces)
                    if (!interfacesImplementedByType.Contains(itf))
                        return false;
            }
            return true;
        }

        private bool ImplementsOneOfAlternativeInterfaces(List<string> interfacesImplementedByType)
        {
            // Unlike the required list, an empty alternative list passes everything instead of
            // matching nothing.
            if (AlternativeInterfaces == null || AlternativeInterfaces.Length == 0)
                return true;
            foreach (string itf in AlternativeInterfaces)
                if (interfacesImplementedByType.Contains(itf))
                    return true;
            return false;
        }

        // Gets base classes of a specified class.
        private static List<string> GetBaseClasses(Type subClass)
        {
            List<string> baseClasses = new List<string>();
            // The walk stops before object and excludes the type itself, so a class never matches
            // itself as its own base.
            for (Type baseType = subClass.BaseType; baseType != null && baseType != typeof(object); baseType = baseType.BaseType)
                baseClasses.Add(baseType.Name);
            return baseClasses;
        }

        // Gets interfaces implemented by the specified type.
        private static List<string> GetInterfaces(Type type)
        {
            List<string> itfs = new List<string>();
            // GetInterfaces also returns inherited interfaces; a generic interface name keeps its
            // arity suffix, such as IList`1.
            foreach (Type itf in type.GetInterfaces())
                itfs.Add(itf.Name);
            return itfs;
        }

        #region IAssemblyItemCriteria Members

        /// <summary>
        /// Gets or sets base class for types or null if any type is matched.
        /// </summary>
        public string BaseClass { get; set; }

        /// <summary>
        /// Gets or sets array of interface names that type must implement or null if any type is matched.
        /// </summary>
        public string[] RequiredInterfaces { get; set; }

        /// <summary>
        /// Gets or sets array of interface names, at least one of which type must implement or null any type is matched.
        /// </summary>
        public string[] AlternativeInterfaces { get; set; }

        /// <summary>
        /// Gets or sets delegate that determines additional search logic or null if no additional search criteria is required.
        /// </summary>
        public Predicate<Type> AdditionalCriteria { get; set; }

        #endregion
    }
}
