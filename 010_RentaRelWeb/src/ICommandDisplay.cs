using System.Collections.Generic;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{

    /// <summary>
    /// Defines command display and execution.
    /// </summary>
    public interface ICommandDisplay
    {
        /// <summary>
        /// Defines command hierarchy. Only end commands (i.e. leaves) are displayed on the screen.
        /// </summary>
        CommandGroupStyle CommandHierarchy { get; set;}

        /// <summary>
        /// Commands that can be executed.
        /// Bindable
        /// </summary>
        IList<ICommand> Commands {get;set;}

        /// <summary>
        /// Actor who runs the commands. This property is used to check command access using Grant() rules.
        /// </summary>
        IActor Actor {get;set;}

        /// <summary>
        /// Message formatter that will be used to convert command parameters to string.
        /// This property can be used to localize the display and apply custom formatting to command
        /// parameter display.
        /// </summary>
        IMessageFormatter Formatter { get;set;}
		
        /// <summary>
        /// Returns settings of this command display.
        /// </summary>
        IDictionary<string, object> GetSettings();

        /// <summary>
        /// Applies settings of another command display.
        /// </summary>
        /// <param name="settings">A dictionary of property values.</param>
        void ApplySettings(IDictionary<string, object> settings);
    }
}
