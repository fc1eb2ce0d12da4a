using System;
using System.Text.RegularExpressions;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Provides validation methods.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Checks the <paramref name="val"/> string for minimum length.
        /// </summary>
        /// <param name="val">
        /// The original string.
        /// </param>
        /// <param name="minLength">
        /// Minimum length for given <paramref name="val"/> string. Use -1 to allow empty string (String.Empty).
        /// </param>
        public static bool CheckString(string val, int minLength)
        {
            // A null string always fails, whatever minLength is. A negative minLength accepts the
            // empty string.
            if (val == null)
                return false;
            if (val.Length >= minLength)
                return true;
            return false;
        }
        /// <summary>
        /// Checks the <paramref name="val"/> string for length and minimum length.
        /// </summary>
        /// <param name="val">
        /// The original string.
        /// </param>
        /// <param name="minLength">
        /// Minimum length for given <paramref name="val"/> string.
        /// </param>
        /// <param name="maxLength">
        /// Maximum length for given <paramref name="val"/> string.
        /// </param>
        public static bool CheckString(string val, int minLength, int maxLength)
        {
            if (val == null)
                return false;
            // Both bounds are inclusive. If minLength is greater than maxLength, every string
            // fails.
            if (val.Length >= minLength && val.Length <= maxLength)
                return true;
            return false;
        }
        /// <summary>
        /// Checks the <paramref name="val"/> string for applying given regular expression.
        /// </summary>
        /// <param name="val">
        /// The original string.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="regularExpression">
        /// Regular expresion that is applied to the <paramref name="val"/> string.
        /// </param>
        public static bool CheckString(string val, bool isNullable, Regex regularExpression)
        {
            // With isNullable true, null passes. Otherwise null fails. A null regular expression
            // accepts any non-null string.
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }
            else
            {
                if (regularExpression != null)
                {
                    if (!(regularExpression.IsMatch(val)))
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Checks the <paramref name="val"/> string applying minimum and maximum length and regular expression if given..
        /// </summary>
        /// <param name="val">
        /// The original string.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="acceptEmptyString">
        /// If false, a <paramref name="val"/> string equal to String.Empty is not accepted.
        /// </param>
        /// <param name="minLength">
        /// Minimum length of the <paramref name="val"/> parameter.
        /// </param>
        /// <param name="maxLength">
        /// Maximum length of the <paramref name="val"/> parameter. Use a negative value for no maximum. 
        /// </param>
        /// <param name="regularExpression">
        /// Regular expresion that is applied to the <paramref name="val"/> string.
        /// </param>
        public static bool CheckString(string val, bool isNullable, bool acceptEmptyString, int minLength, int maxLength, Regex regularExpression)
        {
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }
            else
            {
                // The empty-string check runs before the length checks. An empty string therefore
                // fails even when minLength is 0 or less.
                if (acceptEmptyString == false)
                {
                    if (val == String.Empty)
                        return false;
                }
                if (val.Length < minLength)
                    return false;
                // A negative maxLength disables the upper bound.
                if (maxLength >= 0)
                {
                    if (val.Length > maxLength)
                        return false;
                }
                if (regularExpression != null)
                {
                    if (!(regularExpression.IsMatch(val)))
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Only checks presence. When isNullable is true, every value, including null, passes.
        /// </summary>
        public static bool CheckInteger(int? val, bool isNullable)
        {
            if (isNullable == false)
            {
                if (val == null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is greater than or equal to minimum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        public static bool CheckInteger(int? val, bool isNullable, int minimumValue)
        {
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }
            
            // The bound is inclusive, so a value equal to minimumValue passes.
            if (val < minimumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is inclusive between minimum and maximum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        /// <param name="maximumValue">
        /// Maximum value that is allowed.
        /// </param>
        public static bool CheckInteger(int? val, bool isNullable, int minimumValue, int maximumValue)
        {
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }

            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        public static bool CheckInteger(int val, int minimumValue)
        {
            if (val < minimumValue)
                return false;
            return true;
        }
        public static bool CheckInteger(int val, int minimumValue, int maximumValue)
        {
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Checks that the <paramref name="val"/> is not null unless null is allowed.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        public static bool CheckRealNumber(double? val, bool isNullable)
        {
            if (isNullable == false)
            {
                if (val == null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is greater than or equal to zero.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="mustBePositive">
        /// If value is only allowed to be positive.
        /// </param>
        public static bool CheckRealNumber(double? val, bool isNullable, bool mustBePositive)
        {
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }

            // Zero passes when mustBePositive is true. Only values below zero are rejected.
            if (mustBePositive == true)
            {
                if (val < 0 && val != null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is inclusive between minimum and maximum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        /// <param name="maximumValue">
        /// Maximum value that is allowed.
        /// </param>
        public static bool CheckRealNumber(double? val, bool isNullable, int minimumValue, int maximumValue)
        {
            // The int bounds are promoted to double for the comparison, and both bounds are
            // inclusive.
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }

            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        public static bool CheckRealNumber(double val, bool mustBePositive)
        {
            if (mustBePositive == true)
            {
                if (val < 0)
                    return false;
            }
            return true;
        }
        public static bool CheckRealNumber(double val, double minimumValue, double maximumValue)
        {
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Checks that the <paramref name="val"/> is not null unless null is allowed.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        public static bool CheckRealNumber(decimal? val, bool isNullable)
        {
            if (isNullable == false)
            {
                if (val == null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is greater than or equal to zero.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="mustBePositive">
        /// If value is only allowed to be positive.
        /// </param>
        public static bool CheckRealNumber(decimal? val, bool isNullable, bool mustBePositive)
        {
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }

            if (mustBePositive == true)
            {
                if (val < 0 && val != null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is inclusive between minimum and maximum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        /// <param name="maximumValue">
        /// Maximum value that is allowed.
        /// </param>
        public static bool CheckRealNumber(decimal? val, bool isNullable, int minimumValue, int maximumValue)
        {
            // The int bounds are converted to decimal for the comparison, and both bounds are
            // inclusive.
            if (val == null)
            {
                if (isNullable == true)
                    return true;
                return false;
            }
            
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        public static bool CheckRealNumber(decimal val, bool mustBePositive)
        {
            if (mustBePositive == true)
            {
                if (val < 0)
                    return false;
            }
            return true;
        }
        public static bool CheckRealNumber(decimal val, decimal minimumValue, decimal maximumValue)
        {
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is greater than or equal to minimum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        public static bool CheckDate(DateTime val, DateTime minimumValue)
        {
            if (val < minimumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is inclusive between minimum and maximum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        /// <param name="maximumValue">
        /// Maximum value that is allowed.
        /// </param>
        public static bool CheckDate(DateTime val, DateTime minimumValue, DateTime maximumValue)
        {
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Only checks presence. When isNullable is true, every value, including null, passes.
        /// </summary>
        public static bool CheckDate(DateTime? val, bool isNullable)
        {
            if (isNullable == false)
            {
                if (val == null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is greater than or equal to minimum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        public static bool CheckDate(DateTime? val, bool isNullable, DateTime minimumValue)
        {
            // When isNullable is false and val is null, the lifted comparison below is false, so
            // null is rejected.
            if (isNullable == true)
            {
                if (val == null)
                    return true;
            }
            if (val >= minimumValue)
                return true;
            return false;
        }
        /// <summary>
        /// Checks if the <paramref name="val"/> is inclusive between minimum and maximum value.
        /// </summary>
        /// <param name="val">
        /// The original value.
        /// </param>
        /// <param name="isNullable">
        /// If is value null allowed.
        /// </param>
        /// <param name="minimumValue">
        /// Minimum value that is allowed.
        /// </param>
        /// <param name="maximumValue">
        /// Maximum value that is allowed.
        /// </param>
        public static bool CheckDate(DateTime? val, bool isNullable, DateTime minimumValue, DateTime maximumValue)
        {
            // Null returns isNullable directly. Otherwise both bounds are inclusive.
            if (val == null)
                return isNullable;
            if (val < minimumValue)
                return false;
            if (val > maximumValue)
                return false;
            return true;
        }
        /// <summary>
        /// Regular expressions for validating different strings.
        /// </summary>
        public static class RegularExpressions
        {
            /// <summary>
            /// Regular expression for validating email string.
            /// </summary>
            public static readonly Regex Email =
                new Regex(
                    @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$",
                    RegexOptions.Compiled);
            /// <summary>
            /// Regular expression for validating string containing from six to eight digits.
            /// </summary>
            public static Regex SixToEightDigits = new Regex("^[0-9]{6,8}$", RegexOptions.Compiled);
            /// <summary>
            /// Regular expression for validating string containing eight digits.
            /// </summary>
            public static Regex EightDigits = new Regex("^[0-9]{8}$", RegexOptions.Compiled);
            /// <summary>
            /// Regular expression for validating string containing nine digits.
            /// </summary>
            public static Regex NineDigits = new Regex("^[0-9]{9}$", RegexOptions.Compiled);
            /// <summary>
            /// Regular expression for validating string containing eleven digits.
            /// </summary>
            public static Regex ElevenDigits = new Regex("^[0-9]{11}$", RegexOptions.Compiled);
            /// <summary>
            /// Regular expression for validating string containing thirteen digits.
            /// </summary>
            public static Regex ThirteenDigits = new Regex("^[0-9]{13}$", RegexOptions.Compiled);
        }





        public static bool CheckEmail(string val, bool isNullable)
        {
            return CheckString(val, isNullable, Validator.RegularExpressions.Email);
        }

        /// <summary>
        /// An OIB must be exactly eleven digits and must pass the control-digit check. Null passes
        /// only when isNullable is true.
        /// </summary>
        public static bool CheckOib(string val, bool isNullable)
        {
            bool result = CheckString(val, isNullable, Validator.RegularExpressions.ElevenDigits);
            // The val null check keeps a nullable null from reaching CheckOibControlDigit, which
            // requires a non-null string.
            if (result && val != null)
            {
                return CheckOibControlDigit(val);
            }
            return result;
        }

        /// <summary>
        /// Checks the control digit of the sent OIB.
        /// </summary>
        /// <param name="oib">Oib number as string.</param>
        /// <remarks>The caller must ensure oib parameter is __not__ null.</remarks>
        /// <remarks>
        /// The control (11th) digit is calculated from the first ten digits using an iterative
        /// modulo 10 / modulo 11 algorithm. If the calculated digit is 10, the control digit is 0.
        /// </remarks>
        private static bool CheckOibControlDigit(string oib)
        {
            if (oib.Length != 11) return false;
            long test;
            if (!long.TryParse(oib, out test)) return false;
            // Runs the ISO 7064 MOD 11,10 scheme over the first ten digits. The running value
            // starts at 10 and stays in the range 1 to 10 before doubling.
            int mod = 10;
            int i;
            for (i = 0; i < 10; i++)
            {
                mod = mod + Convert.ToInt32(oib.Substring(i, 1));
                mod %= 10;
                // A zero remainder is replaced by 10 so that the doubling step never collapses to
                // zero.
                if (mod == 0) mod = 10;
                mod *= 2;
                mod %= 11;
            }
            // The running value after the loop is between 1 and 10, so a ranges from 1 to 10. A
            // result of 10 maps to check digit 0.
            int a = 11 - mod;
            if (a == 10) a = 0;
            return a == Convert.ToInt32(oib.Substring(10, 1));
        }

        /// <summary>
        /// Checks the format only, as thirteen digits. No check digit is verified.
        /// </summary>
        public static bool CheckJmbg(string val, bool isNullable)
        {
            return CheckString(val, isNullable, Validator.RegularExpressions.ThirteenDigits);
        }

        /// <summary>
        /// Checks the format only, as eight digits.
        /// </summary>
        public static bool CheckMb(string val, bool isNullable)
        {
            return CheckString(val, isNullable, Validator.RegularExpressions.EightDigits);
        }

        /// <summary>
        /// Checks the format only, as nine digits.
        /// </summary>
        public static bool CheckMbs(string val, bool isNullable)
        {
            return CheckString(val, isNullable, Validator.RegularExpressions.NineDigits);
        }
    }
}
