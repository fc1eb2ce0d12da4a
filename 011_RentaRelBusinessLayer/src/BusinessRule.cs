using System;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A business rule that an object obeys or breaks, and the fields it concerns.
    /// </summary>
    [Serializable]
    public class BusinessRule
    {
        /// <summary>Initializes a new, obeyed rule.</summary>
        public BusinessRule()
        {
            this.AffectedFields = new string[0];
        }

        /// <summary>Initializes a new rule.</summary>
        /// <param name="key">Rule key, used as its error code.</param>
        /// <param name="isObeyed">Whether the rule is obeyed.</param>
        /// <param name="description">Text that describes the rule.</param>
        public BusinessRule(string key, bool isObeyed, string description)
            : this()
        {
            this.ErrorCode = key;
            this.IsBroken = !isObeyed;
            this.Description = description;
        }

        /// <summary>Gets or sets the code that identifies the rule.</summary>
        public string ErrorCode { get; set; }

        /// <summary>Gets or sets whether the rule is broken.</summary>
        public bool IsBroken { get; set; }

        /// <summary>Gets or sets the rule's description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the names of the fields the rule concerns.</summary>
        public string[] AffectedFields { get; set; }

        /// <summary>Gets or sets the object the rule was checked on.</summary>
        public object BusinessObject { get; set; }

        /// <summary>Adds a field to the affected fields.</summary>
        public void AddField(string fieldName)
        {
            List<string> fields = new List<string>(this.AffectedFields ?? new string[0]);
            fields.Add(fieldName);
            this.AffectedFields = fields.ToArray();
        }
    }
}
