using System;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Turns the field errors found by <see cref="IEntity.ValidateAllFields"/> into broken business rules
    /// that name the field by its caption.
    /// </summary>
    /// <remarks>
    /// A rule's error code is the key prefix, "_" and the name of the <see cref="FieldErrorCode"/>,
    /// e.g. "Orders_FieldError_NullNotAllowed". Its description is the text stored under that key
    /// in the text source, or else a built-in text; in both, {0} stands for the field's caption.
    /// The rule's affected field is the column's property name.
    /// </remarks>
    public class FieldErrorsToRulesConverter
    {
        private readonly string keyPrefix;
        private readonly ITextSource textSource;
        private readonly Dictionary<string, string> captions = new Dictionary<string, string>();

        /// <summary>Initializes a new instance of the FieldErrorsToRulesConverter class.</summary>
        /// <param name="keyPrefix">Prefix of the error codes and text keys, e.g. "Orders_FieldError".</param>
        /// <param name="textSource">Source of the descriptions. May be null; then the built-in texts are used.</param>
        public FieldErrorsToRulesConverter(string keyPrefix, ITextSource textSource)
        {
            this.keyPrefix = keyPrefix;
            this.textSource = textSource;
        }

        /// <summary>
        /// Sets the caption by which rules name the field. A field without caption is named by its property name.
        /// </summary>
        public void AddField(IDbColumn field, string caption)
        {
            this.captions[field.PropertyName] = caption;
        }

        /// <summary>
        /// Converts each error whose code is not <see cref="FieldErrorCode.None"/> to a broken rule.
        /// </summary>
        public BusinessRuleCollection ConvertMulti(IEnumerable<FieldError> errors)
        {
            BusinessRuleCollection rules = new BusinessRuleCollection();
            foreach (FieldError error in errors)
            {
                if (error.ErrorCode != FieldErrorCode.None)
                    rules.Add(Convert(error));
            }
            return rules;
        }

        private BusinessRule Convert(FieldError error)
        {
            string propertyName = error.Column.PropertyName;
            string caption;
            if (!this.captions.TryGetValue(propertyName, out caption) || string.IsNullOrEmpty(caption))
                caption = propertyName;

            string key = this.keyPrefix + "_" + error.ErrorCode;
            string text = (this.textSource != null) ? this.textSource.GetString(key) : null;
            if (string.IsNullOrEmpty(text))
                text = GetDefaultText(error.ErrorCode);

            BusinessRule rule = new BusinessRule(key, false, string.Format(text, caption));
            rule.AddField(propertyName);
            return rule;
        }

        private static string GetDefaultText(FieldErrorCode errorCode)
        {
            switch (errorCode)
            {
                case FieldErrorCode.NullNotAllowed:
                    return Messages.FieldErrorsToRulesConverter_NullNotAllowed;
                case FieldErrorCode.MaxLengthExceeded:
                    return Messages.FieldErrorsToRulesConverter_MaxLengthExceeded;
                case FieldErrorCode.ValueOutOfRange:
                    return Messages.FieldErrorsToRulesConverter_ValueOutOfRange;
                default:
                    return Messages.FieldErrorsToRulesConverter_ValueIsInvalid;
            }
        }
    }
}
