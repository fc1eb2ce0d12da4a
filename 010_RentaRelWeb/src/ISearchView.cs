using System.Collections.Generic;
using System.Data;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties for a data view control (i.e. search results control)
    /// </summary>
    public interface ISearchView
    {
        /// <summary>
        /// Runs the engine query and returns the rows.
        /// </summary>
        DataView Search();

        /// <summary>
        /// Provides a DataView that can be used to get a list of base records. Depending on AllowPaging flag you may or may not
        /// get all records of the query.
        /// </summary>
        DataView GetData();

        /// <summary>
        /// Returns settings of the search results control.
        /// </summary> 
        IDictionary<string, object> GetSettings();

        /// <summary>
        /// Applies settings of another search results control.
        /// </summary>
        void ApplySettings(IDictionary<string, object> properties);

        /// <summary>
        /// Query source; it is usually shared with the search filter.
        /// </summary>
        ISearchEngine Engine { get;set;}

        /// <summary>
        /// The actor which is running search
        /// </summary>
        IActor Actor { get; set;}

        /// <summary>
        /// When true, results may be reused instead of querying again.
        /// </summary>
        bool CacheEnabled { get;set;}

        /// <summary>
        /// When true, the total is counted even when paging is on.
        /// </summary>
        bool CountAllRecords {get;set;}

        IMessageFormatter Formatter { get;set;}

        /// <summary>
        /// Upper limit on the number of rows fetched.
        /// </summary>
        int MaxRecordCount { get;set;}

        /// <summary>
        /// Allows several rows to be selected, which yields several parameter sets for commands run
        /// against the selection.
        /// </summary>
        bool MultiRowSelect { get;set;}

        /// <summary>
        /// Format string used to show the record count.
        /// </summary>
        string RecordCountFormat { get;set;}		

        /// <summary>
        /// Set of commands available from each row.
        /// </summary>
        IList<ICommand> Commands { get;set;}

        /// <summary>
        /// Sorts in the query rather than in memory.
        /// </summary>
        bool SortInDataSource { get;set;}

        /// <summary>
        /// Returns true if search results are sortable by its columns.
        /// </summary>
        bool SupportsSorting {get;}

        /// <summary>
        /// Sorting happens only when SupportsSorting is also true.
        /// </summary>
        bool AllowSorting { get;set;}

        /// <summary>
        /// Sorts displayed data by specified column and sort order.
        /// </summary> 
        void Sort(string field, bool ascending);

        /// <summary>
        /// Sorts displayed data in opposite order.
        /// </summary> 
        void ReverseSort();

        /// <summary>
        /// Removes sort.
        /// </summary> 
        void RemoveSort();

        /// <summary>
        /// Returns true if search results are pageable.
        /// </summary>
        bool SupportsPaging {get;}

        /// <summary>
        /// Paging happens only when SupportsPaging is also true.
        /// </summary>
        bool AllowPaging { get;set;}

        /// <summary>
        /// Paging values apply only while paging is on; PageCount follows from PageSize and the row
        /// count.
        /// </summary>
        int CurrentPageIndex { get;set;}

        int PageCount { get;}

        int PageSize { get;set; }

        /// <summary>
        /// Occurs when a command fails the GrantExecute test. Also occurs when Command cannot be parameterized because no parameter sets are returned.
        /// </summary>
        event System.EventHandler<BusinessRuleEventArgs> CommandGrantExecuteFailed;
    }
}
