using System;
using System.Collections.Generic;
using System.Web;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using System.Collections;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
  /// <summary>
  /// Basic implementation of command logic.
  /// </summary>
  public abstract class WebCommandBase : IWebCommand, ICloneable
  {
    /// <summary>
    /// Defaults apply only when RequiredParameters is non-empty. A command with no required
    /// parameters defaults to 0 sets.
    /// </summary>
    private const int DefaultMinParameterSetSize = 1;
    private const int DefaultMaxParameterSetSize = 1;

    // Recommendation: do not alter these dictionaries in derived classes; there's no strong need in altering them in the first place,
    // since all the system controls maintain the supplied values, and updates are unlikely to come from form or some other code as well.
    // To access them from code conveniently, consider using extension methods (C# 3.0) and put them in auxilliary class.
    #region protected member variables
    private string[] requiredParameters = new string[0];
    /// <summary>
    /// Each dictionary is one parameter set (one record), keyed by parameter name.
    /// </summary>
    private List<Dictionary<string,object>> parameters = new List<Dictionary<string,object>>();

    private string[] requiredContextVariables = new string[0];
    private Dictionary<string,string> contextVariables = new Dictionary<string,string>();

    private const string defaultRequiredPermissionDescription = "User doesn't have the required permission to execute the command.";
    private string requiredPermissionDescription = defaultRequiredPermissionDescription;
    #endregion
    
    #region private member variables
    private string key;
    private string text;
    private IMessageFormatter parameterFormatter;

    /// <summary>
    /// The minimal allowed number of parameter sets.
    /// The default value is 1 (if <see cref="RequiredParameters"/> are present),
    /// or 0 (if <see cref="RequiredParameters"/> are absent).
    /// Use <see cref="MinParameterSetSize"/> property to compute actual value (in case if the backing field contains null).
    /// </summary>
    private int? minParameterSetSize = null;

    /// <summary>
    /// The maximum allowed number of parameter sets.
    /// The default value is 1 (if <see cref="RequiredParameters"/> are present),
    /// or 0 (if <see cref="RequiredParameters"/> are absent).
    /// Use <see cref="MaxParameterSetSize"/> property to compute actual value (in case if the backing field contains null).
    /// </summary>
    private int? maxParameterSetSize = null;

    private object requiredPermission;
    private string invokeServerSideExecution;

    private string prependToExecuteOnClient, appendToExecuteOnClient;
    private bool refreshSearchView;

    /// <summary>
    /// Optional provider that fills Parameters on demand from EnsureParameters.
    /// </summary>
    private Procedure<ICommand> SetParameters;
    private Procedure<IWebCommand> GenerateInvokeServerSideExecutionScript;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCommandBase"/> class.
    /// Parameterless constructor is used in a copy constructor, which is essential for .Net2 brand GUI logic.
    /// </summary>
    protected WebCommandBase()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCommandBase"/> class.
    /// </summary>
    /// <param name="key">Command key (same relation as DictionaryEntry.Key, i.e. uniquely identifies command for command executors).</param>
    /// <param name="text">Command text (usually this is the text that appears at command present, i.e. button text).</param>
    public WebCommandBase(string key, string text)
    {
      this.key = key;
      this.text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCommandBase"/> class.
    /// </summary>
    /// <param name="key">Command key (same as <see cref="DictionaryEntry"/>.Key, i.e. uniquely identifies command for command executors).</param>
    /// <param name="text">Command text (usually this is the text that appears at command visual control, i.e. button text).</param>
    /// <param name="requiredParameters">The required parameter names.</param>
    public WebCommandBase(string key, string text, string[] requiredParameters)
    {
      this.key = key;
      this.text = text;
      this.requiredParameters = requiredParameters;
    }

    #region ICommand Members

    /// <summary>
    /// This method executes the command (assumes CallerObject and Actor properties are set already).
    /// </summary>
    public virtual void Execute(object caller)
    {
      Execute(caller, null);
    }

    /// <summary>
    /// Tries to execute the command.
    /// </summary>
    /// <param name="caller">The executing object.</param>
    /// <param name="actor">The executing actor.</param>
    /// <returns>True if the command was successfully executed.</returns>
    public virtual bool TryExecute(object caller, IActor actor)
    {
      // Execute runs only when parameters could be prepared. Otherwise false is returned and
      // nothing runs.
      var executed = false;
      var prepared = this.PrepareForExecution();
      if (prepared)
      {
        this.Execute(caller, actor);
        executed = true;
      }
      return executed;
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="caller">The object that performs command execution.</param>
    /// <param name="actor">The context that determines who performs the command (optional for simple routine commands).</param>
    public abstract void Execute(object caller, IActor actor);

    /// <summary>
    /// Checks if the command is available to the actor (usually is overriden when some broken
    /// rules are attached to the child object).
    /// </summary>
    /// <returns></returns>
    public virtual BusinessRuleCollection IsAvailableToActor(IActor actor)
    {
      // The permission rule is added only when a permission is set. With a null permission, an
      // empty broken-rule set is returned.
      if (actor == null) { throw new ArgumentNullException("actor"); }

      BusinessRuleCollection rules = new BusinessRuleCollection();
      if (this.RequiredPermission != null)
      {
        rules.Add(new BusinessRule(this.Key, actor.HasPermission(this.RequiredPermission), this.RequiredPermissionDescription));
      }
      return rules.GetBrokenRules();
    }

    /// <summary>
    /// Gets the broken rules, which result in the case when user doesn't have rights to execute a command.
    /// </summary>
    /// <param name="actor">The actor.</param>
    /// <returns></returns>
    public virtual BusinessRuleCollection GrantExecute(IActor actor)
    {
      if (actor == null) { throw new ArgumentNullException("actor"); }

      // Broken rules come from IsAvailableToActor, so overrides of that method also decide
      // GrantExecute.
      var brokenRules = IsAvailableToActor(actor);
      if (brokenRules.HasBrokenRules)
      {
        return brokenRules.GetBrokenRules();
      }
      return new BusinessRuleCollection();
    }

    #endregion

    #region Copy semantincs

    /// <summary>
    /// Copies the properties of the specified source into the current object.
    /// All derived classes should always override this method to copy all their specific properties, 
    /// and explicitly invoke the system specific cmd.CopyFrom base class for correct coping process.
    /// </summary>
    /// <param name="source">The source command.</param>
    protected virtual void CopyFrom(WebCommandBase source)
    {
      this.key = source.key;
      this.text = source.text;
      this.prependToExecuteOnClient = source.prependToExecuteOnClient;
      this.appendToExecuteOnClient = source.appendToExecuteOnClient;
      this.refreshSearchView = source.refreshSearchView;
      // Parameter values, context variables, the parameter formatter, the delegates and the cached
      // server-side script are not copied. A clone starts with empty parameters and must refill
      // them.
      CopyRequiredParametersDefinition(source, this);
      CopyRequiredContextVariablesDefinition(source, this);
      CopyPermissionDefinition(source, this);
    }

    /// <summary>
    /// Copies the required parameters definition.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    private static void CopyRequiredParametersDefinition(WebCommandBase source, WebCommandBase target)
    {
      target.minParameterSetSize = source.minParameterSetSize;
      target.maxParameterSetSize = source.maxParameterSetSize;
      // A new array is allocated, so changes to the clone's names do not affect the source. A null
      // source array would throw here.
      target.requiredParameters = new string[source.requiredParameters.Length];
      for (int i = 0; i < target.requiredParameters.Length; i++)
      {
        target.requiredParameters[i] = source.requiredParameters[i];
      }
    }

    /// <summary>
    /// Copies the required context variables definition.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    private static void CopyRequiredContextVariablesDefinition(WebCommandBase source, WebCommandBase target)
    {
      target.requiredContextVariables = new string[source.requiredContextVariables.Length];
      for (int i = 0; i < target.requiredContextVariables.Length; i++)
      {
        target.requiredContextVariables[i] = source.requiredContextVariables[i];
      }
    }

    /// <summary>
    /// Copies the permission definition.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="target">The target.</param>
    private static void CopyPermissionDefinition(WebCommandBase source, WebCommandBase target)
    {
      // The permission object is shared by reference, not copied.
      target.requiredPermission = source.requiredPermission;
      target.requiredPermissionDescription = source.requiredPermissionDescription;
    }

    #region IWebCommand Members

    /// <summary>
    /// Registers the script resource scripts and styles on form (in case if the command is an executable).
    /// </summary>
    public virtual void RegisterClientSideResources()
    {
      // Base implementation does nothing.
    }

    #endregion

    /// <summary>
    /// Gets the command parameter value of datataset result set, e.g. id = (int)cmd["id"];
    /// </summary>
    /// <param name="recordIndex">Index of the record.</param>
    /// <param name="parameterName">The parameter name.</param>
    /// <returns></returns>
    protected object GetParameterValue(int recordIndex, string parameterName)
    {
      if (parameters == null)
      {
        throw new NullReferenceException("Command parameters are not set.");
      }

      // Throws if recordIndex is out of range or the name is not in that set.
      return parameters[recordIndex][parameterName];
    }

    /// <summary>
    /// Reads the context variables from current page.
    /// </summary>
    protected void ReadContextVariables(params string[] variablesToLookFor)
    {
      // Outside a request there is nothing to read from, so the variables stay as they are.
      if (System.Web.HttpContext.Current == null || System.Web.HttpContext.Current.Handler == null)
      {
        // Can't read variables earlier than ASP.NET page request
        return;
      }

      var page = (System.Web.UI.Page)HttpContext.Current.Handler;
      foreach (string variable in variablesToLookFor)
      {
        // Variables already present are kept. The query string takes precedence over session, and
        // session values that are not strings are ignored.
        if (! this.contextVariables.ContainsKey(variable))
        {
          var value = page.Request.QueryString[variable];
          if (value != null)
          {
            this.contextVariables[variable] = value;
          }
          else
          {
            value = page.Session[variable] as string;
            if (value != null)
            {
              this.contextVariables[variable] = value;
            }
          }
        }
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the command key (same as <see cref="DictionaryEntry"/>.Key, i.e. uniquely identifies command for command executors).
    /// </summary>
    /// <value>The command key.</value>
    public virtual string Key {
      get
      {
        // An empty key falls back to Text, so a command created with only a caption is still
        // keyed.
        if (! string.IsNullOrEmpty(key))
        {
          return key;
        }
        return Text;
      }
      set
      {
        key = value;
      }
    }

    /// <summary>
    /// Gets or sets the text used to display the command (for example: Add Member).
    /// In case if it's null, Key is used instead.
    /// This parameter is also used as default <see cref="Key"/> in case if is was not supplied.
    /// </summary>
    /// <value>The text.</value>
    public virtual string Text
    { 
      get
      {
        return text;
      }
      protected set
      {
        text = value;
      }
    }

    /// <summary>
    /// Gets or sets the required parameter names (can be null if no command parameters are mapped, for example for the 'New' command).
    /// </summary>
    /// <value>The required parameters.</value>
    public virtual string[] RequiredParameters
    {
      get
      {
        return this.requiredParameters;
      }
      set
      {
        this.requiredParameters = value;
      }
    }
        
    /// <summary>
    /// Gets the parameter sets of the command (each set should contain <see cref="RequiredParameters"/> listed above).
    /// Note, there can be not more than one parameter set for 'Edit' and other commands.
    /// There can be not more than N parameter sets for 'Accept' and other multiple-record commands, i.e. it's generally recommended to fill values at a time from DataSet.
    /// In case if BusinessObject is null HasParameters returns false and default values could be used for view.
    /// </summary>
    /// <value>The collection of dictionaries (each dictionary represents a parameter set), which serve as a sort of recordset.</value>
    public virtual List<Dictionary<string,object>> Parameters
    {
      get
      {
        return parameters;
      }
      protected set
      {
        parameters = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimal number of parameter sets. The default value is 1 (if <see cref="RequiredParameters"/> are present), or 0 (if <see cref="RequiredParameters"/> are absent).
    /// </summary>
    /// <value>The minimum allowed parameter set size.</value>
    public virtual int MinParameterSetSize
    {
      get
      {
        if (this.minParameterSetSize != null)
        {
          return (int)this.minParameterSetSize;
        }
        // A null RequiredParameters array throws here, although the setter allows null.
        if (RequiredParameters.Length > 0)
        {
          return DefaultMinParameterSetSize;
        }
        return 0;
      }
      set
      {
        // A negative value clears the override and restores the derived default.
        if (value >= 0)
        {
          this.minParameterSetSize = value;
        }
        else
        {
          this.minParameterSetSize = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of parameter sets. The default value is 1 (if <see cref="RequiredParameters"/> are present), or 0 (if <see cref="RequiredParameters"/> are absent).
    /// </summary>
    /// <value>The maximum allowed parameter set size.</value>
    public virtual int MaxParameterSetSize 
    { 
      get
      {
        if (this.maxParameterSetSize != null)
        {
          return (int)this.maxParameterSetSize;
        }
        if (RequiredParameters.Length > 0)
        {
          return DefaultMaxParameterSetSize;
        }
        return 0;
      }
      set
      {
        if (value >= 0)
        {
          this.maxParameterSetSize = value;
        }
        else
        {
          this.maxParameterSetSize = null;
        }
      }
    }

    /// <summary>
    /// Gets the context sensitive parameters this command uses.
    /// For example, if Key is "id" then the caller object is expected to have property 
    /// called "Id" with the value of the Key parameter.)
    /// </summary>
    public virtual string[] RequiredContextVariables
    {
      get
      {
        return requiredContextVariables;
      }
      set
      {
        requiredContextVariables = value;
      }
    }

    public virtual Dictionary<string, string> ContextVariables
    {
      get
      {
        return contextVariables;
      }
      protected set
      {
        contextVariables = value;
      }
    }

    /// <summary>
    /// If the command is executable, this method returns its URL (may return null for non-URLable command, e.g. New, Okay).
    /// In case of ActiveX-controlled IDs it should return a javascript code, which would implement the corresponding operation (only if the client-side code is supported).
    /// This is most convenient for execution of flash commands (e.g. XML transformation at client-side)
    /// but also can be used for implementation less client code of standard commands.
    /// The generator set by <see cref="SetInvokeServerSideExecutionScriptGenerator"/> is responsible for URL generation, so based on it
    /// this method generates correct URL on demand.
    /// </summary>
    /// <value>The command URL.</value>
    public virtual string InvokeServerSideExecution
    {
      protected get
      {
        // The generator runs only while the stored value is empty. It is expected to set the value
        // through the setter on this command.
        if (string.IsNullOrEmpty(this.invokeServerSideExecution) && GenerateInvokeServerSideExecutionScript != null)
        {
          GenerateInvokeServerSideExecutionScript(this);
        }
        return invokeServerSideExecution;
      }
      set
      {
        invokeServerSideExecution = value;
      }
    }
    
    /// <summary>
    /// Code to execute at client size (may be null, in this case command is supposed to be server-side executable).
    /// </summary>
    /// <value></value>
    public virtual string ExecuteOnClient
    {
      get
      {
        string executeOnClientStr = "";
        if (!String.IsNullOrEmpty(PrependToExecuteOnClient))
        {
          executeOnClientStr += PrependToExecuteOnClient;
        }
        // The property getter is used, so the generator runs on demand when the script is still
        // empty.
        if (!String.IsNullOrEmpty(InvokeServerSideExecution))
        {
          executeOnClientStr += InvokeServerSideExecution;
        }
        if (!String.IsNullOrEmpty(AppendToExecuteOnClient))
        {
          executeOnClientStr += AppendToExecuteOnClient;
        }
        return executeOnClientStr;
      }
    }

    /// <summary>
    /// Gets or sets the required permission (can be null if no permission mapping is desired).
    /// </summary>
    /// <value>The required permission.</value>
    public virtual object RequiredPermission
    {
      get
      {
        return this.requiredPermission;
      }
      set
      {
        this.requiredPermission = value;
      }
    }

    /// <summary>
    /// Gets or sets the required permission description.
    /// </summary>
    /// <value>The required permission description.</value>
    public virtual string RequiredPermissionDescription
    {
      get
      {
        return this.requiredPermissionDescription;
      }
      set
      {
        this.requiredPermissionDescription = value;
      }
    }

    /// <summary>
    /// Gets or sets the text to prepend to ExecuteOnClient.
    /// For example, this is used to display javascript confirmation.
    /// </summary>
    /// <value>The prepend to execute on client.</value>
    public virtual string PrependToExecuteOnClient
    {
      get
      {
        return prependToExecuteOnClient;
      }
      set
      {
        prependToExecuteOnClient = value;
      }
    }

    /// <summary>
    /// Gets or sets the text to append to ExecuteOnClient.
    /// </summary>
    /// <value>The append to execute on client.</value>
    public virtual string AppendToExecuteOnClient
    {
      get
      {
        return appendToExecuteOnClient;
      }
      set
      {
        appendToExecuteOnClient = value;
      }
    }

    /// <summary>
    /// Gets or sets the parameter formatter.
    /// </summary>
    /// <value>The parameter formatter.</value>
    public virtual IMessageFormatter ParameterFormatter
    {
      get
      {
        return this.parameterFormatter;
      }
      set
      {
        this.parameterFormatter = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to refresh search view after command execution. Default is false.
    /// </summary>
    /// <value><c>true</c> if search view should be refreshed after command execution; otherwise, <c>false</c>.</value>
    public virtual bool RefreshSearchView
    {
      get
      {
        return this.refreshSearchView;
      }
      set
      {
        this.refreshSearchView = value;
      }
    }
    #endregion Properties

    #region Setting up parameters and URLs

    /// <summary>
    /// Sets the parameter provider method (of type <see cref="Procedure{T}"/> delegate).
    /// This method could substitute the following procedure: 
    /// 1) call the IWebCommand.Parameters.Clear() (it should be cleared before each set of command parameters are filled);
    /// 2) call GetCommandParameters method which in turn fills request parameters from business object;
    /// 3) make sure correct command parameters are mapped to objection instance fields.
    /// Ie. it allows to separate parameter setting methods.
    /// </summary>
    /// <param name="parametersSetter">The parameters setter delegate of type <see cref="Procedure{T}"/> delegate</param>.
    public virtual void SetParameterProviderMethod(Procedure<ICommand> parametersSetter)
    {
      this.SetParameters = parametersSetter;
    }

    /// <summary>
    /// Fills in the command parameters as required by the command object.
    /// </summary>
    /// <returns>True when parameters are ready.</returns>
    public virtual bool PrepareForExecution()
    {
      return EnsureParameters(false);
    }

    /// <summary>
    /// Ensures filling in the command parameters.
    /// You can utilize this method to fill value all command parameters after calling this method,
    /// which eliminates the need for reading values in 'Execute' method. If you are ready to do 
    /// it outside of this method, simply don't call it.
    /// </summary>
    /// <param name="throwExceptionOnError">If set to <c>true</c> will throw exception on error.</param>
    /// <returns>True when parameters are ready.</returns>
    protected virtual bool EnsureParameters(bool throwExceptionOnError)
    {
      // Check existing parameters.
      bool parametersExist = this.Parameters.Count > 0;
      // Existing sets are accepted as they are, without checking the record count. Stale sets must
      // be cleared by the caller first.
      if (parametersExist)
      {
        // Parameters exist, they are ready.
        return true;
      }
      else
      {
        // Parameters don't exist (yet).

        bool parametersNeeded = (RequiredParameters.Length != 0) && (MinParameterSetSize != 0);
        // When no parameters are needed but a setter exists, the setter still runs and the count
        // is checked.
        bool missingSetter = this.SetParameters == null;
        if (!parametersNeeded)
        {
          // Parameters are not needed.
          if (missingSetter)
          {
            // No other operation should be performed, return that parameters are ready.
            return true;
          }
          else
          {
            // A command setter has been supplied, continue parameter querying and return the check results.
          }
        }
        else
        {
          // Parameters are needed.

          if (this.SetParameters == null)
          {
            // There's no means to set parameters, either throw exception, or report parameters missing.
            if (throwExceptionOnError)
            {
              throw new InvalidOperationException("Command parameters are not provided and parameter provider hasn't been assigned.");
            }
            return false;
          }
          else
          {
            // A command setter has been supplied, continue and return the check results.
          }
        }
      }

      // The provider fills Parameters in place. The count is then checked against the min and max
      // limits. Example: with one required parameter and defaults, exactly 1 set passes, and 0 or
      // 2 sets fail.
      this.SetParameters(this);

      bool recordCountIsValid = CheckRecordCountForCommand();
      return recordCountIsValid;
    }

    private bool CheckRecordCountForCommand()
    {
      // The getters never return a negative value, so both checks always apply.
      bool minParametersCheckApplicable = this.MinParameterSetSize >= 0;
      if (minParametersCheckApplicable && this.Parameters.Count < this.MinParameterSetSize)
      {
        return false;
      }

      bool maxParametersCheckApplicable = this.MaxParameterSetSize >= 0;
      if (maxParametersCheckApplicable && this.Parameters.Count > this.MaxParameterSetSize)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Sets (overrides) the Url property to the value returned
    /// from the given procedure. The procedure is passed the instance of this command, so that it
    /// can set the command's Url depending on the command parameters (i.e. when several commands
    /// represent different <see cref="CommandEvents"/> ('New', 'Report', etc) or different urls
    /// for the same event).
    /// </summary>
    /// <param name="invokeServerSideExecutionScriptGenerator">The script generator.</param>
    public virtual void SetInvokeServerSideExecutionScriptGenerator(Procedure<IWebCommand> invokeServerSideExecutionScriptGenerator)
    {
      this.GenerateInvokeServerSideExecutionScript = invokeServerSideExecutionScriptGenerator;
    }

    #endregion
    
    #region ICloneable Members

    /// <summary>
    /// Returns a deep copy of the current object.
    /// </summary>
    /// <returns>A deep copy of the current object.</returns>
    public abstract object Clone();

    #endregion //ICloneable Members
  }
}
