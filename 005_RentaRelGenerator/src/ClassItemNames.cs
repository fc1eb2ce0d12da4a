using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// Provides names for current item in various contexts, like private member, protected member,
	/// public member, local variable, class name. This class always returns same value for same input data.
	/// </summary>
	public sealed class ClassItemNames
	{
		/// <summary>
		/// Every name is computed once at construction, so the convention is not consulted again
		/// later.
		/// </summary>
		internal ClassItemNames(string item, IClassItemNamingConvention template)
		{
			PrivateMember = template.GeneratePrivateMember(item);
			ProtectedMember = template.GenerateProtectedMember(item);
			PublicMember = template.GeneratePublicMember(item);
			LocalVariable = template.GenerateLocalVariable(item);
			ClassName = template.GenerateClassName(item);
		}

		public string PrivateMember { get; private set; }

		public string ProtectedMember { get; private set; }

		public string PublicMember { get; private set; }

		public string LocalVariable { get; private set; }

		public string ClassName { get; private set; }
	}
}
