using System;
using System.Collections.Generic;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{

    /// <summary>
    /// An interface to panels with search conditions like SearchFilter. Can be used in your custom list form layouts. 
    /// </summary>
    public interface ISearchFilter
    {
        /// <summary>
        /// Settings of the search filter
        /// </summary>
        IDictionary<string, object> GetSettings();

        /// <summary>
        /// Applies filter settings
        /// </summary>
        void ApplySettings(IDictionary<string, object> properties);

        /// <summary>
        /// Writes filter values to the underlying search fields
        /// </summary>
        void WriteToSearchFields();

        /// <summary>
        /// Writes filter values to the underlying search fields.  If overwriteAutoPopulateFields is true, the underlying search fields will be written to, even if the AutoPopulate flag is set to true.  If overwriteHiddenFields is true, the underlying search fields will be written to, even if the Hidden flag is set to true.
        /// </summary>
        void WriteToSearchFields(bool overwriteAutoPopulatedFields, bool overwriteHiddenFields);

        /// <summary>
        /// Reads filter values from the underlying search fields.
        /// </summary>
        void ReadSearchFields();

        /// <summary>
        /// Engine whose fields the filter reads from and writes to.
        /// </summary>
        ISearchEngine Engine {get;set;}

        /// <summary>
        /// Raised with one of the SearchFilterCommands values.
        /// </summary>
        event System.EventHandler<SearchFilterCommandEventArgs> FilterCommand;
        /// <summary>
        /// Used to parse and show filter values as text.
        /// </summary>
        IMessageFormatter Formatter { get; set;}

        /// <summary>
        /// A key, value pairs of properties to change on specific search fields in the search engine.  The key is the Field.ColumnName for the DbColumn object.  The value is an XML string as defined by the Field.PersistedState property.  Values will override what the search engine currently has for the field's PersistedState.
        /// </summary>
        IDictionary<string, string> PredefinedSearchEngineFieldsStates { get; set;}

    }
}
