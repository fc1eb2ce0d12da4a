using System;
using System.Collections.Generic;
using System.Web.UI;
using RentaRel.BusinessLayer;
using Delegates = RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
    /// <summary>
    /// Describes a command used to call a business action.
    /// This managed wrapper around the command concept provides service methods to run business actions efficiently with protection from race conditions,
    /// action safety validation, diposal of outdated or superfluous records, making easier to work with complex parameter sets. 
    /// </summary>
    public interface ICommand : System.ICloneable
    {
        /// <summary>
        /// A unique key used to identify a command within a command pool.
        /// The key is implicitly used to set a display text for a button that bound to this command in the <see cref="M:CommandDisplayHandler.BuildButton"/>.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Returns a command text. 
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Returns a string array containing names of all parameters required by this command (both optional and mandatory).
        /// </summary>
        string[] RequiredParameters { get; }
               
        /// <summary>
        /// Returns a minimum set size. A minimum set size asserts that the command can only be executed when its parameter list contains a minimum number of values for each parameter.
        /// Usually if minimum size is not zero, a Format string is also provided to format the parameter values.
        /// </summary>
        int MinParameterSetSize{ get; }
        
        /// <summary>
        /// Returns a maximum set size. A maximum set size asserts that the command can only be executed when its parameter list contains a maximum number of values for each parameter.
        /// If Max size is -1 then all possible records are allowed (up to the business rules determined by the verb) </summary>
        int MaxParameterSetSize{ get;}
        
        /// <summary>
        /// Returns a list of mandatory context variables for the command. Context variables are data variables that need to be passed to
        /// commandDisplay on the current web form context.
        /// </summary>
        string[] RequiredContextVariables{ get;}

        /// <summary>
        /// Gets or sets an expression format string used to format the command's parameters when they are displayed on screen.
        /// Note that display and button format strings are the same.
        /// </summary>
        IMessageFormatter ParameterFormatter{get;set;}
        
        /// <summary>
        /// Returns a list of command parameters. Command parameters provide required input data to the action. 
        /// The parameter list is typically renderd as a hyperlink on the web app's user interface.
        /// </summary>
        List<Dictionary<string, object>> Parameters { get;}

        /// <summary>
        /// Gets or sets a collection of optional context variables for the command.
        /// </summary>
        Dictionary<string, string> ContextVariables { get; }
        
        #region methods
        /// <summary>
        /// Executes a command on behalf of a caller.
        /// </summary>
        /// <param name="caller">The caller of this command.</param>
        void Execute(object caller);

        /// <summary>
        /// Executes a command on behalf of a caller and a delegate actor.
        /// The command is called for each set of parameters, so a caller might execute a command multiple times if there are multiple distinct sets of parameters.
        /// </summary>
        /// <param name="caller">The caller of this command.</param>
        /// <param name="actor">The actor executing this command.</param>
        void Execute(object caller, IActor actor);


        /// <summary>
        /// Checks if a command can be executed and if yes, executes this command and returns true. 
        /// </summary>
        /// <param name="caller">The caller of this command.</param>
        /// <param name="actor">The actor executing this command.</param>
        bool TryExecute(object caller, IActor actor);
        #endregion
        
        /// <summary>
        /// Provides detailed explanations why a command is unavailable (if it is) to the specified actor. 
        /// If all business rules evaluate to true, the command is considered available, indicated by an empty BusinessRuleCollection object returned.
        /// </summary>
        BusinessRuleCollection IsAvailableToActor(IActor actor);

        /// <summary>
        /// Provides detailed explanations why a command is inaccessible to the specified actor. A command might be unavailable but accessible or vice versa.
        /// If all business rules evaluate to true, the command is considered grantable, indicated by an empty BusinessRuleCollection object returned.
        /// </summary>
        BusinessRuleCollection GrantExecute(IActor actor);

        /// <summary>
        /// Registers a callback that fills this command's parameter sets.
        /// </summary>
        void SetParameterProviderMethod(Delegates.Procedure<ICommand> parametersSetter);

        /// <summary>
        /// Refresh and parameterize the command if necessary before calling its Execute() method.
        /// </summary>
        /// <returns>
        /// If returns true, the command is ready for use and the ForeignKeyParameters property contains the parameters.
        /// If returns false, the command can not be executed in the current context (callback state) and the command instance shoud not be executed.
        /// </returns>
        bool PrepareForExecution();
    }
}
