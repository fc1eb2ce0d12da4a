using System;

namespace RentaRel.Core
{
    /// <summary>
    /// The result of checking one field of an entity.
    /// </summary>
    [Serializable]
    public sealed class FieldError
    {
        /// <summary>
        /// Initializes the result of checking a field.
        /// </summary>
        /// <param name="column">The column of the field.</param>
        /// <param name="errorCode">What is wrong with the value; <see cref="FieldErrorCode.None"/> when nothing is.</param>
        /// <param name="value">The checked value.</param>
        public FieldError(IDbColumn column, FieldErrorCode errorCode, object value)
        {
            this.Column = column;
            this.ErrorCode = errorCode;
            this.Value = value;
        }

        /// <summary>The column of the field.</summary>
        public IDbColumn Column { get; private set; }

        /// <summary>What is wrong with the value.</summary>
        public FieldErrorCode ErrorCode { get; private set; }

        /// <summary>The checked value.</summary>
        public object Value { get; private set; }
    }
}
