/*
 * Declares rules that turn one source name into names for members, local variables, classes and
 * methods of generated code.
 */
namespace RentaRel.Generator
{
    public interface IClassItemNamingConvention
    {
        string GeneratePrivateMember(string item);

        string GenerateProtectedMember(string item);

        string GeneratePublicMember(string item);

        string GenerateLocalVariable(string item);

        string GenerateClassName(string item);

        string GenerateMethodName(string item);
    }
}
