namespace RentaRel.Web
{
	using System;
	using System.Linq;
	using RentaRel.BusinessLayer;

	/// <summary>
	/// Represents a command that takes an unlimited number of parameter sets, separated by a delimiter.
	/// </summary>
	internal class MultiChoiceCommand : JsCommand
	{
		#region Public constants

		public const string DefaultDelimiter = ";";

		#endregion

		#region Private fields

		/// <summary>
		/// Starts at DefaultDelimiter; Clone copies whatever value is currently set.
		/// </summary>
		private string delimiter = DefaultDelimiter;

		#endregion
		#region Constructors

		protected MultiChoiceCommand()
		{
			// Removes the limit on selections so any number of records can be passed at once.
			this.MaxParameterSetSize = Int32.MaxValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiChoiceCommand"/> class.
		/// Required parameters to be taken from selected object set.
		/// </summary>
		/// <param name="key">The command action key.</param>
		/// <param name="text">The command text to be displayed to the end user.</param>
		/// <param name="callFormat">The function call format. Required parameters are passed as indexed parameters to this function.</param>
		/// <param name="requiredParameters">The required parameter names like "Id", "ObjectType".</param>
		public MultiChoiceCommand(string key, string text, string callFormat, string[] requiredParameters)
			: base(key, text, callFormat, requiredParameters)
		{
			this.MaxParameterSetSize = Int32.MaxValue;
		}


		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the delimiter - string which separates parameters.
		/// </summary>
		public string Delimiter
		{
		    get
		    {
		        return delimiter;
		    }
		    set
		    {
		        delimiter = value;
		    }
		}

		#endregion

		#region Public methods

		public override object Clone()
		{
			// Blocks derived types from inheriting this Clone, which would create a plain
			// MultiChoiceCommand and lose their own fields.
			if (this.GetType() != typeof(MultiChoiceCommand))
			{
				throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
			}

			MultiChoiceCommand clone = new MultiChoiceCommand();
			clone.CopyFrom(this);
			return clone;
		}

		protected virtual void CopyFrom(MultiChoiceCommand source)
		{
			base.CopyFrom(source);

			// Copies the template through the property because the backing field is private to
			// JsCommand; the base JsCommand overload of CopyFrom is not called through this path.
			this.CallFormat = source.CallFormat;
			this.Delimiter = source.Delimiter;
		}

		#endregion
	}
}
