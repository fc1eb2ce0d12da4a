using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Reflection;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
 /// <summary>
 /// Generic command that creates new instances of the specified type by invoking provided static factory method.
 /// Argument to the factory method as well as arguments to this class' Execute method are resolved by mapping parameter
 /// name (not necessarily and argument/parameter name itself) to other value, either object's property (target mapping) or
 /// method argument (source mapping).
 /// 
 /// Here the sample of three typical uses of BusinessObjectCommand:
 /// 
 /// 1. Simple property bind, 1-1 mapping:
 ///  cmd.SetExecuteMethod(bo => bo.AddEntity());
 ///  cmd.MapProperty("categoryId", "CategoryId");
 /// 
 /// 2. Backwards named mapping, same as 1.
 /// 
 /// cmd.MapProperty("myCategoryIdParamName", "CategoryId");
 /// 
 /// 3. Static factory method argument.
 /// 
 /// cmd.SetFactoryMethod(target => myTargetClass.Create(5));
 /// </summary>
 /// <typeparam name="T">Type of object to create</typeparam>
 public class BusinessObjectFactoryCommand<T> : WebCommandBase
 {
  #region Static members

  private static readonly Function<CultureInfo> DefaultUiCultureProvider;
  /// <summary>
  /// Runs once per closed generic type. When all three settings are present, a missing assembly,
  /// class or method makes type initialization fail, and with it every use of this command type.
  /// </summary>
  static BusinessObjectFactoryCommand()
  {
   string defaultUiCultureProviderAssembly = ConfigurationManager.AppSettings["RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderAssembly"];
   string defaultUiCultureProviderClass = ConfigurationManager.AppSettings["RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderClass"];
   string defaultUiCultureProviderMethod = ConfigurationManager.AppSettings["RentaRel.Web.BusinessObjectCommand.DefaultUiCultureProviderMethod"];
   if (!string.IsNullOrEmpty(defaultUiCultureProviderAssembly) && !string.IsNullOrEmpty(defaultUiCultureProviderClass) && !string.IsNullOrEmpty(defaultUiCultureProviderMethod))
   {
    Assembly assembly = Assembly.Load(defaultUiCultureProviderAssembly);
    Type classType = assembly.GetType(defaultUiCultureProviderClass);
    if (classType == null)
    {
     throw new InvalidOperationException("Cannot load the '"+defaultUiCultureProviderClass+"' class.");
    }
    // The method must match Function<CultureInfo>. Otherwise CreateDelegate throws during type
    // initialization.
    MethodInfo factoryMethod = classType.GetMethod(defaultUiCultureProviderMethod, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    if (factoryMethod == null)
    {
     throw new InvalidOperationException("The class '"+defaultUiCultureProviderClass+"' does not contain a static method '"+defaultUiCultureProviderMethod+"'.");
    }
    // When any setting is missing, the provider stays null and no culture is applied to created
    // objects.
    DefaultUiCultureProvider = (Function<CultureInfo>)Delegate.CreateDelegate(typeof(Function<CultureInfo>), factoryMethod);
   }
  }

  #endregion

  #region Construction

  /// <summary>
  /// Default constructor.
  /// </summary>
  protected BusinessObjectFactoryCommand()
  {
   this.messageSourceCultureProvider = DefaultUiCultureProvider;
  }

  /// <summary>
  /// Creates a new instance with specified parameters.
  /// </summary>
  /// <param name="key">The unique key for this command.</param>
  /// <param name="text">Command's Text property.</param>
  public BusinessObjectFactoryCommand(string key, string text) : base(key, text)
  {
   this.messageSourceCultureProvider = DefaultUiCultureProvider;
  }

  #endregion

  #region Configuration members

  /// <summary>
  /// Sets execute method for this command which will be called while executing.
  /// </summary>
  /// <param name="method">Method to be executed on a target object.</param>
  public virtual void SetExecuteMethod(Procedure<IActor> method)
  {
   if ((object)method == null)
   {
    throw new ArgumentNullException("method");
   }
   // Only the method name is kept; the delegate's target and closure are discarded. The named
   // method is later found by name on each built object, so the lambda body matters only for the
   // name it resolves to.
   this.executeMethod = method.Method.Name;
  }

  /// <summary>
  /// Sets execute method for this command which will be called while executing.
  /// The arguments contained in this method will be passed to the target method in addition to common "user"
  /// actor argument.
  /// </summary>
  /// <typeparam name="TAdditionalArg">Type of method argument.</typeparam>
  /// <param name="method">Method to be executed on a target object. It's signature must take into account additional
  /// argument.</param>
  /// <param name="arg">Argument value which will be passed to the target method in addition to common "user" actor
  /// argument.</param>
  public virtual void SetExecuteMethod<TAdditionalArg>(Procedure<IActor, TAdditionalArg> method, TAdditionalArg arg)
  {
   if ((object)method == null)
   {
    throw new ArgumentNullException("method");
   }
   this.executeMethod = method.Method.Name;
   // Each call adds another argument without clearing earlier ones, so repeated calls grow the
   // argument list passed to Execute.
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
  /// Sets a delegate which provides a message source for business object that implements ICaptionProvider,
  /// ISelfValidatingObject etc.
  /// </summary>
  /// <param name="method">Method that returns the message source.</param>
  public virtual void SetMessageSourceBuilder(Function<ITextSource> method)
  {
   this.messageSourceBuilder = method;
  }

  /// <summary>
  /// Sets a delegate which provides a culture info for message source of business object that implements
  /// ICaptionProvider, ISelfValidatingObject etc.
  /// </summary>
  /// <param name="method">Method that returns the culture of the message source.</param>
  public virtual void SetMessageSourceCultureProvider(Function<CultureInfo> method)
  {
   this.messageSourceCultureProvider = method;
  }

  /// <summary>
  /// Clears all the property mappings.
  /// Property mapping maps parameter name to a bizObject property name. Mapping can
  /// utilize one-way (source-to-target) mapping, i.e., from the method argument to bizObject's property, as well as
  /// it can utilize target-to-source mapping, i.e., from bizObject's property to the method argument. Target-to-source
  /// mapping happens on Execute and GrantExecute methods only.
  /// </summary>
  public virtual void ClearMappings()
  {
   this.parameterToPropertyMappings.Clear();
  }

  /// <summary>
  /// Adds parameter to property mapping entry. Mapping can
  /// utilize one-way (source-to-target) mapping, i.e., from the method argument to bizObject's property, as well as
  /// it can utilize target-to-source mapping, i.e., from bizObject's property to the method argument.
  /// Target-to-source mapping happens on Execute and GrantExecute methods only.
  /// </summary>
  /// <param name="parameterName">Parameter name.</param>
  /// <param name="bizObjectProperty">Property name of bizObject.</param>
  public virtual void MapProperty(string parameterName, string bizObjectProperty)
  {
   // Throws on a duplicate parameter name, because the underlying dictionary rejects duplicate
   // keys.
   this.parameterToPropertyMappings.Add(parameterName, bizObjectProperty);
   MatchRequiredParametersToPropertyAndFactoryMethodMappings();
  }

  /// <summary>
  /// Match required parameter names to property and factory method mappings.
  /// </summary>
  private void MatchRequiredParametersToPropertyAndFactoryMethodMappings()
  {
   ICollection<string> propertyKeys = this.parameterToPropertyMappings.Keys;
   string[] factoryMethodParameters = this.factoryMethodParameters ?? new string[] { };
   // Required parameters are the distinct union of mapped parameter names and factory argument
   // names, rebuilt after every mapping change.
   List<string> parameters = ArrayUtil.UnionDistinct<List<string>, string>(propertyKeys, factoryMethodParameters);
   this.RequiredParameters = parameters.ToArray();
  }

  /// <summary>
  /// Sets a static factory method. This method is then invoked by the command in order to create a new instance of
  /// object. Arguments to the factory method are to be provided as parameters either through property mapping (source
  /// mapping only - not target mapping) or via Execute method argument using property mapping as well. If no factory
  /// method is defined, we consider a default constructor to be a factory method ("new" keyword used in C#; "new"
  /// operator used in VBasic).
  /// </summary>
  /// <param name="staticFactoryMethod">Static method that creates the object.</param>
  public virtual void SetFactoryMethod(Function<T> staticFactoryMethod)
  {
   // A null delegate throws NullReferenceException here rather than ArgumentNullException.
   if (!staticFactoryMethod.Method.IsStatic)
   {
    throw new ArgumentException("The specified factory method must be static.");
   }
   // The method is stored as assembly, class and name strings and reloaded by reflection on each
   // build. Only a static method can be found again this way.
   this.factoryAssemblyString = staticFactoryMethod.Method.DeclaringType.Assembly.FullName;
   this.factoryClassFullName = staticFactoryMethod.Method.DeclaringType.FullName;
   this.factoryMethodName = staticFactoryMethod.Method.Name;
   this.factoryMethodParameters = new string[] { };
   this.factoryMethodArgTypes = new Type[] { };
  }

  /// <summary>
  /// Sets a static factory method. Factory method can be parametrized to accept any number of arguments. Types of
  /// arguments are to be defined by type parameter TTypeId. Mapping to these arguments can be done using
  /// MapFactoryMethodArgument method and requires knowing argument index in the method parameter list. Such mappings must
  /// refere to the parameter name provided by standard property mapping.
  /// </summary>
  /// <typeparam name="TTypeId">Type of argument to the factory method.</typeparam>
  /// <param name="staticFactoryMethod">Factory method.</param>
  public virtual void SetFactoryMethod<TTypeId>(Function<T, TTypeId> staticFactoryMethod)
  {
   if (!staticFactoryMethod.Method.IsStatic)
   {
    throw new ArgumentException("The specified factory method must be static.");
   }
   this.factoryAssemblyString = staticFactoryMethod.Method.DeclaringType.Assembly.FullName;
   this.factoryClassFullName = staticFactoryMethod.Method.DeclaringType.FullName;
   this.factoryMethodName = staticFactoryMethod.Method.Name;
   // One unmapped slot; MapFactoryMethodArgument must fill it. Until then, required parameters
   // include null and BuildObject would look up a null key.
   this.factoryMethodParameters = new string[] { null};
   this.factoryMethodArgTypes = new Type[] { typeof(TTypeId) };
  }

  /// <summary>
  /// Adds argument mapping to the current factory method. Must be called after SetFactoryMethod.
  /// Method arguments can be mapped by property association via MapProperty method.
  /// </summary>
  /// <param name="parameterName">Parameter name. This name it then used to associate property value to the method
  /// argument in a process of other mappings.</param>
  /// <param name="argumentIndex">Method argument index.</param>
  public virtual void MapFactoryMethodArgument(string parameterName, int argumentIndex)
  {
   if (this.factoryMethodParameters == null)
   {
    throw new InvalidOperationException("Factory method must be defined before its arguments can be mapped.");
   }
   if (argumentIndex < 0)
   {
    throw new ArgumentOutOfRangeException("argumentIndex", "Index must be a positive number.");
   }
   if (argumentIndex >= this.factoryMethodParameters.Length)
   {
    throw new ArgumentOutOfRangeException("argumentIndex", "Index must be less than the factory method argument count.");
   }
   // Remapping an index replaces the name in that slot, but the old name stays required until the
   // next recompute. The recompute only unions current names, so it drops it.
   this.factoryMethodParameters[argumentIndex] = parameterName;
   MatchRequiredParametersToPropertyAndFactoryMethodMappings();
  }

  /// <summary>
  /// Returns static factory method (the one that creates new instance of T and not the one that creates
  /// command of type T).
  /// </summary>
  /// <returns></returns>
  private MethodInfo GetFactoryMethod()
  {
   Assembly assembly = Assembly.Load(this.factoryAssemblyString);
   Type classType = assembly.GetType(this.factoryClassFullName);
   // The lookup is by exact argument types, so an overload with the same name but different
   // parameters is not picked.
   MethodInfo factoryMethod = classType.GetMethod(this.factoryMethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, this.factoryMethodArgTypes, null);
   return factoryMethod;
  }

 #endregion

  /// <summary>
  /// Creates instance of object T per specified set of parameters and their values.
  /// </summary>
  /// <param name="paramsAndValues">Parameter set.</param>
  /// <returns>Object resulting from parameter set.</returns>
  private T BuildObject(IDictionary<string, object> paramsAndValues)
  {
   MethodInfo factoryMethod = this.factoryMethodName == null ? null : GetFactoryMethod();

   // Invoke the factory method.
   object[] args = new object[factoryMethodParameters == null ? 0 : factoryMethodParameters.Length];
   for(int i = 0; i < args.Length; i++)
   {
    string parameterName = factoryMethodParameters[i];
    // A missing key throws KeyNotFoundException. ValidateParameters checks for it first.
    object value = paramsAndValues[parameterName];
    args[i] = Convert.ChangeType(value, factoryMethodArgTypes[i]);
   }
   // A parameterless factory is invoked with a null argument array.
   if (args.Length == 0)
   {
    args = null;
   }
   T bizObject = factoryMethod == null ? Activator.CreateInstance<T>() : (T)factoryMethod.Invoke(null, args);

   // Set properties.
   foreach(KeyValuePair<string, string> pair in this.parameterToPropertyMappings)
   {
    string parameterName = pair.Key;
    string propertyName = pair.Value;
    System.Reflection.PropertyInfo prop = bizObject.GetType().GetProperty(propertyName);
    object value = paramsAndValues[parameterName];
    // ChangeType throws for a null value with a non-nullable property type, and for types that are
    // not IConvertible.
    Type nullableType = Nullable.GetUnderlyingType(prop.PropertyType);
    object propValue = (nullableType != null && value == null) ? null : Convert.ChangeType(value, nullableType ?? prop.PropertyType);
    prop.SetValue(bizObject, propValue, null);
   }

   {
    // Set captions on the bizObject
    ISelfValidatingObject selfValidatingObject = bizObject as ISelfValidatingObject;
    if (selfValidatingObject != null)
    {
     // The builder runs first so the culture is applied to the new message source. Without a
     // builder, MessageSource must already be set by the factory.
     if (messageSourceBuilder != null)
      selfValidatingObject.MessageSource = messageSourceBuilder();
     if (messageSourceCultureProvider != null)
      selfValidatingObject.MessageSource.CurrentCulture = messageSourceCultureProvider();
    }

    return bizObject;
   }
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
   // Every parameter set must hold every required name; the first missing one throws.
   if (this.RequiredParameters.Length > 0)
   {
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
   // Per-object checks run only if the base checks passed. They stop at the first set that breaks
   // a rule, leaving later sets unbuilt.
   if (rules.AllRulesAreObeyed && this.grantExecuteMethod != null)
   {
    foreach (IDictionary<string, object> paramSet in this.Parameters)
    {
     // Objects built here only for permission checks are discarded; Execute builds new ones.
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
   // Each parameter set produces its own object. If one invoke throws, later sets are skipped and
   // earlier ones have already run.
   foreach (IDictionary<string, object> paramSet in this.Parameters)
   {
    T bizObject = BuildObject(paramSet);
    // The actor always comes first, followed by any extra arguments in the order they were added.
    object[] args = new object[this.additionalExecuteArguments.Count + 1];
    args[0] = actor;
    if (this.additionalExecuteArguments.Count > 0)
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
   // A derived type must override this. A base clone would silently lose the derived type.
   if (GetType() != typeof(BusinessObjectFactoryCommand<T>))
   {
    throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
   }
   BusinessObjectFactoryCommand<T> clone = new BusinessObjectFactoryCommand<T>();
   clone.CopyFrom(this);
   return clone;
  }

  /// <summary>
  /// Copies configuration from the specified command.
  /// </summary>
  /// <param name="source">Source command.</param>
  protected virtual void CopyFrom(BusinessObjectFactoryCommand<T> source)
  {
   base.CopyFrom(source);
   this.executeMethod = source.executeMethod;
   // The shallow clone shares the argument objects themselves with the source.
   this.additionalExecuteArguments = (ArrayList)source.additionalExecuteArguments.Clone();
   this.grantExecuteMethod = source.grantExecuteMethod;
   this.parameterToPropertyMappings = new Dictionary<string, string>();
   foreach (KeyValuePair<string, string> pair in source.parameterToPropertyMappings)
    this.parameterToPropertyMappings.Add(pair.Key, pair.Value);

   this.refreshSearchView = source.refreshSearchView;
   this.messageSourceBuilder = source.messageSourceBuilder;
   this.messageSourceCultureProvider = source.messageSourceCultureProvider;
   this.factoryAssemblyString = source.factoryAssemblyString;
   this.factoryClassFullName = source.factoryClassFullName;
   this.factoryMethodName = source.factoryMethodName;
   // Throws NullReferenceException if the source has no factory method set, because both arrays
   // are null until SetFactoryMethod.
   this.factoryMethodParameters = new string[source.factoryMethodParameters.Length];
   source.factoryMethodParameters.CopyTo(this.factoryMethodParameters, 0);
   this.factoryMethodArgTypes = new Type[source.factoryMethodArgTypes.Length];
   source.factoryMethodArgTypes.CopyTo(this.factoryMethodArgTypes, 0);
  }

  #endregion

  #region Private members

  // Parameter name to property name mapping.
  private IDictionary<string, string> parameterToPropertyMappings = new Dictionary<string, string>();

  /// <summary>
  /// Returns cultureInfo to be used by message source.
  /// </summary>
  private Function<CultureInfo> messageSourceCultureProvider = DefaultUiCultureProvider;
  private bool refreshSearchView;

  // Execute method and all its parameter mappings.
  private string executeMethod;
  private ArrayList additionalExecuteArguments = new ArrayList();

  // Grant execute method.
  private string grantExecuteMethod;

  private Function<ITextSource> messageSourceBuilder;

  // Static Factory method and all its parameter mappings.
  private string factoryAssemblyString;
  private string factoryClassFullName;
  private string factoryMethodName;
  private string[] factoryMethodParameters;
  private Type[] factoryMethodArgTypes;
  #endregion
 }
}
