using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Base of the templates that fill the cells of a <see cref="BoundDataGrid"/> column with controls bound to one
    /// field of the row's business object: the field, the formatter of its values, and the skin, size and styles of
    /// the controls. A control is read-only when the template's <see cref="AccessMode"/> says so, or in
    /// <see cref="FieldAccessMode.Automatic"/> mode when the field or the row's object is read-only.
    /// </summary>
    public abstract class BoundTemplateBase : ITemplate
    {
        private readonly CssStyleCollection style = new System.Web.UI.AttributeCollection(new StateBag()).CssStyle;

        protected BoundTemplateBase()
        {
        }

        protected BoundTemplateBase(IBindableField field, IMessageFormatter formatter)
        {
            this.BoundField = field;
            this.Formatter = formatter;
        }

        protected BoundTemplateBase(IBindableField field, IMessageFormatter formatter, string skinID)
            : this(field, formatter)
        {
            this.SkinID = skinID;
        }

        protected BoundTemplateBase(IBindableField field, IMessageFormatter formatter, int width, string cssClass, string readOnlyCss)
            : this(field, formatter)
        {
            this.Width = Unit.Pixel(width);
            this.CssClass = cssClass;
            this.ReadOnlyCss = readOnlyCss;
        }

        /// <summary>
        /// Gets or sets the field of the row's object that the controls show and edit.
        /// </summary>
        public IBindableField BoundField { get; set; }

        /// <summary>
        /// Gets or sets the formatter that writes and parses the field's values.
        /// </summary>
        public IMessageFormatter Formatter { get; set; }

        /// <summary>
        /// Gets or sets the skin applied to the created controls; null for none.
        /// </summary>
        [DefaultValue(null)]
        public string SkinID { get; set; }

        /// <summary>
        /// Gets or sets the width of the created controls; empty leaves theirs.
        /// </summary>
        public Unit Width { get; set; }

        /// <summary>
        /// Gets or sets the CSS class of the created controls; empty leaves theirs.
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets the CSS class of the created controls when they are read-only; empty leaves theirs.
        /// </summary>
        public string ReadOnlyCss { get; set; }

        /// <summary>
        /// Gets the inline styles given to the created controls.
        /// </summary>
        public CssStyleCollection Style
        {
            get { return this.style; }
        }

        /// <summary>
        /// Gets or sets whether the controls may be edited: always (<see cref="FieldAccessMode.Edit"/>), never
        /// (<see cref="FieldAccessMode.ReadOnly"/>) or as the field and the row's object allow.
        /// </summary>
        [DefaultValue(FieldAccessMode.Automatic)]
        public FieldAccessMode AccessMode { get; set; }

        /// <summary>
        /// Gives the control the template's width, CSS class and inline styles.
        /// </summary>
        protected void ApplyStyle(WebControl control)
        {
            if (!this.Width.IsEmpty)
                control.Width = this.Width;
            if (!string.IsNullOrEmpty(this.CssClass))
                control.CssClass = this.CssClass;
            foreach (string key in this.style.Keys)
                control.Style[key] = this.style[key];
        }

        /// <summary>
        /// Sets the control's access mode (or, for a control that is not bound, whether it is enabled) and its
        /// read-only CSS class.
        /// </summary>
        /// <returns>true when the control is read-only.</returns>
        protected bool ConfigureAccessMode(WebControl control)
        {
            bool readOnly;
            switch (this.AccessMode)
            {
                case FieldAccessMode.Edit:
                    readOnly = false;
                    break;
                case FieldAccessMode.ReadOnly:
                    readOnly = true;
                    break;
                default:
                    DataGridItem item = control.NamingContainer as DataGridItem;
                    ISelfValidatingObject rowObject = item != null ? item.DataItem as ISelfValidatingObject : null;
                    readOnly = (this.BoundField != null && this.BoundField.IsReadOnly) || (rowObject != null && rowObject.IsReadOnly);
                    break;
            }

            IBoundControl boundControl = control as IBoundControl;
            if (boundControl != null)
                boundControl.AccessMode = readOnly ? FieldAccessMode.ReadOnly : FieldAccessMode.Edit;
            else
                control.Enabled = !readOnly;
            if (readOnly && !string.IsNullOrEmpty(this.ReadOnlyCss))
                control.CssClass = this.ReadOnlyCss;
            return readOnly;
        }

        /// <summary>
        /// Creates the template's controls in the cell.
        /// </summary>
        public abstract void InstantiateIn(Control container);
    }
}
