/*
 * Reads, applies and saves application settings, each keyed by actor, application, module, context
 * and component. The static constructor runs before any other member is used. It fixes the
 * application name from config, picks a settings manager (a configured type, or AppSettingsManager
 * as the fallback) and binds ActorProvider to a static method found by reflection. The getters
 * build a filter with CreateFilter and pass it to Manager.Find, and the Setup methods push the
 * results into a module's fields or properties through ApplySettingsToModule. The save methods
 * fill a new setting from the same inputs and hand it to Manager.Save.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Data;

namespace RentaRel.BusinessLayer
{
  /// <summary/>
  public static class SettingsUtil
  {
    // All the individual types of application settings
    private const AppSettingsFilterOptions allSettings = AppSettingsFilterOptions.IncludeGlobalSettings
      | AppSettingsFilterOptions.IncludeContextFreeSettings | AppSettingsFilterOptions.IncludeContextualSettings;

    /// <summary/>
    public static readonly IAppSettingsManager Manager;

    /// <summary/>
    public static readonly string CurrentApplication;

    /// <summary>
    /// Application settings aren't linked to all users or
    /// components in the application. They're linked to
    /// specific actors - users and roles. You can customize how the actor is determined.
    /// </summary>
    public static Delegates.Function<IActor> ActorProvider;

    static SettingsUtil()
    {
      CurrentApplication = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.SettingsUtil.CurrentApplication"];
      // Null and empty both reach the throw; inside a static constructor the exception comes out
      // as TypeInitializationException on the first use of the class.
      switch (CurrentApplication)
      {
        case null:
        case "":
          throw new InvalidOperationException(
            "SettingsUtil.CurrentApplication property must be configured in 'RentaRel.BusinessLayer.SettingsUtil.CurrentApplication' app setting. See help file for more details.");
      }

      // The "as" cast turns an object of any other type into null, so a wrong configured class
      // also falls back to the default manager below.
      Manager = ReflectionUtil.TryCreateInstanceFromAppSettings("RentaRel.BusinessLayer.SettingsUtil.ManagerAssembly", "RentaRel.BusinessLayer.SettingsUtil.ManagerClass") as IAppSettingsManager;
      if (Manager == null)
      {
        Manager = new AppSettingsManager();
      }

      // Each of the three names falls back separately, so with no config entries the provider is
      // GetActor on RentaRel.Web.CommonGetters in the RentaRel.Web assembly.
      string assRentaRelWeb = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.SettingsUtil.ActorProviderAssembly"] ?? "RentaRel.Web";
      string classCommonGetters = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.SettingsUtil.ActorProviderClass"] ?? "RentaRel.Web.CommonGetters";
      string metaGetActor = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.SettingsUtil.ActorProviderMethod"] ?? "GetActor";

      ActorProvider = ReflectionUtil.CreateDelegate<Delegates.Function<IActor>>(assRentaRelWeb, classCommonGetters, metaGetActor);

      // This static-method check runs only here; a later assignment to the public ActorProvider
      // field is not checked.
      if (!ActorProvider.Method.IsStatic)
      {
        throw new InvalidOperationException(string.Format("The method to which SettingsUtil.ActorProvider points must be static. '{0}' is not static.", metaGetActor));
      }
    }

    /// <summary>
    /// Two callers share one module name when they pass a type and an instance of it: an instance
    /// of N.Foo and typeof(N.Foo) both give "N.Foo". A string is used exactly as given.
    /// </summary>
    private static string GetModuleName(object module)
    {
      string moduleName;
      if (module is string)
        moduleName = (string) module;
      else if (module is Type)
        moduleName = module.ToString();
      else
        moduleName = module.GetType().ToString() ;
      return moduleName;
    }

    #region -- Getters --

    /// <summary/>
    public static IList<IAppSetting> GetModuleSettings(object module, string context)
    {
      if (module == null)
        throw new ArgumentNullException("module", "Module is required.");
      // After the static constructor, Manager and CurrentApplication are never null, so in
      // practice this only catches ActorProvider being reassigned to null.
      EnsureMembers(true, true, true);

      // Component stays unset, so the filter covers the whole module. A null or empty context is
      // left off the filter in the same way, and the actor is asked for on every call.
      IAppSetting filter = CreateFilter(ActorProvider().Id, CurrentApplication, GetModuleName(module), context, null);
      IList<IAppSetting> get = Manager.Find(filter);

      return get;
    }

    /// <summary/>
    public static void SetupModule(object module, string context)
    {
      // Loading must come first because the apply step only sees the list it is given.
      IList<IAppSetting> moduleSettings = GetModuleSettings(module, context);
      ApplySettingsToModule(module, moduleSettings);
    }

    /// <summary/>
    public static IList<IAppSetting> GetComponentSettings(object module, string context, string component)
    {
      if (module == null)
        throw new ArgumentNullException("module", "Module is required.");
      // Unlike the module getters, this one requires a component, and an empty string fails the
      // same as null.
      if (string.IsNullOrEmpty(component))
        throw new ArgumentException("Component name is required.");
      EnsureMembers(true, true, true);

      IAppSetting filter = CreateFilter(ActorProvider().Id, CurrentApplication, GetModuleName(module), context, component);
      IList<IAppSetting> get = Manager.Find(filter);

      return get;
    }

    /// <summary/>
    public static void SetupComponent(object module, string context, string component)
    {
      IList<IAppSetting> componentSettings = GetComponentSettings(module, context, component);
      ApplySettingsToModule(module, componentSettings);
    }

    #endregion -- Getters --

    #region -- Setters --

    /// <summary>
    /// Sets the values of the specified settings in the module's fields or properties.
    /// </summary>
    public static void ApplySettingsToModule(object module, IList<IAppSetting> moduleSettings)
    {
      FieldInfo field;
      PropertyInfo prop;

      // A null list throws NullReferenceException here; an empty list changes nothing.
      foreach (IAppSetting set in moduleSettings)
      {
        // When FindMember returns false, the setting is skipped with no error.
        if (ReflectionUtil.FindMember(module, set.Component, out field, out prop))
        {
          // An empty path means the value replaces the member itself. Otherwise the member's
          // current object is read and the value is set at the path inside it.
          if (set.PropertyPath.Length == 0)
          {
            AssignValueDirectlyToComponent(module, field, prop, set.Value);
          }
          else
          {
            // This relies on FindMember giving back a field or a property whenever it returns
            // true.
            object component = field != null ? field.GetValue(module) : prop.GetValue(module, null);
            ReflectionUtil.TrySetValueAtPath(component, set.PropertyPath, set.Value, true);
          }
        }
      }
    }

    #endregion -- Setters --


    /// <summary>
    /// Gets all distinct contexts for the specified module and currently logged in user/role/ etc.
    /// </summary>
    public static IList<string> GetModuleContexts(object module)
    {
      if (module == null)
        throw new ArgumentNullException("module", "Module is required.");

      IAppSetting filter = CreateFilter(ActorProvider().Id, CurrentApplication, GetModuleName(module), null, null);
      // Unlike the getters, this asks for global, context-free and contextual settings together,
      // and it leaves context and component off the filter. It also skips EnsureMembers.
      IList<IAppSetting> get = Manager.Find(filter, allSettings);
      
      // List.Contains keeps the first-seen order, and a null context appears at most once.
      List<string> contexts = new List<string>();
      foreach (IAppSetting set in get)
      {
        if (!contexts.Contains(set.Context))
          contexts.Add(set.Context);
      }

      return contexts;
    }

    /// <summary>
    /// Saves application setting of specified module and component linked to current user.
    /// </summary>
    /// <returns>The saved setting instance.</returns>
    public static IAppSetting SaveUserSetting(object module, string context, string component, string propertyPathString, object value)
    {
      if (module == null)
        throw new ArgumentException("Module is required.");
      if (string.IsNullOrEmpty(component))
        throw new ArgumentException("Component is required.");

      // NewSetting comes from the manager, so the setting object is of a type the manager itself
      // creates.
      IAppSetting set = Manager.NewSetting();
      
      set.ActorId = ActorProvider().Id;
      set.Application = CurrentApplication;
      set.Module = GetModuleName(module);
      set.Context = context;
      set.Component = component;
      set.PropertyPathString = propertyPathString;
      set.Value = value;

      // The same instance is returned after Save, carrying whatever the manager set on it.
      Manager.Save(set);       
      
      return set;
    }

    /// <summary>
    /// Saves an application setting of the specified module and component.
    /// </summary>
    public static void SaveGlobalSetting(object module, string context, string component, string propertyPathString, object value)
    {
      if (module == null)
        throw new ArgumentException("Module is required.");
      if (string.IsNullOrEmpty(component))
        throw new ArgumentException("Component is required.");

      IAppSetting set = Manager.NewSetting();

      // A null actor id is what separates this from SaveUserSetting; the other fields are filled
      // the same way.
      set.ActorId = null;
      set.Application = CurrentApplication;
      set.Module = GetModuleName(module);
      set.Context = context;
      set.Component = component;
      set.PropertyPathString = propertyPathString;
      set.Value = value;

      Manager.Save(set);       
    }

    #region -- Helper methods --

    /// <summary>
    /// Only supplied values are copied onto a fresh setting, and everything else keeps NewSetting's
    /// defaults. Example: (5, "App", "N.Foo", "", null) sets ActorId, Application and Module only.
    /// </summary>
    private static IAppSetting CreateFilter(object actorId, string application, string module, string context, string component)
    {
      IAppSetting setting = Manager.NewSetting();
      if (actorId != null)
        setting.ActorId = actorId;
      if (!string.IsNullOrEmpty(application))
        setting.Application = application;
      if (!string.IsNullOrEmpty(module))
        setting.Module = module;
      if (!string.IsNullOrEmpty(context))
        setting.Context = context;
      if (!string.IsNullOrEmpty(component))
        setting.Component = component;

      return setting;
    }

    /// <summary>
    /// Each flag turns on one null check, so callers can ask for only the members they use.
    /// </summary>
    private static void EnsureMembers(bool ensureManager, bool ensureCurrentApp, bool ensureActorProvider)
    {
      if (ensureManager && (Manager == null))
        throw new InvalidOperationException("The Manager property is not yet initialized.");
      if (ensureCurrentApp && (CurrentApplication == null))
        throw new InvalidOperationException("The CurrentApplication property is not yet initialized.");
      if (ensureActorProvider && (ActorProvider == null))
        throw new InvalidOperationException("The ActorProvider method is not yet assigned.");
    }

    /// <summary>
    /// Convert.ChangeType turns the value into the member's type, so "42" becomes 42 for an int
    /// field. Any failure, such as "abc" for an int or a failing set, is swallowed and the member
    /// keeps its old value.
    /// </summary>
    private static void AssignValueDirectlyToComponent(object module, FieldInfo field, PropertyInfo prop, object val)
    {
      if (field != null)
      {
        try
        {
          field.SetValue(module, Convert.ChangeType(val, field.FieldType));
        }
        catch { }
      }
      else if (prop != null)
      {
        try
        {
          prop.SetValue(module, Convert.ChangeType(val, prop.PropertyType), null);
        }
        catch { }
      }
    }

    #endregion -- Helper methods --
  }
}
