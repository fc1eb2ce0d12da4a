using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
	/// <summary>
	/// Template that instantiates a read-only <see cref="BoundLabel" /> in a data grid cell.
	/// </summary>
	public class BoundLabelTemplate : BoundTemplateBase 
	{
		private string[] displayFields;
		private string displayFormat		= "{0}";
		private Unit fixedWidth;

		/// <summary>
		/// Initializes a new instance of the <see cref="BoundLabelTemplate" /> class.
		/// </summary>
		public BoundLabelTemplate()
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BoundLabelTemplate" /> class.
		/// </summary>
		/// <param name="field">Fields to bind to.</param>
		/// <param name="formatter">Format info object.</param>
		public BoundLabelTemplate(IBindableField field, IMessageFormatter formatter) : base(field, formatter)
		{
		}

		
		/// <summary>
		/// Initializes a new instance of the <see cref="BoundLabelTemplate" /> class.
		/// </summary>
		/// <param name="field">Fields to bind to.</param>
		/// <param name="formatter">Format info object.</param>
		/// <param name="skinID"><see cref="SkinID">Skin ID</see> to apply.</param>
		public BoundLabelTemplate(IBindableField field, IMessageFormatter formatter, string skinID) : base(field, formatter, skinID)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BoundLabelTemplate" /> class.
		/// </summary>
		public BoundLabelTemplate(IBindableField field, IMessageFormatter formatter, int width, string cssClass) : base(field, formatter, width, cssClass, null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BoundLabelTemplate" /> class.
		/// </summary>
		public BoundLabelTemplate(string displayFormat, string[] displayFields)
		{
			this.displayFormat = displayFormat;
			this.displayFields = displayFields;
		}


		/// <summary>
		/// The names of the fields from teh underlying data source to bind.
		/// </summary>
		public string[] DisplayFields 
		{ 
			get 
			{
				return displayFields;
			} 

			set 
			{
				displayFields = value;
			}
		}


		/// <summary>
		/// .Net format control used to display the value.
		/// </summary>
		public string DisplayFormat 
		{ 
			get 
			{
				return displayFormat;
			} 

			set 
			{
				displayFormat = value;
			}
		}


		/// <summary>
		/// Indicates whether text is always displayed on a new line. <b>true</b> to always display text on a new line; <b>false</b> to display text inline separated with ", ".
		/// </summary>
		public bool NewLineDisplayed 
		{ 
			get; 
			set; 
		}


		/// <summary>
		/// Indicates whether formatting for the bound field's type should override any user-specified format.
		/// </summary>
		/// <value><b>true</b> to override format with the format specific to the codployed bound field's data type; <b>false</b> to use the specified format.</value>
		/// <remarks>Note that this setting overrides the format specified in the <see cref="DisplayFormat" /> property.</remarks>
		public bool ForceBoundFieldDataTypeFormat
		{
			get; 
			set; 
		}
		
		
		/// <summary>
		/// Sets a fixed width to the containing cell, so that the contents are forced on a single line and cropped if the text length exceded the set width.
		/// </summary>
		/// <param name="width">Width in device-independent units for the data cell. </param>
		/// <remarks>This method only applies to the labels contained within data grids.</remarks>
		public void SetFixedColumnWidth(Unit width)
		{
			// The inline-block display, nowrap, hidden overflow and ellipsis styles keep the text
			// on a single line at this width and show an ellipsis where it is cut off.
			fixedWidth = width;
			Style["width"] = width.ToString();
			Style["display"] = "inline-block";
			Style["overflow"] = "hidden";
			Style["white-space"] = "nowrap";
			Style["text-overflow"] = "ellipsis";
		}

		
		/// <summary>
		/// Populates the specified container by using this data grid template.
		/// </summary>
		/// <param name="container">The control that the content is added to.</param>
		public override void InstantiateIn(Control container)
		{
			TableCell tableCell = container as TableCell;

			if (null != tableCell)
			{
				// The width of the cell is set only when fixedWidth differs from its default
				// value.
				if (fixedWidth != default(Unit))
				{
					tableCell.Style["width"] = fixedWidth.ToString();
				}
			}

			// A bare literal with no extra markup is rendered unless a CSS class, width or style
			// needs a span element to carry it.
			if (RequiresSpanElement())
			{
				BoundLabel control = new BoundLabel();
				control.DataBinding += BindDisplayValue;

				if (this.SkinID != null)
				{
					control.SkinID = this.SkinID;
					// The skin is applied by hand because the control is created at bind time,
					// after the page has applied skins to its controls; it is applied only when
					// the current handler is a Page.
					System.Web.UI.Page page = System.Web.HttpContext.Current.Handler as System.Web.UI.Page;
					if (null != page) control.ApplyStyleSheetSkin(page);
				}

				container.Controls.Add(control);
			}
			else
			{
				LiteralControl control = new LiteralControl();
				control.DataBinding += BindDisplayValue;
				container.Controls.Add(control);
			}
		}

		
		private void BindDisplayValue(object sender, EventArgs e)
		{
			if (sender is LiteralControl)
			{
				LiteralControl label = (LiteralControl)sender;
				// The naming container is expected to be a DataGridItem, so this template can only
				// be used in DataGrid rows; in another container the cast throws.
				DataGridItem container = (DataGridItem)label.NamingContainer;

				string value = GetDisplayValue(container.DataItem);
				
				if (NewLineDisplayed) 
				{
					// Line breaks are turned into <br/> after the value is HTML-encoded, so the
					// inserted tags are not escaped.
					value = TextUtil.ReplaceNewLine(value, "<br/>");
				}

				label.Text = value;
			}
			else
			{
				BoundLabel label = (BoundLabel)sender;
				ApplyStyle(label);
				DataGridItem container = (DataGridItem)label.NamingContainer;

				string value = GetDisplayValue(container.DataItem);
				
				if (NewLineDisplayed) 
				{
					value = TextUtil.ReplaceNewLine(value, "<br/>");
				}

				label.Text = value;
			}
		}


		private string GetDisplayValue(object dataItem)
		{
			// A multi-field format takes precedence over the bound field and is used only when
			// both DisplayFields and DisplayFormat are non-empty.
			if (!ArrayUtil.IsNullOrEmpty(DisplayFields) && !string.IsNullOrEmpty(DisplayFormat))
			{
				object[] values = new object[DisplayFields.Length];
				
				for (int i = 0; i < DisplayFields.Length; i++)
				{
					object val = DataBinder.Eval(dataItem, DisplayFields[i]);
					// Each value is HTML-encoded before it is placed in the format, so the format
					// string itself can hold markup. A placeholder whose number is not below the
					// field count makes string.Format throw.
					values[i] = HttpUtility.HtmlEncode(this.FormatValue(val));
				}

				return string.Format(DisplayFormat, values);
			}
			else
			{
				object bindingValue = DataBinder.Eval(dataItem, this.BoundField.BindingName);
				// With a code list, the stored value is replaced by its display text before
				// formatting.
				object value = this.BoundField.CodeList == null ? bindingValue : this.BoundField.CodeList.GetDisplayValue(bindingValue);
				return HttpUtility.HtmlEncode(this.FormatValue(value));
			}
		}

		private string FormatValue(object value)
		{
			if (this.Formatter == null) 
			{
				return Convert.ToString(value);
			} 
			else 
			{
				if (this.ForceBoundFieldDataTypeFormat)
				{
					// ForceBoundFieldDataTypeFormat makes the formatter use the bound field's data
					// type when formatting the value.
					return Formatter.Format(value, this.BoundField.DataType);
				}
				else
				{
					return Formatter.Format(value);
				}
			}
		}


		private bool RequiresSpanElement()
		{
			if (!string.IsNullOrEmpty(CssClass))
			{
				return true;
			}

			if (Width.Value > 0)
			{
				return true;
			}
			
			if (Style != null && Style.Count > 0)
			{
				return true;
			}

			return false;
		}
	}
}
