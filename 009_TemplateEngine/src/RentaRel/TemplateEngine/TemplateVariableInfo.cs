using System;


namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Implements information about template variable.
	/// </summary>
	public sealed class TemplateVariableInfo
	{
		#region Private fields

		string value;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateVariableInfo"/> class.
		/// </summary>
		/// <param name="name">Variable name.</param>
		/// <param name="defaultValue">Default variable value.</param>
		/// <param name="description">Variable description that describes purpose of the variable.</param>
		public TemplateVariableInfo(string name, string defaultValue, string description)
		{
			Name = name;
			DefaultValue = defaultValue;
			Description = description;
			// The current value starts at the default, and no ValueChanged event is raised during
			// construction.
			value = defaultValue;
			AllowedValues = new NameValuePair[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateVariableInfo"/> class.
		/// </summary>
		/// <param name="name">Variable name.</param>
		/// <param name="defaultValue">Default variable value.</param>
		/// <param name="description">Variable description that describes purpose of the variable.</param>
		/// <param name="allowedValues">Collection of allowed values of the variable.</param>
		public TemplateVariableInfo(string name, string defaultValue, string description, NameValuePair[] allowedValues)
		{
			Name = name;
			DefaultValue = defaultValue;
			Description = description;
			value = defaultValue;
			// A null array becomes an empty one, so AllowedValues is never null after either
			// constructor.
			AllowedValues = allowedValues ?? new NameValuePair[0];
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Variable name.
		/// </summary>
		public string Name
		{
			get;
			private set;
		}

		/// <summary>
		/// Default variable value.
		/// </summary>
		public string DefaultValue
		{
			get;
			private set;
		}

		/// <summary>
		/// Variable description that describes purpose of the variable.
		/// </summary>
		public string Description
		{
			get;
			private set;
		}

		/// <summary>
		/// Current value of the variable.
		/// </summary>
		public string Value
		{
			get
			{
				return value;
			}

			set
			{
				// Compare before assigning, since the old value is gone afterwards. String
				// inequality compares contents, so assigning equal text, or null over null, raises
				// no event.
				bool changed = value != this.value;
				this.value = value;
				// Raised only after the field is updated, so handlers reading Value see the new
				// text.
				if (changed && ValueChanged != null)
					ValueChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Collection of allowed values of the variable.
		/// </summary>
		public NameValuePair[] AllowedValues
		{
			get;
			private set;
		}


		#endregion

		#region Public events

		/// <summary>
		/// Occurs when <see cref="Value"/> has been changed.
		/// </summary>
		public event EventHandler ValueChanged;

		#endregion
	}
}
