using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines a bound field descriptor that describes association between a bizobject Field and a user interface control (IBoundControl) and its associated error, required field indicator and caption controls, if any.
    /// </summary>
    public interface IFieldBinding
    {
        /// <summary>
        /// Returns the business object's field that is bound.
        /// </summary>
        IBindableField Field { get; }

        /// <summary>
        /// Returns the user control that implements IBoundControl interface. Properties of this control most closely relate to 
        /// the bound field.
        /// </summary>
        IBoundControl BoundControl { get; }		
        
        /// <summary>
        /// Returns the label that is designated to serve as the error display label for the bound field.
        /// </summary>
        System.Web.UI.ITextControl ErrorLabel { get; set; }

        /// <summary>
        /// Returns the label that is designated to serve as the text caption display label for the bound field.
        /// </summary>
        System.Web.UI.ITextControl CaptionLabel { get; set; }

        /// <summary>
        /// Returns the label that is designated to serve as the field's tooltip label. When field is hidden, tooltip value is applied to ToolTip property on the main bound control in addition to applying to tooltip label.
        /// </summary>
        System.Web.UI.ITextControl TooltipLabel { get; set; }

        /// <summary>
        /// Gets or sets a control used to display field's required field indicator, usually an asterisk.
        /// </summary>
        System.Web.UI.Control RequiredFieldIndicatorControl { get; set; }
    }
}
