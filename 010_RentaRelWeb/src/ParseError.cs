using System;
namespace RentaRel.Web
{
    /// <summary>
    /// Specifies a parse error scenario.
    /// </summary>
    [Serializable]
    public enum ParseError
    {
        /// <summary>
        /// No error.
        /// </summary>
        AllOk,
        /// <summary>
        /// Specifies a number that must be in integer format but is not.
        /// </summary>
        WrongIntegerFormat,

        /// <summary>
        /// Specifies a number that must be in floating point format but is not.
        /// </summary>
        WrongNumberFormat,

        /// <summary>
        /// Specifies a date item that must have certain format but does not.
        /// </summary>
        WrongDateFormat
    }
}
