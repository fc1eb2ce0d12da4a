using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// Common methods and properties of controls that can be bound to FieldBindings, i.e. are connected to fields of the business object in context.
    /// You can create your own custom bound controls by implementing IBoundControl interface.
    /// </summary>
    public interface IBoundControl
    {
        /// <summary>
        /// Accessibility of the bound control. 
        /// </summary>
        FieldAccessMode AccessMode { get; set;}

        /// <summary>
        /// The name of the property which is used to extract data from
        /// </summary>
        string TwoWayBoundProperty { get; }

        /// <summary>
        /// Set of properties that take values from the business object but will not override data entry
        /// </summary>
        string[] OneWayBoundProperties { get; }


        /// <summary>
        /// Optional string control used to display error messages. It is set/reset with FieldBinding.ErrorLabel property.
        /// </summary>
        ITextControl ErrorLabel { get; }

        /// <summary>
        /// Optional string control used to display field's caption. It is set/reset with FieldBinding.Captionlabel property.
        /// </summary>
        ITextControl CaptionLabel { get; }

        /// <summary>
        /// Optional string control used to display field's tooltip. When field is hidden, tooltip value is applied to ToolTip property on the main bound control in addition to applying to tooltip label.
        /// </summary>
        ITextControl TooltipLabel { get; }

        /// <summary>
        /// Optional WebControl used to display field's required field indicator, usually an asterisk.
        /// In WinForm, asterisk is drawn by the framework. In Web Form framework we have more control over rendering, so you can use this property with your own object that displays the required field symbol.
        /// </summary>
        Control RequiredFieldIndicatorControl { get; }
    }
}
