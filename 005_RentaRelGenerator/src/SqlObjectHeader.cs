namespace RentaRel.Generator {

	/// <summary>
	/// Represents a name and a type of an object read from a database schema.
	/// This class cannot be inherited.
	/// </summary>
	public sealed class SqlObjectHeader {

		/// <summary>
		/// Initializes a new instance of the SqlObjectHeader class.
		/// </summary>
		public SqlObjectHeader(string objectName, SqlObjectType objectType) {
			// No validation is done: a null or empty name is accepted as it is.
			Name = objectName;
			Type = objectType;
		}

		/// <summary>
		/// Gets or sets the name of this object.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the type of this object.
		/// </summary>
		public SqlObjectType Type { get; set; }

		/// <summary>
		/// Returns the type of this object as a string.
		/// </summary>
		public string TypeName {
			get {
				// Returns the enum member name, or the number as text if the value is not a
				// defined member.
				return Type.ToString();
			}
		}

		/// <summary>
		/// Gets or sets additional data previously read from a database.
		/// </summary>
		public string Metadata { get; set; }
	}
}
