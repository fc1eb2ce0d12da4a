/*
 * Converts between a control's boolean property and two caller-chosen values. Reading maps the
 * control's true or false state to TrueValue or FalseValue, and writing turns a value back into a
 * bool by comparing it with TrueValue.
 */
using System;
using System.Reflection;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
 internal sealed class BooleanPropertyBinder : IControlPropertyBinder
 {
  #region Construction

  /// <summary>
  /// By default the control's state maps to the plain booleans true and false.
  /// </summary>
  public BooleanPropertyBinder() : this(true, false)
  {
  }

  public BooleanPropertyBinder(object trueValue, object falseValue)
  {
   TrueValue = trueValue;
   FalseValue = falseValue;
  }

  #endregion

  #region IControlPropertyBinder Members

  public object GetValue(IBoundControl control, string propertyName, Type dataType, IMessageFormatter formatter, out ParseError errorCode)
  {
   errorCode = ParseError.AllOk;
   PropertyInfo prop = control.GetType().GetProperty(propertyName);
   bool boolVal = (bool)prop.GetValue(control, null);
   // The error code is always AllOk here. The result is whichever configured value matches the
   // boolean read through reflection.
   object result = (boolVal ? trueValue : falseValue);
   return result;
 }

  public void SetValue(IBoundControl control, string propertyName, object val, IMessageFormatter formatter)
  {
   bool boolVal;
   if (val is bool)
   {
    boolVal = (bool)val;
   }
   else
   {
    // A non-bool value is compared as text with the string form of TrueValue, and any other value
    // sets false, including FalseValue and null. For example, with TrueValue "Y", "Y" gives true
    // and "N" gives false.
    boolVal = (Convert.ToString(val) == trueValueText);
   }
   PropertyInfo prop = control.GetType().GetProperty(propertyName);
   prop.SetValue(control, boolVal, null);
  }

  #endregion

  #region Public members

  public object TrueValue
  {
   get
   {
    return trueValue;
   }
   set
   {
    // A null value falls back to true. The cached text is refreshed so that SetValue compares
    // against the current value.
    trueValue = value ?? true;
    trueValueText = Convert.ToString(trueValue);
   }
  }

  public object FalseValue
  {
   get
   {
    return falseValue;
   }
   set
   {
    falseValue = value ?? false;
   }
  }

  #endregion

  #region Private members

  private object trueValue;
  private string trueValueText;
  private object falseValue;

  #endregion
 }
}
