namespace RentaRel.Generator {
	/// <summary>
	/// Represents a stored procedure wrapper on .net.
	/// </summary>
	public sealed class StoredProcedureWrapperClass {
		/// <summary>
		/// Represents a type mapper that is responsable for data type conversions.
		/// </summary>
		public ITypeMapper TypeMapper { get; set; }

		/// <summary>
		/// Gets or sets stored procedures in this wrapper.
		/// </summary>
		public StoredProcedure[] Procedures { get; set; } 
	}

	/// <summary>
	/// Respresents a .net stored procedure wrapper.
	/// This class cannot be inherited.
	/// </summary>
	public sealed class StoredProcedure {
		/// <summary>
		/// Public settable properties expose these arrays directly, with no copy or null check.
		/// </summary>
		private IStoredProcedureParameter[] parameters;
		public IStoredProcedureParameter[] Parameters {
			get { return parameters; }
			set { parameters = value; }
		}

		private string procedureName;
		public string ProcedureName {
			get { return procedureName; }
			set { procedureName = value; }
		}

		/// <summary>
		/// Nothing shown here reads this property.
		/// </summary>
		private string[] prefixesToBeStripped;
		public string[] PrefixesToBeStripped {
			get { return prefixesToBeStripped; }
			set { prefixesToBeStripped = value; }
		}

		/// <summary>
		/// Defaults to true, so a return value is generated unless a caller turns it off.
		/// </summary>
		private bool shouldGenerateReturnValue = true;
		public bool ShouldGenerateReturnValue {
			get { return shouldGenerateReturnValue; }
			set { shouldGenerateReturnValue = value; }
		}

	}
}
