/*
 * Declares rendering of a foreign key's parent member into code text under given naming rules.
 */
namespace RentaRel.Generator
{
    public interface IForeignKeyCodeRenderer
    {
        string RenderParentMember(ForeignKey fk, NetClassItem memberType, IClassItemNamingConvention classItemTemplate, string[] prefixesToRemove, string tableSufix);
    }
}
