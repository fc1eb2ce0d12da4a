/*
 * Converts between a bound control's string property and a typed field value. GetValue reads the
 * named property by reflection, trims it, and parses it as text, a long, a decimal or a date
 * through the formatter. It reports failure through a ParseError code and a null result rather
 * than by throwing. SetValue formats a value with the formatter and writes the string back through
 * the same reflection lookup.
 */
using System;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// binds a text box to whatever type it represents
    /// </summary>
    internal class TextualPropertyBinder : IControlPropertyBinder
    {
        /// <summary>
        /// When true, blank or whitespace-only input reads as null rather than as empty text; both
        /// constructors set it true.
        /// </summary>
        bool convertEmptyStringToNull;
        /// <summary>
        /// Lets integer fields accept decimal input that has no fractional part, such as 12.00.
        /// </summary>
        bool onErrorTryDecimalParserForIntegers;

        public TextualPropertyBinder()
        {			
            convertEmptyStringToNull = true;
        }

        public TextualPropertyBinder(bool onErrorTryDecimalParserForIntegers)
        {	
            convertEmptyStringToNull = true;
            this.onErrorTryDecimalParserForIntegers = onErrorTryDecimalParserForIntegers;
        }


        public object GetValue(IBoundControl control, string propertyName, System.Type dataType, IMessageFormatter formatter, out ParseError errorCode)
        {
            errorCode = ParseError.AllOk;
            // A property value that is not a string yields null through the as cast; null input
            // returns null with AllOk.
            PropertyInfo property = control.GetType().GetProperty(propertyName);
            string s = property.GetValue( control, null) as string;
            if (s == null)
                return null;
            s = s.Trim();
            if (convertEmptyStringToNull && s == "")
                return null;
            
            object val = null;
            
            // Get the native type
            if (TypeUtil.IsText(dataType))
            {
                val = s;
            }
            else if (TypeUtil.IsInteger(dataType))
            {
                val = NumberParser.ParseLong(s, formatter);                
                // If integer was not parsed, we should try to parse it using decimal parser
                if (val == null && onErrorTryDecimalParserForIntegers)
                {
                    Decimal? val2 = NumberParser.ParseDecimal(s, formatter);
                    
                    // verify if result is integer
                    if (val2 != null)
                    {
                        // Example: 42.0 truncates to 42, which is equal, so it becomes 42L; 42.5
                        // truncates to 42, which is unequal, so val stays null and
                        // WrongIntegerFormat is set. The range check keeps ToInt64 from
                        // overflowing.
                        Decimal trunc = Decimal.Truncate((Decimal)val2);
                        Boolean isInteger = (trunc == (Decimal)val2);
                        if (isInteger && trunc >= long.MinValue && trunc <= long.MaxValue)
                            val = Decimal.ToInt64(trunc);
                    }
                }

                if (val == null)
                    errorCode = ParseError.WrongIntegerFormat;
            }
            else if (TypeUtil.IsFloatingPointNumber(dataType))
            {
                val = NumberParser.ParseDecimal(s, formatter);
                if (val == null)
                    errorCode = ParseError.WrongNumberFormat;
            }
            else if (TypeUtil.IsDate(dataType))
            {
                try
                {
                    // The text must match the formatter's date format exactly; any exception from
                    // parsing becomes WrongDateFormat with a null result.
                    val = DateTime.ParseExact(s, formatter.DateFormat, formatter.DateProvider);
                }
                catch
                {
                    errorCode = ParseError.WrongDateFormat;
                }				
            }
            // A type that falls into none of these categories returns null with AllOk.
            return val;
        }


        public void SetValue(IBoundControl control, string propertyName, object val, IMessageFormatter formatter)
        {
            PropertyInfo property = control.GetType().GetProperty(propertyName);
            string s = formatter.Format(val);
            property.SetValue(control, s, null);
        }
    }
}
