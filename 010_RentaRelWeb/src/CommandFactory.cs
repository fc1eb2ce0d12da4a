using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.Core;
using RentaRel.Web;

namespace RentaRel.Web
{
  /// <summary>
  /// Creates commands.
  /// </summary>
  public static class CommandFactory
  {
    /// <summary>
    /// Script run inside the pop-up after a new record is saved: it reloads the page that opened
    /// the pop-up, so the lookup there shows the new record, and then closes the pop-up.
    /// </summary>
    private const string JsReloadOpenerAndCloseCurrWindow = "opener.window.location.reload();close();";

    /// <summary>
    /// Create command that closes the form.
    /// </summary>
    /// <returns></returns>
    public static RedirectCommand CreateCancelCommand()
    {
      // Returns to the page named by the onCloseUrl query value when the caller supplied one, and
      // falls back to the default page otherwise.
      string url = CommonQueryValues.OnCloseUrl ?? WebFormContext.DefaultPageRelativeUrl;
      RedirectCommand cmd = new RedirectCommand("Cancel", UiMessages.CancelText, url);
      return cmd;
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="relativeFormUrl"></param>
    /// <param name="pk"></param>
    /// <param name="descriptor"></param>
    public static RedirectCommand CreateOpenCommand(string relativeFormUrl, IDbColumn pk, IBusinessObjectDescriptor descriptor)
    {
      // An empty array rather than null is passed, so the URL carries only the id and subtype
      // placeholders.
      return CreateOpenCommand(relativeFormUrl, pk, descriptor, new IDbColumn[0]);
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="relativeFormUrl"></param>
    /// <param name="pk"></param>
    /// <param name="descriptor"></param>
    /// <param name="additionalParameterColumns"></param>
    public static RedirectCommand CreateOpenCommand(string relativeFormUrl, IDbColumn pk, IBusinessObjectDescriptor descriptor, IEnumerable<IDbColumn> additionalParameterColumns)
    {
      StringBuilder url = new StringBuilder(relativeFormUrl);
      if (relativeFormUrl.Contains("?"))
      {
        url.Append("&");
      }
      else
      {
        url.Append("?");
      }
      // The key column always goes under the fixed query name "id" as placeholder {0}, whatever
      // its property name is. Placeholder indices must match the order of parameterColumns.
      url.Append("id");
      url.Append("={0}");

      List<string> parameterColumns = new List<string>() { pk.ColumnName };
      int parameterIndex = 1;

      // The subtype column is looked up on the key column's table. When the descriptor names no
      // subtype property, no subtype parameter is added.
      IDbColumn subtypePk = (descriptor.Fields.SubtypeIdPropertyName != null) ? pk.Table.Columns.GetByPropertyName(descriptor.Fields.SubtypeIdPropertyName) : null;

      if (subtypePk != null)
      {
        url.Append("&");
        url.Append(subtypePk.PropertyName);
        // The subtype is always {1} here because only one key column precedes it. The list add and
        // the index increment below keep later placeholders in step.
        url.Append("={1}");
        parameterColumns.Add(subtypePk.ColumnName);
        parameterIndex++;
      }

      if (additionalParameterColumns != null)
      {
        foreach (IDbColumn column in additionalParameterColumns)
        {
          url.Append("&");
          url.Append(column.PropertyName);
          url.Append("={");
          url.Append(parameterIndex);
          url.Append("}");
          parameterColumns.Add(column.ColumnName);
          parameterIndex++;
        }
      }

      // Example: with form "Edit.aspx", a subtype property "TypeId" and one extra column "Year",
      // the URL is "Edit.aspx?id={0}&TypeId={1}&Year={2}" and the parameter columns are [pk, type,
      // year].
      RedirectCommand cmd = new RedirectCommand("Accept", UiMessages.OpenText, url.ToString(), parameterColumns.ToArray());
      // The current page URL is passed under onCloseUrl, so the opened form's Cancel command can
      // return to it.
      cmd.CurrentUrlQueryKey = "onCloseUrl";
      cmd.RequiredPermission = descriptor.Permissions.ReadPermission;
      return cmd;
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="relativeFormUrl"></param>
    /// <param name="table"></param>
    /// <param name="descriptor"></param>
    public static RedirectCommand CreateOpenCommand(string relativeFormUrl, IDbTable table, IBusinessObjectDescriptor descriptor)
    {
      // Passing null here is allowed because the overload skips extra columns when the argument is
      // null.
      return CreateOpenCommand(relativeFormUrl, table, descriptor, null);
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="relativeFormUrl"></param>
    /// <param name="table"></param>
    /// <param name="descriptor"></param>
    /// <param name="additionalParameterColumns"></param>
    public static RedirectCommand CreateOpenCommand(string relativeFormUrl, IDbTable table, IBusinessObjectDescriptor descriptor, IEnumerable<IDbColumn> additionalParameterColumns)
    {
      List<string> parameterColumns = new List<string>();
      StringBuilder url = new StringBuilder(relativeFormUrl);
      // Only the first key column uses '?' (or '&' if the URL already has a query). Every later
      // key column uses '&'.
      char separator = relativeFormUrl.Contains("?") ? '&' : '?';

      DbColumnCollection pk = table.PrimaryKey;
      // Each key column appears under its own property name, with placeholder indices 0..n-1 in
      // key order. Example: a key of (OrderId, LineNo) gives "?OrderId={0}&LineNo={1}".
      for (int i = 0; i < pk.Count; i++)
      {
        parameterColumns.Add(pk[i].ColumnName);
        url.Append(separator);
        url.Append(pk[i].PropertyName);
        url.Append('=');
        url.Append('{'); url.Append(i); url.Append('}');
        separator = '&';
      }

      IDbColumn subtypePk = (descriptor.Fields.SubtypeIdPropertyName != null) ? table.Columns.GetByPropertyName(descriptor.Fields.SubtypeIdPropertyName) : null;
      int parameterIndex;
      if (subtypePk != null)
      {
        url.Append("&");
        url.Append(subtypePk.PropertyName);
        // The subtype placeholder index equals the number of key columns already listed. This
        // keeps it aligned with its position in parameterColumns.
        parameterIndex = parameterColumns.Count; url.Append("={" + parameterIndex + "}");
        parameterColumns.Add(subtypePk.ColumnName);
      }

      // The index is recomputed from the list count, so extra columns continue numbering whether
      // or not a subtype was added.
      parameterIndex = parameterColumns.Count;
      if (additionalParameterColumns != null)
      {
        foreach (IDbColumn column in additionalParameterColumns)
        {
          url.Append("&");
          url.Append(column.PropertyName);
          url.Append("={");
          url.Append(parameterIndex);
          url.Append("}");
          parameterColumns.Add(column.ColumnName);
          parameterIndex++;
        }
      }

      RedirectCommand cmd = new RedirectCommand("Accept", UiMessages.OpenText, url.ToString(), parameterColumns.ToArray());
      cmd.CurrentUrlQueryKey = "onCloseUrl";
      cmd.RequiredPermission = descriptor.Permissions.ReadPermission;
      return cmd;
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="relativeFormUrl"></param>
    /// <param name="pk"></param>
    [Obsolete("Use method overloads that accept IBusinessObjectDescriptor object as input argument.")]
    public static RedirectCommand CreateOpenCommand(object requiredPermissionForActionId, string relativeFormUrl, IDbColumn pk)
    {
      string url;
      if (relativeFormUrl.Contains("?"))
      {
        // The URL gets only the id placeholder. No subtype or extra columns are included in this
        // form.
        url = relativeFormUrl + "&id={0}";
      }
      else
      {
        url = relativeFormUrl + "?id={0}";
      }
      RedirectCommand cmd = new RedirectCommand("Accept", UiMessages.OpenText, url, new string[] { pk.ColumnName });
      cmd.CurrentUrlQueryKey = "onCloseUrl";
      cmd.RequiredPermission = requiredPermissionForActionId;
      return cmd;
    }

    /// <summary>
    /// Creates the command for opening an entry form for viewing exact record. Hides the search window.
    /// </summary>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="relativeFormUrl"></param>
    /// <param name="paramsCol">Some form of parameters that URL will need.</param>
    [Obsolete("Use method overloads that accept IBusinessObjectDescriptor object as input argument.")]
    public static RedirectCommand CreateOpenCommand(object requiredPermissionForActionId, string relativeFormUrl, IDbColumn[] paramsCol)
    {
      string[] requiredParameterList = new string[paramsCol.Length];
      for (int i = 0; i < paramsCol.Length; i++)
      {
        requiredParameterList[i] = paramsCol[i].ColumnName;
      }
      // The URL is used unchanged, so any placeholders it needs must already be written in it, in
      // the same order as paramsCol.
      RedirectCommand cmd = new RedirectCommand("Accept", UiMessages.OpenText, relativeFormUrl, requiredParameterList);
      cmd.CurrentUrlQueryKey = "onCloseUrl";
      cmd.RequiredPermission = requiredPermissionForActionId;
      return cmd;
    }

    /// <summary>
    /// Creates the command for opening an entry window, in order to enter new record.
    /// </summary>
    /// <param name="relativeFormUrl"></param>
    /// <param name="descriptor"></param>
    public static RedirectCommand CreateNewCommand(string relativeFormUrl, IBusinessObjectDescriptor descriptor)
    {
      // Uses the descriptor's create permission. A null command text falls back to the default
      // "new record" caption.
      return CreateNewCommand(descriptor.Permissions.CreatePermission, relativeFormUrl, null);
    }

    /// <summary>
    /// Creates the command for opening an entry window, in order to enter new record.
    /// </summary>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="relativeFormUrl"></param>
    public static RedirectCommand CreateNewCommand(object requiredPermissionForActionId, string relativeFormUrl)
    {
      return CreateNewCommand(requiredPermissionForActionId, relativeFormUrl, null);
    }

    /// <summary>
    /// Creates the command for opening an entry window, in order to enter new record.
    /// </summary>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="relativeFormUrl"></param>
    /// <param name="commandText">Command text, i.e. 'Enter New'</param>
    public static RedirectCommand CreateNewCommand(object requiredPermissionForActionId, string relativeFormUrl, string commandText)
    {
      if (string.IsNullOrEmpty(commandText)) commandText = UiMessages.NewRecordText;
      RedirectCommand cmd = new RedirectCommand("New", commandText, relativeFormUrl);
      // No required parameters are passed, so the command runs without a selected record. Its
      // parameter set size limits default to 0.
      cmd.CurrentUrlQueryKey = "onCloseUrl";
      cmd.RequiredPermission = requiredPermissionForActionId;
      return cmd;
    }

    /// <summary>
    /// Creates the command to open an entry page for new record in a pop-up window.
    /// </summary>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="newItemRelativeFormUrl"></param>
    /// <param name="commandText"></param>
    public static JsCommand CreateNewFromLookup(object requiredPermissionForActionId, string newItemRelativeFormUrl, string commandText)
    {
      // Valid only during a page request, because the current handler is cast to Page.
      Page page = ((Page)HttpContext.Current.Handler);
      if (string.IsNullOrEmpty(commandText)) commandText = UiMessages.NewRecordText;
      // The pop-up URL is resolved against the current page and carries the reload-and-close
      // script under onClose.
      string url = page.ResolveUrl(newItemRelativeFormUrl);
      url = WebUtil.SetUrlParam(url, "onClose", JsReloadOpenerAndCloseCurrWindow);
      // The pop-up window is opened at 800x600 with offset 100,100.
      JsCommand cmd = new JsCommand("New", commandText, JScript.RenderOpenWindow(url, 800, 600, 100, 100, true));
      return cmd;
    }

    /// <summary>
    /// Creates the command commonly used to deactivate a complexa (a.k.a. ERP or BusinessObject) business object.
    /// </summary>
    /// <typeparam name="TBizObject">BizObject class.</typeparam>
    /// <typeparam name="TFactory">Factory class.</typeparam>
    /// <returns></returns>
    public static BusinessObjectFactoryCommand<TBizObject, TFactory> CreateDeactivateCommand<TBizObject, TFactory>(IBusinessObjectDescriptor descriptor, object typeIdExample)
      where TBizObject: class, IBusinessObject
      where TFactory : IBusinessObjectFactory<TBizObject>, new()
    {
      var cmd = new BusinessObjectFactoryCommand<TBizObject, TFactory>("Deactivate", UiMessages.DeactivateText);
      cmd.RequiredPermission = descriptor.Permissions.DeletePermission;

      TFactory factoryObj = new TFactory();
      // Key column mappings come from the factory's base class table rather than from a supplied
      // list.
      IDbTable table = factoryObj.GetBaseClassTable();

      // Map all primary key fields.
      foreach (IDbColumn pk in table.PrimaryKey)
      {
        cmd.MapProperty(pk.ColumnName, pk.PropertyName);
      }

      string subtypePropertyName = ((IBusinessObjectFactory) factoryObj).SubtypeIdPropertyName;
      if (!string.IsNullOrEmpty(subtypePropertyName))
      {
        // The subtype id is mapped only when the factory reports a non-empty subtype property
        // name.
        cmd.MapSubtypeIdParameter(subtypePropertyName);
      }

      // Create delegates.  
      TBizObject obj = factoryObj.NewBusinessObject(null, typeIdExample);
      Type t = typeof (TBizObject);
      Delegate grantMethod =
        Delegate.CreateDelegate(typeof(Function<BusinessRuleCollection, IActor>), obj, t.GetMethod("GrantDeactivate"));
      cmd.SetGrantExecuteMethod((Function<BusinessRuleCollection, IActor>) grantMethod);
      Delegate procMethod =
       Delegate.CreateDelegate(typeof(Procedure<IActor, bool>), obj, t.GetMethod("Deactivate"));
      cmd.SetExecuteMethod((Procedure<IActor, bool>) procMethod, false);

      // The confirm wrapper is opened here and closed by the appended " }". Both must be set
      // together, or the client script becomes unbalanced.
      cmd.PrependToExecuteOnClient = "if (confirm('" + JScript.CleanString(UiMessages.AreYouSure) + "')){ ";
      cmd.AppendToExecuteOnClient = " }";
      // The search view is refreshed so that the deactivated record drops out of the list after
      // execution.
      cmd.RefreshSearchView = true;

      return cmd;
    }

    /// <summary>
    /// Creates the command commonly used to deactivate a complexa (a.k.a. ERP or BusinessObject) business object.
    /// </summary>
    /// <typeparam name="T">Desired BusinessObject type.</typeparam>
    /// <param name="requiredPermissionForActionId"></param>
    /// <param name="pkFields"></param>
    /// <returns></returns>
    [Obsolete("Use the following method instead: CreateDeactivateCommand<TBizObject, TFactory>(object, IEnumerable<IDbColumn>, object)")]
    public static BusinessObjectCommand<T> CreateDeactivateCommand<T>(object requiredPermissionForActionId, IDbColumn[] pkFields) where T : new()
    {
      BusinessObjectCommand<T> cmd = new BusinessObjectCommand<T>("Deactivate", UiMessages.DeactivateText);
      cmd.RequiredPermission = requiredPermissionForActionId;

      foreach (IDbColumn pk in pkFields)
      {
        cmd.MapProperty(pk.ColumnName, pk.PropertyName);
      }

      T t = new T();
      Type type = typeof(T);
      Delegate grantMethod =
        Delegate.CreateDelegate(typeof(Function<BusinessRuleCollection, IActor>), t, type.GetMethod("GrantDeactivate"));
      cmd.SetGrantExecuteMethod((Function<BusinessRuleCollection, IActor>)grantMethod);
      Delegate procMethod =
       Delegate.CreateDelegate(typeof(Procedure<IActor, bool>), t, type.GetMethod("Deactivate"));
      cmd.SetExecuteMethod((Procedure<IActor, bool>)procMethod, false);

      cmd.PrependToExecuteOnClient = "if (confirm('" + JScript.CleanString(UiMessages.AreYouSure) + "')){ ";
      cmd.AppendToExecuteOnClient = " }";
      cmd.RefreshSearchView = true;

      return cmd;
    }

    /// <summary>
    /// Creates the command commonly used to deactivate a complexa (a.k.a. ERP or BusinessObject) business object.
    /// </summary>
    /// <typeparam name="T">Desired BusinessObject type.</typeparam>
    /// <param name="pkFields"></param>
    /// <returns></returns>
    [Obsolete("Use the following method instead: CreateDeactivateCommand<TBizObject, TFactory>(object, IEnumerable<IDbColumn>, object)")]
    public static BusinessObjectCommand<T> CreateDeactivateCommand<T>(params IDbColumn[] pkFields) where T : new()
    {
      // This overload sets no required permission, so IsAvailableToActor adds no permission rule
      // for it.
      BusinessObjectCommand<T> cmd = new BusinessObjectCommand<T>("Deactivate", UiMessages.DeactivateText);

      foreach (IDbColumn pk in pkFields)
      {
        cmd.MapProperty(pk.ColumnName, pk.PropertyName);
      }

      T t = new T();
      Type type = typeof(T);
      Delegate grantMethod =
        Delegate.CreateDelegate(typeof(Function<BusinessRuleCollection, IActor>), t, type.GetMethod("GrantDeactivate"));
      cmd.SetGrantExecuteMethod((Function<BusinessRuleCollection, IActor>)grantMethod);
      Delegate procMethod =
       Delegate.CreateDelegate(typeof(Procedure<IActor, bool>), t, type.GetMethod("Deactivate"));
      cmd.SetExecuteMethod((Procedure<IActor, bool>)procMethod, false);

      cmd.PrependToExecuteOnClient = "if (confirm('" + JScript.CleanString(UiMessages.AreYouSure) + "')){ ";
      cmd.AppendToExecuteOnClient = " }";
      cmd.RefreshSearchView = true;

      return cmd;
    }

    /// <summary>
    /// Creates the command commonly used to deactivate a complex (a.k.a. ERP or BusinessObject) business object.
    /// </summary>
    /// <typeparam name="T">Desired BusinessObject type.</typeparam>
    /// <param name="factoryMethod"></param>
    /// <param name="pkFields"></param>
    /// <returns></returns>
    [Obsolete("Use the following method instead: CreateDeactivateCommand<TBizObject, TFactory>(object, IEnumerable<IDbColumn>, object)")]
    public static BusinessObjectFactoryCommand<T> CreateDeactivateCommand<T>(Function<T> factoryMethod, IDbColumn[] pkFields)
    {
      BusinessObjectFactoryCommand<T> cmd = new BusinessObjectFactoryCommand<T>("Deactivate", UiMessages.DeactivateText);

      foreach (IDbColumn pk in pkFields)
      {
        cmd.MapProperty(pk.ColumnName, pk.PropertyName);
      }

      // The factory method is stored on the command and is also called once right away to get the
      // instance the delegates are bound to.
      cmd.SetFactoryMethod(factoryMethod);

      T t = factoryMethod();
      Type type = typeof(T);
      Delegate grantMethod =
        Delegate.CreateDelegate(typeof(Function<BusinessRuleCollection, IActor>), t, type.GetMethod("GrantDeactivate"));
      cmd.SetGrantExecuteMethod((Function<BusinessRuleCollection, IActor>)grantMethod);
      Delegate procMethod =
       Delegate.CreateDelegate(typeof(Procedure<IActor, bool>), t, type.GetMethod("Deactivate"));
      cmd.SetExecuteMethod((Procedure<IActor,bool>)procMethod, false);

      cmd.PrependToExecuteOnClient = "if (confirm('" + JScript.CleanString(UiMessages.AreYouSure) + "')){ ";
      cmd.AppendToExecuteOnClient = " }";
      cmd.RefreshSearchView = true;

      return cmd;
    }

    [Obsolete("Use the following method instead: CreateDeactivateCommand<TBizObject, TFactory>(object, IEnumerable<IDbColumn>, object)")]
    public static BusinessObjectFactoryCommand<T> CreateDeactivateCommand<T, TTypeId>(Function<T, TTypeId> factoryMethod, IDbColumn[] pkFields, IDbColumn typeIdField, TTypeId typeExample)
    {
      BusinessObjectFactoryCommand<T> cmd = new BusinessObjectFactoryCommand<T>("Deactivate", UiMessages.DeactivateText);

      foreach (IDbColumn pk in pkFields)
      {
        cmd.MapProperty(pk.ColumnName, pk.PropertyName);
      }

      cmd.SetFactoryMethod(factoryMethod);
      // The type id column's value is passed as factory argument 0, so the created object has the
      // record's subtype.
      cmd.MapFactoryMethodArgument(typeIdField.ColumnName, 0);

      // typeExample is used only to build the sample object for delegate binding.
      T t = factoryMethod(typeExample);
      Type type = typeof(T);
      Delegate grantMethod =
        Delegate.CreateDelegate(typeof(Function<BusinessRuleCollection, IActor>), t, type.GetMethod("GrantDeactivate"));
      cmd.SetGrantExecuteMethod((Function<BusinessRuleCollection, IActor>)grantMethod);
      Delegate procMethod =
       Delegate.CreateDelegate(typeof(Procedure<IActor, bool>), t, type.GetMethod("Deactivate"));
      cmd.SetExecuteMethod((Procedure<IActor, bool>)procMethod, false);

      cmd.PrependToExecuteOnClient = "if (confirm('" + JScript.CleanString(UiMessages.AreYouSure) + "')){ ";
      cmd.AppendToExecuteOnClient = " }";
      cmd.RefreshSearchView = true;

      return cmd;
    }
  }
}
