/*
 * Pairs a business object's field with the control that edits it. The pair is fixed when the
 * object is built, while the error, caption and tooltip labels and the required-field indicator
 * can be attached or replaced later through setters.
 */
using System;
using System.Web.UI;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Associates a business object's field with the control that edits it, and with the optional
    /// labels of a binding that has no control of its own.
    /// </summary>
    [Serializable]
    public sealed class FieldBinding : IFieldBinding
    {
        private IBindableField field;
        private IBoundControl boundControl;
        /// <summary>
        /// The three labels stay null until a caller assigns them; nothing here fills them in.
        /// </summary>
        private ITextControl errorLabel;
        private ITextControl captionLabel;
        private ITextControl tooltipLabel;
        /// <summary>
        /// Unlike the labels, the indicator is a plain Control and not an ITextControl.
        /// </summary>
        private Control requiredFieldIndicatorControl;

        /// <summary>
        /// Both arguments are stored as given, null included. Field and BoundControl have no
        /// setters, so this pair cannot change after construction.
        /// </summary>
        public FieldBinding(IBindableField field, IBoundControl boundControl)
        {
            this.field = field;
            this.boundControl = boundControl;
        }

        public IBindableField Field
        {
            get { return this.field; }
        }

        public IBoundControl BoundControl
        {
            get { return this.boundControl; }
        }

        public ITextControl ErrorLabel
        {
            get { return this.errorLabel; }
            set { this.errorLabel = value; }
        }

        public ITextControl CaptionLabel
        {
            get { return this.captionLabel; }
            set { this.captionLabel = value; }
        }

        public ITextControl TooltipLabel
        {
            get { return this.tooltipLabel; }
            set { this.tooltipLabel = value; }
        }

        public Control RequiredFieldIndicatorControl
        {
            get { return this.requiredFieldIndicatorControl; }
            set { this.requiredFieldIndicatorControl = value; }
        }
    }
}
