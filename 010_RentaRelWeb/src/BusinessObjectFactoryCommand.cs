using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Collections;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
  /// <summary>
  /// Command representing one method of the <see cref="IBusinessObjectFactory"/>.
  /// By default, the command supports no parameters. Parameters can be mapped to
  /// the subtype ID, and to the properties of the business object.
  /// 
  /// Execute and GrantExecute are implemented in the command, and use the mappings
  /// to retrieve the method call parameters from text values provided by the view
  /// through the <see cref="IDataParameterSet"/> values. All values provided
  /// through the parameter set are provided as strings. The <see cref="BusinessObjectFactoryCommand"/>
  /// will than convert them to appropriate types, and set values on the
  /// business object being built. It will then execute the factory "new" method.
  /// 
  /// Multiple parameter sets can be submitted for simmultaneous execution of the command,
  /// Each parameter set generates a single call the business object factory method,
  /// and these calls are then sent to the executive one by one.
  /// </summary>
  /// <typeparam name="TBizObject">Type of the business object that is built.</typeparam>
  /// <typeparam name="TFactory">Type of the factory that builds the business object.</typeparam>
  public class BusinessObjectFactoryCommand<TBizObject, TFactory> : WebCommandBase
    where TBizObject : class, IBusinessObject
    where TFactory : IBusinessObjectFactory<TBizObject>, new()
  { 
    #region statics

    /// <summary>
    /// Stays null when any of the three app settings is missing; BuildObject then falls back to
    /// UserSession.UiCulture.
    /// </summary>
    private static readonly Function<CultureInfo> DefaultUiCultureProvider;

    /// <summary>
    /// This runs once per closed generic type. A missing assembly, class or method throws here, and
    /// the failure surfaces as a TypeInitializationException on first use of that command type.
    /// </summary>
    static BusinessObjectFactoryCommand()
    {
        var uiCultureProviderAssemblyName = ConfigurationManager.AppSettings[
                "RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderAssembly"];
        var uiCultureProviderClassName    = ConfigurationManager.AppSettings[
                "RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderClass"];
        var uiCultureProviderMethodName   = ConfigurationManager.AppSettings[
                "RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderMethod"];
        if (! string.IsNullOrEmpty(uiCultureProviderAssemblyName)
          &&! string.IsNullOrEmpty(uiCultureProviderClassName)
          &&! string.IsNullOrEmpty(uiCultureProviderMethodName))
        {
            var asm = Assembly.Load(uiCultureProviderAssemblyName);
            var type = asm.GetType(uiCultureProviderClassName);
            if (type == null)
                throw new InvalidOperationException(
                  "Cannot load the '" + uiCultureProviderClassName + "' class.");
            var method = type.GetMethod(uiCultureProviderMethodName, 
              BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);
            if (method == null)
                throw new InvalidOperationException(
                  "The class '" + uiCultureProviderClassName + "' does not contain a static method '"
                  + uiCultureProviderMethodName + "'.");
            // The configured method must be static, take no parameters and return CultureInfo, or
            // CreateDelegate throws.
            DefaultUiCultureProvider = (Function<CultureInfo>) 
              Delegate.CreateDelegate(typeof(Function<CultureInfo>), method);
        }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Creates an uninitialized command.
    /// </summary>
    protected BusinessObjectFactoryCommand()
    {
    }

    /// <summary>
    /// Creates a command.
    /// </summary>
    /// <param name="key">
    /// Unique ID of the command. This ID can be used to retrieve the 
    /// command from the <see cref="IWebCommandProcessor"/>.
    /// </param>
    /// <param name="text">
    /// Translatable text displayed to the user. For non-permitted commands,
    /// optional appendix (<see cref="WebCommand.ReasonCannotExecute"/>) may be added.
    /// </param>
    public BusinessObjectFactoryCommand(string key, string text) : base(key, text)
    {
    }
    #endregion

    #region fields

    private string executeMethod;

    /// <summary>
    /// Each SetExecuteMethod overload call appends to this list and nothing clears it, so repeated
    /// calls accumulate extra trailing arguments.
    /// </summary>
    private ArrayList additionalExecuteArguments = new ArrayList();

    private string grantExecuteMethod;

    //data item-method parameter mappings
    private IDictionary<string, string> parameterToPropertyMappings = new Dictionary<string, string>();

    private Function<CultureInfo> messageSourceCultureProvider = DefaultUiCultureProvider;

    private bool refreshSearchView;
    #endregion

    #region parameter mappings

    /// <summary>
    /// Set the method to having no parameter as the "new" method of the factory, that 
    /// will be called upon the command is executed.
    /// </summary>
    /// <param name="method">The factory method</param>
    public virtual void SetExecuteMethod(Procedure<IActor> method)
    {
      if (method == null)
      {
        throw new ArgumentNullException("method");
      }
      // Only the method name is kept; it is later invoked by name on the built business object,
      // not on the factory the delegate came from.
      executeMethod = method.Method.Name;
    }

    /// <summary>
    /// Set the method to having one additional parameter as the "new" method of the factory, that 
    /// will be called upon the command is executed. The parameter supplied is appended to the
    /// call.
    /// </summary>
    /// <param name="method">the "new" factory method.</param>
    /// <param name="arg">additional parameter</param>
    public virtual void SetExecuteMethod<TAdditionalArg>(Procedure<IActor, TAdditionalArg> method, TAdditionalArg arg)
    {
      if (method == null)
      {
        throw new ArgumentNullException("method");
      }
      executeMethod = method.Method.Name;
      additionalExecuteArguments.Add(arg);
    }

    /// <summary>
    /// Set the method used to authorize execution of the factory "new"
    /// method.
    /// </summary>
    /// <param name="method">The authorization method.</param>
    public virtual void SetGrantExecuteMethod(Function<BusinessRuleCollection, IActor> method)
    {
      // Null turns off the per-object grant check in GrantExecute.
      grantExecuteMethod = (method != null) ? method.Method.Name : null;
    }

    /// <summary>
    /// Set the method used to determine the current UI culture of user.
    /// </summary>
    /// <param name="method">The culture provider</param>
    public virtual void SetMessageSourceCultureProvider(Function<CultureInfo> method)
    {
      messageSourceCultureProvider = method;
    }

    #endregion

    #region data parameter to business object property mappings

    /// <summary>
    /// Remove all the mappings set between data item names
    /// and business object property names.
    /// </summary>
    public virtual void ClearMappings()
    {
      parameterToPropertyMappings.Clear();
    }

    /// <summary>
    /// Map the data item to the business object's property. When 
    /// a new business object is built in the <see cref="Execute(object, IActor)"/>
    /// or the <see cref="GrantExecute(IActor)"/> methods, the string value
    /// provided by data item is converted to the type of the business object's
    /// property, and implicitly assigned.
    /// </summary>
    /// <param name="parameterName">
    /// Name of a parameter in each <see cref="IDataParameterSet"/>.
    /// Each set is used to generate one new business object instance.</param>
    /// <param name="bizObjectProperty">Name of the business object's property that the
    /// <see cref="IDataParameterSet"/> data item value will be assigned to.</param>
    /// 
    /// <example>
    /// <para>The shortest description of what this method is doing is:</para>
    /// 
    /// <code>
    /// TFactory factory = new TFactory();
    /// factory.NewBusinessObject(actor, ...).Property = dataItem.Value;
    /// </code>
    /// 
    /// <para>Note that the code example is too simplistic. The factory method
    /// is created, and depending on what <see cref="MapProperty"/> and 
    /// <see cref="MapSubtypeIdParameter"/> were used, it may contain some arguments.
    /// Also, to each of the <see cref="IDataParameterSet"/> added to the 
    /// <see cref="Parameters"/>, an individual business object will be created.</para>
    /// </example>
    /// 
    /// <remarks>
    /// <para>
    /// The factory method executed by this command is created and executed multiple
    /// times within the Execute method's implementation. There is one instance
    /// of the factory method executed/executable for each instance of
    /// <see cref="IDataParameterSet"/> in the <see cref="Parameters"/> collection.
    /// 
    /// Therefore, <see cref="MapProperty"/> will apply to each of those executable
    /// factory methods.
    /// </para>
    /// </remarks>
    public virtual void MapProperty(string parameterName, string bizObjectProperty)
    {
      // Dictionary.Add throws on a duplicate parameter name, so each data item can map to only one
      // property.
      parameterToPropertyMappings.Add(parameterName, bizObjectProperty);
      // Keeps RequiredParameters equal to the mapped parameter names, so ValidateParameters
      // rejects any set that lacks a mapped item.
      MatchRequiredParametersToPropertyMappings();
    }

    private void MatchRequiredParametersToPropertyMappings()
    {
      ICollection<string> parametersList   = parameterToPropertyMappings.Keys;
      RequiredParameters                   = new string[parametersList.Count];
      parametersList.CopyTo(RequiredParameters, 0);
    }

    /// <summary>
    /// Only for multisubtype object factories. Map the data item
    /// to the subtype id argument of the factory method.
    /// </summary>
    /// <param name="parameterName">
    /// Name of a parameter in each <see cref="IDataParameterSet"/>.
    /// Each set is used to generate one new business object instance.</param>
    public virtual void MapSubtypeIdParameter(string parameterName)
    {
      // A factory with no subtype property name yields a null or empty name here, and the mapping
      // Add is then invalid.
      string subtypeIdPropertyName = new TFactory().SubtypeIdPropertyName;
      MapProperty(parameterName, subtypeIdPropertyName);
    }

    /// <param name="propertyName">Name of the business object property.</param>
    /// <returns>
    /// The data parameter name mapped to the business object property.
    /// </returns>
    private string GetParameterMappedToProperty(string propertyName)
    {
      foreach (KeyValuePair<string,string> pair in parameterToPropertyMappings)
      {
        if (pair.Value == propertyName)
          return pair.Key;
      }
      return null;
    }

    private TBizObject BuildObject(IDictionary<string, object> paramsAndValues)
    {
        // An explicitly set provider wins. A provider set to null falls back to the session
        // culture, not to the configured default.
        CultureInfo cultureInfo = (messageSourceCultureProvider == null)
                                  ? UserSession.UiCulture
                                  : messageSourceCultureProvider();

        TBizObject newBizObject;
        var factory = new TFactory();
        string subtypeIdPropertyName    = factory.SubtypeIdPropertyName;
        // Without a subtype property, the object is created from culture alone and the subtype
        // mapping is not required.
        if (string.IsNullOrEmpty(subtypeIdPropertyName))
        {
            newBizObject = factory.NewBusinessObject(cultureInfo, null);
        }
        else
        {
            string parameterMappedToSubtypeId = GetParameterMappedToProperty(subtypeIdPropertyName);
            if (string.IsNullOrEmpty(parameterMappedToSubtypeId))
                throw new InvalidOperationException(
                  "Subtype ID data parameter is not mapped to factory method argument. Use "
                + "MapSubtypeIdParameter method to map it.");
            PropertyInfo idProperty = typeof(TBizObject).GetProperty(subtypeIdPropertyName);
            if (idProperty == null)
                throw new InvalidOperationException(
                  "Cannot find public subtype ID property in the base class. Property name: " + subtypeIdPropertyName);
            string subtypeIdDataItemName = parameterMappedToSubtypeId;
            if (string.IsNullOrEmpty(subtypeIdDataItemName))
                throw new InvalidOperationException("Data parameter that provides subtype ID was not provided.");
            // The indexer throws if the set lacks this item; ValidateParameters has already
            // checked every mapped name.
            object subtypeIdStrValue = paramsAndValues[subtypeIdDataItemName];
            // Convert.ChangeType uses the current thread culture for strings, so numeric or date
            // formats follow the server culture. A null value converts only for reference target
            // types.
            object subtypeIdValue = Convert.ChangeType(subtypeIdStrValue, idProperty.PropertyType);
            newBizObject = factory.NewBusinessObject(cultureInfo, subtypeIdValue);
        }

        // The subtype mapping is also applied here, so the subtype property is assigned again
        // after construction.
        foreach (KeyValuePair<string, string> mapping in parameterToPropertyMappings)
        {
            string dataItemName = mapping.Key;
            string bizObjectPropertyName = mapping.Value;
            // The property is looked up on the runtime type, so properties of a derived subtype
            // can be mapped. An unknown name yields null and then a NullReferenceException.
            PropertyInfo bizObjectProperty = newBizObject.GetType().GetProperty(bizObjectPropertyName);
            object dataItemValue = paramsAndValues[dataItemName];
            object typedValue = Convert.ChangeType(dataItemValue, bizObjectProperty.PropertyType);
            bizObjectProperty.SetValue(newBizObject, typedValue, null);
        }
        return newBizObject;
    }

    #endregion

    #region properties

    /// <summary>
    /// Indicate whther the referring view should be refreshed, after the command
    /// was successfully executed.
    /// </summary>
    public override bool RefreshSearchView
    {
      set { refreshSearchView = value; }
      get { return refreshSearchView; }
    }
    
    #endregion

    #region validation methods

    /// <summary>
    /// Ensures that the command has all required parameters, and
    /// that the number of parameter sets is within the defined range.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// Parameter validation failed.
    /// </exception>
    protected virtual void ValidateParameters()
    {
      // MinParameterSetSize and MaxParameterSetSize bound the number of records, not the number of
      // fields per record.
      if (Parameters.Count < MinParameterSetSize)
      {
        throw new InvalidOperationException(
          "Command requires that at least " + MinParameterSetSize +
          " records are provided before execution. Parameters collection contains: " + Parameters.Count + " records.");

      }
      if (Parameters.Count > MaxParameterSetSize)
      {
        throw new InvalidOperationException(
          "Command requires that at most " + MaxParameterSetSize +
          " records are provided. Parameters collection contains: " + Parameters.Count + " records.");
      }

      if (RequiredParameters.Length > 0)
      {
        foreach (IDictionary<string, object> parameterSet in Parameters)
        {
          foreach (string requiredParameter in RequiredParameters)
          {
            if (!parameterSet.ContainsKey(requiredParameter))
            {
              throw new InvalidOperationException("Parameter '" + requiredParameter + "' is required but it was not provided.");
            }
          }
        }
      }
    }
    #endregion

    #region WebCommand impl.

    /// <summary>
    /// Determines whether the command can be executed by the given <see cref="IActor"/>.
    /// </summary>
    /// <param name="actor">actor trying to execute the command.</param>
    public override BusinessRuleCollection GrantExecute(IActor actor)
    {
      // Both GrantExecute and Execute fill and validate parameters first, since BuildObject
      // indexes into each set without further checks.
      EnsureParameters(true);
      ValidateParameters();

      BusinessRuleCollection rules = base.GrantExecute(actor);
      // The per-object grant runs only when the base rules pass, and it stops at the first set
      // that breaks a rule, so later sets are not checked.
      if (rules.AllRulesAreObeyed && grantExecuteMethod != null)
      {
        // execute and cascade grant rules
        foreach (IDictionary<string, object> parameterSet in Parameters)
        {
            TBizObject newBizObject = BuildObject(parameterSet);

            rules.Add((BusinessRuleCollection)ReflectionUtil.InvokeMethod(newBizObject, grantExecuteMethod, new object[] { actor }));
            if (rules.HasBrokenRules)
            {
                break;
            }
        }
      }
      // Only broken rules are returned, so an empty collection means execution is allowed.
      return rules.GetBrokenRules();
    }

    /// <summary>
    /// Executes the command, regardless of what <see cref="IActor"/> is passed.
    /// </summary>
    /// <param name="caller">object that invoked the command.</param>
    /// <param name="actor">actor trying to execute the command.</param>
    /// <exception cref="InvalidOperationException">
    /// Parameter validation failed.
    /// </exception>
    public override void Execute(object caller, IActor actor)
    {
      EnsureParameters(true);
      ValidateParameters();

      // Each set builds and invokes one object in order; an exception stops the loop, so earlier
      // calls are not undone.
      foreach (IDictionary<string, object> parameterSet in Parameters)
      {
        TBizObject newBizObject = BuildObject(parameterSet);

        // The actor always comes first, followed by every accumulated additional argument in the
        // order they were added.
        object[] arguments = new object[additionalExecuteArguments.Count + 1];
        arguments[0] = actor;
        if (additionalExecuteArguments.Count > 0)
        {
          additionalExecuteArguments.CopyTo(arguments, 1);
        }

        ReflectionUtil.InvokeMethod(newBizObject, executeMethod, arguments);
      }

      if (RefreshSearchView)
      {
        ISearchView searchView = caller as ISearchView;
        if (searchView != null)
        {
          searchView.Search();
        }
      }
    }
    #endregion

    #region cloning

    /// <summary>
    /// Create a deep copy of the command.
    /// </summary>
    public override object Clone()
    {
      // Derived types must override Clone because this creates only the base type and would lose
      // the derived state.
      if (GetType() != typeof(BusinessObjectFactoryCommand<TBizObject, TFactory>))
      {
        throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
      }

      BusinessObjectFactoryCommand<TBizObject, TFactory> clone = new BusinessObjectFactoryCommand<TBizObject, TFactory>();
      clone.CopyFrom(this);
      return clone;
    }

    /// <summary>
    /// Copy each of the properties of the <c>source</c> to the current
    /// instance of the class.
    /// </summary>
    /// <param name="source">command to copy from.</param>
    protected virtual void CopyFrom(BusinessObjectFactoryCommand<TBizObject, TFactory> source)
    {
      base.CopyFrom(source);
      //commands
      executeMethod = source.executeMethod;
      // This is a shallow copy of the list: the argument objects themselves are shared with the
      // source.
      additionalExecuteArguments = (ArrayList)source.additionalExecuteArguments.Clone();
      grantExecuteMethod = source.grantExecuteMethod;

      //parameter mappings
      parameterToPropertyMappings = new Dictionary<string,string>();
      foreach (KeyValuePair<string, string> mapping in source.parameterToPropertyMappings)
      {
        parameterToPropertyMappings.Add(mapping.Key, mapping.Value);
      }

      refreshSearchView = source.refreshSearchView;

      messageSourceCultureProvider = source.messageSourceCultureProvider;
    }
    #endregion
  }
}
