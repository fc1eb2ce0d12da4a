/*
 * Kinds of generated class item a member can be rendered as.
 */
namespace RentaRel.Generator
{
    public enum NetClassItem
    {
        PrivateMember,

        ProtectedMember,

        PublicProperty,

        LocalVariable
    }
}
