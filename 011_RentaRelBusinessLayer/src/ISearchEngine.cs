using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A search: the fields that the user fills in, the columns that are shown, and the query they make.
    /// </summary>
    public interface ISearchEngine
    {
        /// <summary>Gets the fields whose values become the conditions of the query.</summary>
        ISearchEngineFieldCollection SearchFields { get; }

        /// <summary>Gets the columns that the query selects.</summary>
        DisplayFieldCollection DisplayFields { get; }

        /// <summary>Gets the condition that every row must meet, whatever the search fields say.</summary>
        SearchCondition Filter { get; }

        /// <summary>
        /// Runs the query and returns the rows.
        /// </summary>
        /// <param name="conn">The connection to run on, or null for the connection of the searched table's catalog.</param>
        DataTable Search(IConnectionProvider conn);
    }
}
