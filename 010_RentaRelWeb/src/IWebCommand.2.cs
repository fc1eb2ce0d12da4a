using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// A web version of Command object. WebCommands support various javascript calls, parameter validation before calling execution,  more refined execution control,
    /// and more safety.
    /// </summary>
    public interface IWebCommand : ICommand, System.ICloneable
    {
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

        /// <summary>
        /// Registers a callback that builds the server-call script.
        /// </summary>
        void SetInvokeServerSideExecutionScriptGenerator(Delegates.Procedure<IWebCommand> invokeServerSideExecutionScriptGenerator);
    }
}
