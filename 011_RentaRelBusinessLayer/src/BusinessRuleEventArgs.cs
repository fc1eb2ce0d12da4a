using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Event data of an event about broken business rules.
    /// </summary>
    public class BusinessRuleEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance with the rules.</summary>
        public BusinessRuleEventArgs(BusinessRuleCollection rules)
        {
            this.Rules = rules;
        }

        /// <summary>Gets the rules.</summary>
        public BusinessRuleCollection Rules { get; private set; }
    }
}
