/*
 * Binds business object properties to web controls and moves values in both directions. BindField
 * calls register FieldBinding entries in order. DisplayBusinessObject copies property and
 * satellite values into the controls, while PopulateBusinessObject reads the controls back through
 * per-control binders and reports parse failures as broken rules. ClearAllErrors and DisplayErrors
 * manage error text on control labels, binding labels and a shared main label. The formatter given
 * at construction is passed to every binder and to rule formatting.
 */
using System;
using System.Web.UI;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
 [Serializable]
 public sealed class BusinessObjectBindingContext : IValueObjectBindingContext
 {
  public BusinessObjectBindingContext(IMessageFormatter formatter)
  {
   this.formatter = formatter;
  }

  public BusinessObjectBindingContext(IMessageFormatter formatter, ITextControl mainErrorLabel)
  {
   this.formatter = formatter;
   // SetMainErrorLabel only stores the label. Null is allowed and turns off all main-label output.
   SetMainErrorLabel(mainErrorLabel);
  }

  public BusinessObjectBindingContext(IMessageFormatter formatter, ITextControl mainErrorLabel, string defaultParseError)
  {
   this.formatter = formatter;
   SetMainErrorLabel(mainErrorLabel);
   this.defaultParseError = defaultParseError;
  }

  /// <summary>
  /// Any specific parse message left null falls back to defaultParseError in
  /// BuildParseErrorDescription.
  /// </summary>
  public BusinessObjectBindingContext(IMessageFormatter formatter, ITextControl mainErrorLabel, string defaultParseError, string integerParseError, string numberParseError, string datetimeParseError)
  {
   this.formatter = formatter;
   SetMainErrorLabel(mainErrorLabel);
   this.defaultParseError = defaultParseError;
   this.integerParseError = integerParseError;
   this.numberParseError = numberParseError;
   this.datetimeParseError = datetimeParseError;
  }

  #region IValueObjectBindingContext Members

  public IFieldBinding BindField(IBindableField field, IBoundControl ctl)
  {
   // Every overload wraps the field in a FieldBinding and appends it, so the list order fixes the
   // order of values, display and error text. Binding the same field twice yields two entries.
   FieldBinding result = new FieldBinding(field, ctl);
   bindings.Add(result);
   return result;
  }

  public IFieldBinding BindField(string fieldBindingName, Type fieldDataType, IBoundControl ctl)
  {
   IBindableField field = new BindableField(fieldBindingName, fieldDataType);
   FieldBinding result = new FieldBinding(field, ctl);
   bindings.Add(result);
   return result;
  }

  public IFieldBinding BindField(string fieldBindingName, Type fieldDataType, ICaptionProvider fieldCaptionProvider, IBoundControl ctl, params string[] satelliteFields)
  {
   IBindableField field = new BindableField(fieldBindingName, fieldDataType, fieldCaptionProvider, satelliteFields);
   FieldBinding result = new FieldBinding(field, ctl);
   bindings.Add(result);
   return result;
  }

  public IFieldBinding BindField(string fieldBindingName, string caption, Type fieldDataType, IBoundControl ctl, params string[] satelliteFields)
  {
   IBindableField field = new BindableField(fieldBindingName, caption, fieldDataType, satelliteFields);
   FieldBinding result = new FieldBinding(field, ctl);
   bindings.Add(result);
   return result;
  }

  public void SetMainErrorLabel(ITextControl label)
  {
   this.mainErrorLabel = label;
  }

  public IEnumerable<IFieldBinding> FieldBindings
  {
   get
   {
    return this.bindings;
   }
  }

  public void PropagateAccessMode(FieldAccessMode accessMode)
  {
   // Bindings without a control are skipped, so only bound controls receive the new mode.
   foreach(FieldBinding binding in bindings)
   {
    if(binding.BoundControl != null)
    {
     binding.BoundControl.AccessMode = accessMode;
    }
   }
  }

  /// <summary>
  /// Runs in two passes so the business object changes all-or-nothing. The first pass reads and
  /// parses every writable field into values, and the second assigns them only if no parse error
  /// occurred. For example, with three writable fields where the second fails to parse, one broken
  /// rule is returned with the enum name as ErrorCode, and nothing is written to bizObject.
  /// </summary>
  public BusinessRuleCollection PopulateBusinessObject(IValueObject bizObject, bool displayParseErrors)
  {
   BusinessRuleCollection rules = new BusinessRuleCollection();

   // Build and display parse errors if required.
   object[] values = new object[bindings.Count];
   for(int i=0; i < bindings.Count; i++)
   {
    // The cast holds because BindField only ever adds FieldBinding instances.
    FieldBinding binding = (FieldBinding)bindings[i];
    if(!binding.Field.IsReadOnly)
    {
     ParseError parseError;
     string propertyName = binding.Field.BindingName;
     // The factory picks a binder per control. The binder reads the control's two-way property and
     // converts it to the field's data type.
     IControlPropertyBinder binder = ControlPropertyBinderFactory.CreateBindableControlProperty(binding.BoundControl);
     object value = binder.GetValue(binding.BoundControl, binding.BoundControl.TwoWayBoundProperty, binding.Field.DataType, formatter, out parseError); // Get new value from control.
     // values is indexed like bindings and leaves null for read-only fields, so the second pass
     // matches each value to its field by position.
     values[i] = value;

     if (parseError != ParseError.AllOk)
     {
      BusinessRule rule = new BusinessRule();
      rule.AffectedFields = new string[] { propertyName };
      rule.ErrorCode = parseError.ToString();
      rule.IsBroken = true;
      rule.Description = BuildParseErrorDescription(binding.Field.Caption, parseError);
      rules.Add(rule);
     }
    }
   }

   // Now set business object property values if appropriate.
   if (rules.Count == 0)
   {
    for(int i=0; i < bindings.Count; i++)
    {
     IFieldBinding binding = bindings[i];
     if(!binding.Field.IsReadOnly)
     {
      string propertyName = binding.Field.BindingName;
      bizObject.SetPropertyValue(propertyName, values[i]); // Set the new value in the business object.
     }
    }
   }
   else if (displayParseErrors)
   {
    // Errors are shown only when requested; the rules are returned either way.
    DisplayErrors(rules);
   }
   return rules;
  }

  #endregion

  /// <summary>
  /// Picks the message for the error kind, with defaultParseError as fallback, then joins it to the
  /// caption. For example, caption "price" and message "Must be a number" give "Price - must be a
  /// number.", and with no caption the result is "Must be a number.". A null or empty message
  /// yields an empty string whatever the caption.
  /// </summary>
  private string BuildParseErrorDescription(string fieldCaption, ParseError errorCode)
  {
   StringBuilder sb = new StringBuilder();
   string errorDetails;
   switch(errorCode)
   {
    case ParseError.WrongDateFormat: 
     errorDetails = datetimeParseError != null ? datetimeParseError : defaultParseError;
     break;
    case ParseError.WrongIntegerFormat:
     errorDetails = integerParseError != null ? integerParseError : defaultParseError;
     break;
    case ParseError.WrongNumberFormat:
     errorDetails = numberParseError != null ? numberParseError : defaultParseError;
     break;
    default: 
     errorDetails = defaultParseError;
     break;
   }

   if (errorDetails != null && errorDetails.Length > 0)
   {
    if (fieldCaption != null && fieldCaption.Length > 0)
    {
     sb.Append(Char.ToUpper(fieldCaption[0]));
     if (fieldCaption.Length > 1)
      sb.Append(fieldCaption.Substring(1));
     sb.Append(" - ");
     sb.Append(Char.ToLower(errorDetails[0]));
     if (errorDetails.Length > 1)
      sb.Append(errorDetails.Substring(1));
     // A period is appended only when the text does not already end with one.
     if (sb[sb.Length-1] != '.')
      sb.Append('.');
    }
    else
    {
     sb.Append(Char.ToUpper(errorDetails[0]));
     if (errorDetails.Length > 1)
      sb.Append(errorDetails.Substring(1));
     if (sb[sb.Length-1] != '.')
      sb.Append('.');
    }
   }

   return sb.ToString();
  }

  public void DisplayBusinessObject(IValueObject bizObject)
  {
   foreach(FieldBinding binding in bindings)
   {
    Type bizObjectType = bizObject.GetType();
    System.Reflection.PropertyInfo prop = bizObjectType.GetProperty(binding.Field.BindingName);
    // The property check runs before the null-control check, so even control-less bindings must
    // name an existing property or the call throws.
    if (prop == null)
     throw new Exception("Business object doesn't contain the specified property: " + binding.Field.BindingName + ".");

    object value = prop.GetValue(bizObject, null);
    if (binding.BoundControl == null)
     continue;
    IControlPropertyBinder binder = ControlPropertyBinderFactory.CreateBindableControlProperty(binding.BoundControl);
    binder.SetValue(binding.BoundControl, binding.BoundControl.TwoWayBoundProperty, value, formatter);

    // Handle satellite fields.
    int count = 0;
    // Satellite values pair by position with the control's one-way properties, and only as many as
    // both arrays hold are copied. For example, 3 satellite fields and 2 one-way properties copy
    // 2.
    if (binding.Field.SatelliteFields != null && binding.BoundControl.OneWayBoundProperties != null)
    {
     if (binding.Field.SatelliteFields.Length < binding.BoundControl.OneWayBoundProperties.Length)
      count = binding.Field.SatelliteFields.Length;
     else
      count = binding.BoundControl.OneWayBoundProperties.Length;
    }
    for(int i=0; i < count; i++)
    {
     // DataBinder.Eval evaluates the satellite name as a data-binding expression against the
     // business object, so a nested property path works as well as a simple name.
     object satelliteValue = DataBinder.Eval(bizObject, binding.Field.SatelliteFields[i]);
     IControlPropertyBinder valueBinder = ControlPropertyBinderFactory.CreateBindableControlProperty(binding.BoundControl, binding.BoundControl.OneWayBoundProperties[i]);
     valueBinder.SetValue(binding.BoundControl, binding.BoundControl.OneWayBoundProperties[i], satelliteValue, formatter);
    }

    // A read-only business object forces each bound control into read-only mode after its value
    // has been shown.
    if (bizObject.IsReadOnly && binding.BoundControl != null)
    {
     binding.BoundControl.AccessMode = FieldAccessMode.ReadOnly;
    }
   }
  }

  public void ClearAllErrors()
  {
   // Clears the labels owned by controls and the binding-level labels of control-less bindings.
   // The binding-level labels and the main label are also hidden, while control-owned labels keep
   // their visibility.
   foreach(FieldBinding binding in bindings)
   {
    if(binding.BoundControl != null)
    {
     if(binding.BoundControl.ErrorLabel != null)
     {
      binding.BoundControl.ErrorLabel.Text = null;
     }
    }
    else
    {
     if(binding.ErrorLabel != null)
     {
      binding.ErrorLabel.Text = "";
      Control ctl = binding.ErrorLabel as Control;
      if(ctl != null)
      {
       ctl.Visible = false;
      }
     }
    }
   }
   if (mainErrorLabel != null)
   {
    mainErrorLabel.Text = "";
    Control ctl = mainErrorLabel as Control;
    if (ctl != null)
    {
     ctl.Visible = false;
    }
   }
  }

  /// <summary>
  /// Appends to label text instead of replacing it, so calling this again without ClearAllErrors in
  /// between accumulates messages.
  /// </summary>
  public void DisplayErrors(BusinessRuleCollection brokenRules)
  {
   StringCollection affectedFields = new StringCollection();
   foreach(IFieldBinding binding in bindings)
   {
    // Every bound field name is recorded whether or not anything displays it, which keeps its
    // rules out of the main-label leftovers.
    affectedFields.Add(binding.Field.BindingName);
    if(binding.BoundControl != null)
    {
     BusinessRuleCollection rules = brokenRules.GetRulesForField(binding.Field.BindingName, true);
     // The trailing space separates this text from whatever is appended next. It is added even
     // when no rules apply to the field.
     string errorLabelText = rules.ToString(formatter) + " ";
     if (binding.BoundControl.ErrorLabel != null)
     {
      // When the control has no label of its own, its errors are appended to the main label. The
      // unhandled-rules step below appends after that text.
      binding.BoundControl.ErrorLabel.Text += errorLabelText;
     }
     else if (mainErrorLabel != null)
     {
      mainErrorLabel.Text += errorLabelText;
      Control mainCtl = mainErrorLabel as Control;
      // The main label is made visible only when this field actually has rules.
      if (mainCtl != null && rules.Count > 0)
      {
       mainCtl.Visible = true;
      }
     }
     continue;
    }
    if(binding.ErrorLabel != null)
    {
     BusinessRuleCollection rules = brokenRules.GetRulesForField(binding.Field.BindingName, true);
     string errorLabelText = rules.ToString(formatter);
     // Blank rule text is skipped, so the binding label stays hidden.
     if (errorLabelText != null && errorLabelText.Trim() != "")
     {
      binding.ErrorLabel.Text += errorLabelText + " ";
      Control ctl = binding.ErrorLabel as Control;
      if(ctl != null)
      {
       ctl.Visible = true;
      }
     }
     continue;
    }
   }
   // Rules not claimed by any bound field or externally validated property go to the main label.
   // This appends to its text.
   if(mainErrorLabel != null)
   {
    // Externally validated property names join the excluded set, so their rules do not reach the
    // main label here.
    foreach(string propertyName in externallyValidatedProperties)
    {
     affectedFields.Add(propertyName);
    }
    string[] affectedFieldsArray = new string[affectedFields.Count];
    affectedFields.CopyTo(affectedFieldsArray, 0);
    BusinessRuleCollection unhandled = brokenRules.GetUnhandledRules(affectedFieldsArray, true);
    if(unhandled.Count > 0)
    {
     mainErrorLabel.Text += unhandled.ToString(formatter);
     Control ctl = mainErrorLabel as Control;
     if(ctl != null)
     {
      ctl.Visible = true;
     }
    }
   }
  }

  #region Public members

  public string DefaultParseError
  {
   get
   {
    return this.defaultParseError;
   }
   set
   {
    this.defaultParseError = value;
   }
  }

  public string IntegerParseError
  {
   get
   {
    return this.integerParseError;
   }
   set
   {
    this.integerParseError = value;
   }
  }

  public string NumberParseError
  {
   get
   {
    return this.numberParseError;
   }
   set
   {
    this.numberParseError = value;
   }
  }

  public string DatetimeParseError
  {
   get
   {
    return this.datetimeParseError;
   }
   set
   {
    this.datetimeParseError = value;
   }
  }

  /// <summary>
  /// Callers add names to this collection. DisplayErrors reads it only when a main label is set.
  /// </summary>
  public StringCollection ExternallyValidatedProperties
  {
   get { return externallyValidatedProperties; }
  }

  #endregion

  #region Private members

  private ITextControl mainErrorLabel;
  private List<IFieldBinding> bindings = new List<IFieldBinding>();
  private StringCollection externallyValidatedProperties = new StringCollection();
  private IMessageFormatter formatter;
  private string defaultParseError;
  private string integerParseError;
  private string numberParseError;
  private string datetimeParseError;
  #endregion
 }
}
