using System;
using System.Collections;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A list of business rules.
    /// </summary>
    [Serializable]
    public class BusinessRuleCollection : IEnumerable<BusinessRule>
    {
        private readonly List<BusinessRule> rules = new List<BusinessRule>();

        /// <summary>Initializes a new, empty collection.</summary>
        public BusinessRuleCollection()
        {
        }

        /// <summary>Initializes a new collection with one rule.</summary>
        public BusinessRuleCollection(BusinessRule rule)
        {
            Add(rule);
        }

        /// <summary>Adds a rule.</summary>
        public void Add(BusinessRule rule)
        {
            this.rules.Add(rule);
        }

        /// <summary>Adds all rules of another collection.</summary>
        public void Add(BusinessRuleCollection rules)
        {
            if (rules != null)
                this.rules.AddRange(rules.rules);
        }

        /// <summary>Gets the number of rules.</summary>
        public int Count
        {
            get { return this.rules.Count; }
        }

        /// <summary>Gets the rule at the index.</summary>
        public BusinessRule this[int index]
        {
            get { return this.rules[index]; }
        }

        /// <summary>Gets whether no rule is broken.</summary>
        public bool AllRulesAreObeyed
        {
            get { return !this.HasBrokenRules; }
        }

        /// <summary>Gets whether at least one rule is broken.</summary>
        public bool HasBrokenRules
        {
            get { return this.rules.Exists(rule => rule.IsBroken); }
        }

        /// <summary>Gets a new collection with the broken rules only.</summary>
        public BusinessRuleCollection GetBrokenRules()
        {
            return Filter(rule => rule.IsBroken);
        }

        /// <summary>Gets the rules that concern the field.</summary>
        public BusinessRuleCollection GetRulesForField(string fieldName, bool brokenRulesOnly)
        {
            return Filter(rule => (rule.IsBroken || !brokenRulesOnly) && rule.AffectedFields != null && Array.IndexOf(rule.AffectedFields, fieldName) >= 0);
        }

        /// <summary>Gets the rules that concern none of the handled fields.</summary>
        public BusinessRuleCollection GetUnhandledRules(string[] handledFields, bool brokenRulesOnly)
        {
            return Filter(rule => (rule.IsBroken || !brokenRulesOnly)
                && (rule.AffectedFields == null || !Array.Exists(rule.AffectedFields, field => Array.IndexOf(handledFields, field) >= 0)));
        }

        private BusinessRuleCollection Filter(Predicate<BusinessRule> match)
        {
            BusinessRuleCollection result = new BusinessRuleCollection();
            result.rules.AddRange(this.rules.FindAll(match));
            return result;
        }

        /// <summary>Gets the descriptions of the broken rules, one per line.</summary>
        public override string ToString()
        {
            return ToString(null);
        }

        /// <summary>Gets the descriptions of the broken rules, one per line.</summary>
        public string ToString(IMessageFormatter formatter)
        {
            List<string> descriptions = new List<string>();
            foreach (BusinessRule rule in this.rules)
            {
                if (rule.IsBroken)
                    descriptions.Add(rule.Description);
            }
            return string.Join(Environment.NewLine, descriptions.ToArray());
        }

        public IEnumerator<BusinessRule> GetEnumerator()
        {
            return this.rules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.rules.GetEnumerator();
        }
    }
}
