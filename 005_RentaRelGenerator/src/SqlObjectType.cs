/*
 * Kinds of database object the generator reads: tables, views, stored procedures.
 */
namespace RentaRel.Generator
{
    public enum SqlObjectType
    {
        Table,

        View,

        SP
    }
}
