/*
 * Derives C# identifiers for a database item by applying Pascal or camel casing from
 * NamingConventionHelper. The private member and the local variable both use the camel-cased form
 * and are identical. The protected member is the Pascal-cased form with an underscore before it.
 * The public member, class name and method name all use the Pascal-cased form.
 */
namespace RentaRel.Generator
{
	public sealed class DefaultNamingConvention : IClassItemNamingConvention
	{
		/// <summary>
		/// The format is just "{0}", so the private member name is the camel-cased item with no
		/// prefix.
		/// </summary>
		private const string PrivateMemberNameFormat = "{0}";
		private const string ProtectedMemberNameFormat = "_{0}";

		#region IClassItemNamingConvention Members

		public string GeneratePrivateMember(string item)
		{
			return string.Format(PrivateMemberNameFormat, NamingConventionHelper.ToCamelCase(item));
		}

		public string GenerateProtectedMember(string item)
		{
			return string.Format(ProtectedMemberNameFormat, NamingConventionHelper.ToPascalCase(item));
		}

		public string GeneratePublicMember(string item)
		{
			return NamingConventionHelper.ToPascalCase(item);
		}

		public string GenerateLocalVariable(string item)
		{
			return NamingConventionHelper.ToCamelCase(item);
		}

		public string GenerateClassName(string item)
		{
			return NamingConventionHelper.ToPascalCase(item);
		}

		public string GenerateMethodName(string item)
		{
			return NamingConventionHelper.ToPascalCase(item);
		}

		#endregion
	}
}
