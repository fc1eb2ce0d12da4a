using System;

namespace RentaRel.Web
{
    /// <summary>
    /// Data of an <see cref="ISearchFilter.FilterCommand"/> event: the filter that raised it and the commands it
    /// issued, e.g. <c>FilterStateChanged | Search</c> after its Search button was clicked.
    /// </summary>
    public class SearchFilterCommandEventArgs : EventArgs
    {
        private readonly ISearchFilter filter;
        private readonly SearchFilterCommands commands;

        /// <summary>
        /// Initializes the data of a command issued by the filter.
        /// </summary>
        public SearchFilterCommandEventArgs(ISearchFilter filter, SearchFilterCommands commands)
        {
            this.filter = filter;
            this.commands = commands;
        }

        /// <summary>
        /// Gets the filter that issued the commands.
        /// </summary>
        public ISearchFilter Filter
        {
            get { return this.filter; }
        }

        /// <summary>
        /// Gets the commands issued; several may be combined.
        /// </summary>
        public SearchFilterCommands Commands
        {
            get { return this.commands; }
        }
    }
}
