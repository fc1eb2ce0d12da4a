using System;
using System.Collections.Generic;
using System.Collections;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
 /// <summary>
 /// Generic command that creates a new instance of the specified type with its default constructor for each parameter
 /// set, copies the mapped parameters into the object's properties and invokes the execute method on it.
 /// It is the twin of <see cref="BusinessObjectFactoryCommand{T}"/>, which builds the object through a static factory
 /// method instead.
 /// </summary>
 /// <typeparam name="T">Type of object to create</typeparam>
 public class BusinessObjectCommand<T> : WebCommandBase
  where T : new()
 {
  #region Construction

  /// <summary>
  /// Default constructor.
  /// </summary>
  protected BusinessObjectCommand()
  {
  }

  /// <summary>
  /// Creates a new instance with specified parameters.
  /// </summary>
  /// <param name="key">The unique key for this command.</param>
  /// <param name="text">Command's Text property.</param>
  public BusinessObjectCommand(string key, string text) : base(key, text)
  {
  }

  #endregion

  #region Configuration members

  /// <summary>
  /// Sets execute method for this command which will be called while executing.
  /// The argument will be passed to the target method in addition to common "user" actor argument.
  /// </summary>
  /// <typeparam name="TAdditionalArg">Type of method argument.</typeparam>
  /// <param name="method">Method to be executed on a target object. Only its name is kept; it is found again on
  /// each built object.</param>
  /// <param name="arg">Argument value which will be passed to the target method in addition to common "user" actor
  /// argument.</param>
  public virtual void SetExecuteMethod<TAdditionalArg>(Procedure<IActor, TAdditionalArg> method, TAdditionalArg arg)
  {
   if ((object)method == null)
   {
    throw new ArgumentNullException("method");
   }
   this.executeMethod = method.Method.Name;
   this.additionalExecuteArguments.Add(arg);
  }

  /// <summary>
  /// Sets grant execute method for this command, which will be called while granting execution.
  /// </summary>
  /// <param name="method">Method to be executed on a target object.</param>
  public virtual void SetGrantExecuteMethod(Function<BusinessRuleCollection, IActor> method)
  {
   this.grantExecuteMethod = method == null ? null : method.Method.Name;
  }

  /// <summary>
  /// Gets or sets a value determining whether a search view on the form where the command has been used should be
  /// refreshed after executing this command. Default is false.
  /// </summary>
  public override bool RefreshSearchView
  {
   get
   {
    return refreshSearchView;
   }

   set
   {
    this.refreshSearchView = value;
   }
  }

  /// <summary>
  /// Adds parameter to property mapping entry: the value of the parameter is copied into the property of each
  /// built object. The mapped parameter names are the command's required parameters.
  /// </summary>
  /// <param name="parameterName">Parameter name.</param>
  /// <param name="bizObjectProperty">Property name of bizObject.</param>
  public virtual void MapProperty(string parameterName, string bizObjectProperty)
  {
   this.parameterToPropertyMappings.Add(parameterName, bizObjectProperty);
   this.RequiredParameters = new List<string>(this.parameterToPropertyMappings.Keys).ToArray();
  }

  #endregion

  /// <summary>
  /// Creates instance of object T per specified set of parameters and their values.
  /// </summary>
  /// <param name="paramsAndValues">Parameter set.</param>
  /// <returns>Object resulting from parameter set.</returns>
  private T BuildObject(IDictionary<string, object> paramsAndValues)
  {
   T bizObject = new T();
   foreach(KeyValuePair<string, string> pair in this.parameterToPropertyMappings)
   {
    System.Reflection.PropertyInfo prop = bizObject.GetType().GetProperty(pair.Value);
    object propValue = Convert.ChangeType(paramsAndValues[pair.Key], prop.PropertyType);
    prop.SetValue(bizObject, propValue, null);
   }
   return bizObject;
  }

  #region Execution

  /// <summary>
  /// Checks that the parameter set size is within limits and that every parameter set contains all required parameters.
  /// </summary>
  protected virtual void ValidateParameters()
  {
   if (this.Parameters.Count < this.MinParameterSetSize)
   {
    throw new InvalidOperationException("Command requires that at least " + this.MinParameterSetSize + " records are provided before execution. Parameters collection contains: " + this.Parameters.Count + " records.");
   }
   if (this.Parameters.Count > this.MaxParameterSetSize)
   {
    throw new InvalidOperationException("Command requires that at most " + this.MaxParameterSetSize + " records are provided. Parameters collection contains: " + this.Parameters.Count + " records.");
   }
   foreach (IDictionary<string, object> paramSet in this.Parameters)
   {
    foreach (string requiredParameter in this.RequiredParameters)
    {
     if (!paramSet.ContainsKey(requiredParameter))
     {
      throw new InvalidOperationException("Parameter '" + requiredParameter + "' is required but it was not provided.");
     }
    }
   }
  }

  /// <summary>
  /// Checks whether the actor may execute the command. Grant execute method is invoked on each created object.
  /// </summary>
  /// <param name="actor">Actor whose permissions are checked.</param>
  /// <returns>Broken rules.</returns>
  public override BusinessRuleCollection GrantExecute(IActor actor)
  {
   EnsureParameters(true);
   ValidateParameters();
   BusinessRuleCollection rules = base.GrantExecute(actor);
   if (rules.AllRulesAreObeyed && this.grantExecuteMethod != null)
   {
    foreach (IDictionary<string, object> paramSet in this.Parameters)
    {
     T bizObject = BuildObject(paramSet);
     rules.Add((BusinessRuleCollection)ReflectionUtil.InvokeMethod(bizObject, this.grantExecuteMethod, new object[] { actor }));
     if (rules.HasBrokenRules)
      break;
    }
   }

   return rules.GetBrokenRules();
  }

  /// <summary>
  /// Creates an object for each parameter set and invokes the execute method on it.
  /// </summary>
  /// <param name="caller">Command caller.</param>
  /// <param name="actor">Actor executing the command.</param>
  public override void Execute(object caller, IActor actor)
  {
   EnsureParameters(true);
   ValidateParameters();
   foreach (IDictionary<string, object> paramSet in this.Parameters)
   {
    T bizObject = BuildObject(paramSet);
    object[] args = new object[this.additionalExecuteArguments.Count + 1];
    args[0] = actor;
    this.additionalExecuteArguments.CopyTo(args, 1);

    ReflectionUtil.InvokeMethod(bizObject, this.executeMethod, args);
   }

   if (this.RefreshSearchView)
   {
    ISearchView searchView = caller as ISearchView;
    if (searchView != null)
     searchView.Search();
   }
  }

  /// <summary>
  /// Creates a copy of this command.
  /// </summary>
  /// <returns>Command clone.</returns>
  public override object Clone()
  {
   if (GetType() != typeof(BusinessObjectCommand<T>))
   {
    throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
   }
   BusinessObjectCommand<T> clone = new BusinessObjectCommand<T>();
   clone.CopyFrom(this);
   return clone;
  }

  /// <summary>
  /// Copies configuration from the specified command.
  /// </summary>
  /// <param name="source">Source command.</param>
  protected virtual void CopyFrom(BusinessObjectCommand<T> source)
  {
   base.CopyFrom(source);
   this.executeMethod = source.executeMethod;
   this.additionalExecuteArguments = (ArrayList)source.additionalExecuteArguments.Clone();
   this.grantExecuteMethod = source.grantExecuteMethod;
   this.parameterToPropertyMappings = new Dictionary<string, string>(source.parameterToPropertyMappings);
   this.refreshSearchView = source.refreshSearchView;
  }

  #endregion

  #region Private members

  // Parameter name to property name mapping.
  private IDictionary<string, string> parameterToPropertyMappings = new Dictionary<string, string>();

  private bool refreshSearchView;

  // Execute method and its additional arguments.
  private string executeMethod;
  private ArrayList additionalExecuteArguments = new ArrayList();

  // Grant execute method.
  private string grantExecuteMethod;

  #endregion
 }
}
