using System;
using System.Runtime.Serialization;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Thrown when an operation breaks business rules.
    /// </summary>
    [Serializable]
    public class BrokenRuleException : Exception
    {
        /// <summary>Initializes a new instance with the broken rules.</summary>
        public BrokenRuleException(BusinessRuleCollection brokenRules)
            : base(brokenRules.ToString())
        {
            this.BrokenRules = brokenRules;
        }

        protected BrokenRuleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.BrokenRules = (BusinessRuleCollection)info.GetValue("BrokenRules", typeof(BusinessRuleCollection));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("BrokenRules", this.BrokenRules);
        }

        /// <summary>Gets the broken rules.</summary>
        public BusinessRuleCollection BrokenRules { get; private set; }
    }
}
