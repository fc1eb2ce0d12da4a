using System;

namespace RentaRel.Web
{
    /// <summary>
    /// A delegate type for hooking up CancelCommand event.
    /// </summary>
    public delegate void CancelCommandEventHandler(Object sender, CancelCommandEventArgs e);

    /// <summary>
    /// Data of a command that its handler may cancel, e.g. a collection editor's "begin inserting" command that the
    /// entity form takes over to open a custom child form instead.
    /// </summary>
    public class CancelCommandEventArgs : System.Web.UI.WebControls.CommandEventArgs
    {
        /// <summary>
        /// Initializes the data of the command with the given name and argument.
        /// </summary>
        public CancelCommandEventArgs(string commandName, object argument)
            : base(commandName, argument)
        {
        }

        /// <summary>
        /// Gets or sets whether the command's own action is skipped.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
