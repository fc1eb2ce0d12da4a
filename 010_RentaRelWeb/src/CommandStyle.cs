using System;

namespace RentaRel.Web
{
    /// <summary>
    /// How a command display (<see cref="CommandToolBar"/>, <see cref="CommandMenu"/>) shows one
    /// command: its text and description (which override the command's own), extended properties
    /// written to the generated button or menu item, and what happens to it when the actor may not
    /// run it.
    /// </summary>
    public class CommandStyle
    {
        /// <summary>
        /// What a display does with a command the actor may not run.
        /// </summary>
        public enum DisableStyle
        {
            /// <summary>
            /// The display decides: an unavailable command is hidden, a command not granted for the
            /// selected records is disabled.
            /// </summary>
            Automatic,

            /// <summary>
            /// The command is hidden.
            /// </summary>
            Hide,

            /// <summary>
            /// The command is shown disabled.
            /// </summary>
            Disable,

            /// <summary>
            /// The command is left as it is.
            /// </summary>
            None
        }

        private string key;
        private string text;
        private string description;
        private ObjectProperties extendedProperties = new ObjectProperties();
        private DisableStyle unavailableStyle;
        private DisableStyle notGrantedStyle;

        public CommandStyle()
        {
        }

        public CommandStyle(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Key of the command (<see cref="ICommand.Key"/>) this style applies to.
        /// </summary>
        public string Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// Text shown instead of the command's text; null keeps the command's text.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Tooltip of the command; null falls back to the text.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Properties written to the generated control (for example ImageUrl, CssClass or ButtonType).
        /// </summary>
        public ObjectProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
        }

        /// <summary>
        /// What happens when the actor lacks the command's required permission.
        /// </summary>
        public DisableStyle UnavailableStyle
        {
            get { return this.unavailableStyle; }
            set { this.unavailableStyle = value; }
        }

        /// <summary>
        /// What happens when the command is not granted for the selected records, or the number of
        /// selected records does not suit it.
        /// </summary>
        public DisableStyle NotGrantedStyle
        {
            get { return this.notGrantedStyle; }
            set { this.notGrantedStyle = value; }
        }
    }
}
