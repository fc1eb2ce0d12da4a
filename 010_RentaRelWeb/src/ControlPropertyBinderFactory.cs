using System.Reflection;

namespace RentaRel.Web
{
    /// <summary>
    /// Picks the binder that moves values between a business object's property and a bound
    /// control's property: a boolean property (such as BoundCheckBox.Checked) gets a
    /// <see cref="BooleanPropertyBinder"/> with the control's true and false values, any other
    /// property a <see cref="TextualPropertyBinder"/>.
    /// </summary>
    internal static class ControlPropertyBinderFactory
    {
        public static IControlPropertyBinder CreateBindableControlProperty(IBoundControl control)
        {
            return CreateBindableControlProperty(control, control.TwoWayBoundProperty);
        }

        public static IControlPropertyBinder CreateBindableControlProperty(IBoundControl control, string propertyName)
        {
            PropertyInfo prop = control.GetType().GetProperty(propertyName);
            if (prop.PropertyType == typeof(bool))
            {
                BoundCheckBox checkBox = control as BoundCheckBox;
                if (checkBox != null)
                    return new BooleanPropertyBinder(checkBox.TrueValue, checkBox.FalseValue);
                return new BooleanPropertyBinder();
            }

            return new TextualPropertyBinder();
        }
    }
}
