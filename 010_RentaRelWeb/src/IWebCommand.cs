using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
  /// <summary>
  /// Represents an action (usually mapped to a button).
  /// </summary>
  public interface IWebCommand : ICommand
  {
    /// <summary>
    /// Gets or sets the text used to display the command (for example: Add Member).
    /// In case if it's null, Key is used instead.
    /// </summary>
    new string Text { get; }

    /// <summary>
    /// Gets the context sensitive parameters this command uses.
    /// For example, if Key is "id" then the caller object is expected to have property 
    /// called "Id" with the value of the Key parameter.)
    /// </summary>
    string[] RequiredContextVariables { get; set; }

    /// <summary>
    /// Gets or sets the required permission (can be null if no permission mapping is desired).
    /// </summary>
    /// <value>The required permission.</value>
    object RequiredPermission { get; set; }

    /// <summary>
    /// Gets or sets the required permission description.
    /// </summary>
    /// <value>The required permission description.</value>
    string RequiredPermissionDescription { get; set; }

    /// <summary>
    /// Sets the parameter provider method (of type <see cref="Procedure{T}"/> delegate), which fills
    /// the command parameters (each set of command parameters represents a record from the result set).
    /// Note, there can be 1 set of parameters (for commands like 'Edit'); up to N sets (for batch commands like 'Accept'),
    /// or no parameters at all (commands like 'New').
    /// </summary>
    /// <param name="parametersSetter">The parameters setter.</param>
    void SetParameterProviderMethod(Procedure<ICommand> parametersSetter);

    /// <summary>
    /// Sets (overrides) the InvokeServerSideExecution property to the value returned
    /// from the given procedure. The procedure is passed the instance of this command, so that it
    /// can set the command's Url depending on the command parameters (i.e. when several commands
    /// represent different <see cref="CommandEvents"/> ('New', 'Report', etc) or different urls
    /// for the same event).
    /// </summary>
    /// <param name="invokeServerSideExecutionScriptGenerator">The script generator.</param>
    void SetInvokeServerSideExecutionScriptGenerator(Procedure<IWebCommand> invokeServerSideExecutionScriptGenerator);

    /// <summary>
    /// Gets or sets the text to prepend to ExecuteOnClient.
    /// For example, this is used to display javascript confirmation.
    /// </summary>
    /// <value>The prepend to execute on client.</value>
    string PrependToExecuteOnClient { get; set; }

    /// <summary>
    /// Gets or sets the text to append to ExecuteOnClient.
    /// </summary>
    /// <value>The append to execute on client.</value>
    string AppendToExecuteOnClient { get; set; }

    /// <summary>
    /// Gets or sets the parameter formatter.
    /// </summary>
    /// <value>The parameter formatter.</value>
    IMessageFormatter ParameterFormatter { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to refresh search view after command execution.
    /// </summary>
    /// <value><c>true</c> if search view should be refreshed after command execution; otherwise, <c>false</c>.</value>
    bool RefreshSearchView { get; set; }
        
    /// <summary>
    /// Fills in the command parameters as required by the command object.
    /// You can utilize this method to fill value all command parameters after calling this method,
    /// which eliminates the need for reading values in 'Execute' method. If you are ready to do 
    /// it outside of this method, simply don't call it.
    /// </summary>
    /// <returns>True when parameters are ready.</returns>
    bool PrepareForExecution();

    /// <summary>
    /// Returns a text string containing the client-side code to use for executing a client application command. If null is returned,
    /// the command will be executed by posting back to the server.
    /// </summary>
    string ExecuteOnClient { get; }

    /// <summary>
    /// Sets a script that invokes server-side execution of the command.
    /// </summary>
    string InvokeServerSideExecution { set;}

    /// <summary>
    /// Registers client-side resources required by the command.
    /// </summary>
    void RegisterClientSideResources();
  }
}
