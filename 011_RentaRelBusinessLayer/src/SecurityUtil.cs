using System;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
  /// <summary>This class provides numerous utility methods for use in security-related tasks of this framework.</summary>
  public static class SecurityUtil
  {
    /// <summary>Finds the first level repository <see cref="IEntitySecurityProvider"/> for the specified entity type.</summary>
    /// <param name="entity">Business Object to examine.</param>
    /// <returns>Returns the <see cref="IEntitySecurityProvider"/> interface for the specific type, or null if no repository was found.</returns>
    public static IEntitySecurityProvider GetProvider(IBusinessObject entity)
    {
      // Looks the provider up by table name. A null result makes the Can* wrappers below throw
      // NullReferenceException.
      return SecurityProviderFactory.GetProvider(entity.Table.TableName);
    }

    /// <summary>Finds the first level repository <see cref="IEntitySecurityProvider"/> for the specified entity type.</summary>
    /// <param name="entityTable">Database table to examine.</param>
    /// <returns>Returns the <see cref="IEntitySecurityProvider"/> interface for the specific type, or null if no repository was found.</returns>
    public static IEntitySecurityProvider GetProvider(IDbTable entityTable)
    {
      return SecurityProviderFactory.GetProvider(entityTable.TableName);
    }

    /// <summary>Calls the <see cref="IEntitySecurityProvider.ApplyAccessFilterToQuery"/> method on an entity security provider registered for the given entity&apos;s main table.</summary>
    /// <param name="descriptor">Business Object descriptor.</param>
    /// <param name="entityTable">Database table for which to seek the relevant entity security provider.</param>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="query"><see cref="SelectStatement"/> object to which to apply the filter.</param>
    /// <param name="accessMode">Security filtering type - <see cref="AccessMode.Read"/> for reading and <see cref="AccessMode.Write"/> for saving/deleting.</param>
    /// <param name="options">Security filtering options.</param>
    public static void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IDbTable entityTable, IActor user,
                                                SelectStatement query, AccessMode accessMode,
                                                AccessFilterOptions options)
    {
      // The provider is found by entityTable, while any sourceTable is only passed on.
      GetProvider(entityTable).ApplyAccessFilterToQuery(descriptor, user, query, accessMode, options);
    }

    /// <summary>Calls the <see cref="IEntitySecurityProvider.ApplyAccessFilterToSearchEngine"/> method on an entity security provider registered for the given entity&apos;s main table.</summary>
    /// <param name="descriptor">Business Object descriptor.</param>
    /// <param name="entityTable">Database table for which to seek the relevant entity security provider.</param>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="engine"><see cref="SearchEngine"/> object to which to apply the filter.</param>
    /// <param name="accessMode">Security filtering type - <see cref="AccessMode.Read"/> for reading and <see cref="AccessMode.Write"/> for saving/deleting.</param>
    /// <param name="options">Security filtering options.</param>
    public static void ApplyAccessFilterToSearchEngine(IBusinessObjectDescriptor descriptor, IDbTable entityTable, IActor user,
                                                       SearchEngine engine, AccessMode accessMode, AccessFilterOptions options)
    {
      GetProvider(entityTable).ApplyAccessFilterToSearchEngine(descriptor, user, engine, accessMode, options);
    }
    

    /// <summary>Calls the <see cref="IEntitySecurityProvider.ApplyAccessFilterToQuery"/> method on an entity security provider registered for the given entity&apos;s main table.</summary>
    /// <param name="descriptor">Business Object descriptor.</param>
    /// <param name="sourceTable">Database table for which to seek the relevant entity security provider.</param>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="entityTable">Database table to which to apply the filter.</param>
    /// <param name="relations"><see cref="RentaRel.Core.RelationBucket"/> object to which to apply the filter.</param>
    /// <param name="where"><see cref="SearchCondition"/> object to which to apply the filter.</param>
    /// <param name="accessMode">Security filtering type - <see cref="AccessMode.Read"/> for reading and <see cref="AccessMode.Write"/> for saving/deleting.</param>
    /// <param name="options">Security filtering options.</param>
    public static void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IDbTable entityTable, IActor user,
                                                IDbTable sourceTable, RelationBucket relations, SearchCondition where,
                                                AccessMode accessMode, AccessFilterOptions options)
    {
      GetProvider(entityTable).ApplyAccessFilterToQuery(descriptor, user, sourceTable, relations, where, accessMode, options);
    }

    /// <summary>Calls the <see cref="IEntitySecurityProvider.CanReadEntity"/> method on an entity security provider registered for the given entity type.</summary>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="entity">Business Object for which to examine user&apos;s read access.</param>
    /// <returns>Returns true if the user can read the specified entity.</returns>
    public static bool CanReadEntity(IActor user, IBusinessObject entity)
    {
      return GetProvider(entity).CanReadEntity(user, entity);
    }
    
    /// <summary>Calls the <see cref="IEntitySecurityProvider.CanSaveEntity(IActor,IBusinessObject)"/> method on an entity security provider registered for the given entity type.</summary>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="entity">Business Object for which to examine user&apos;s save access.</param>
    /// <returns>Returns true if the user can write the specified entity.</returns>
    public static bool CanSaveEntity(IActor user, IBusinessObject entity)
    {
      return GetProvider(entity).CanSaveEntity(user, entity);
    }

    /// <summary>Calls the <see cref="IEntitySecurityProvider.CanDeleteEntity"/> method on an entity security provider registered for the given entity type.</summary>
    /// <param name="user">User&apos;s <see cref="IActor"/> interface.</param>
    /// <param name="entity">Business Object for which to examine user&apos;s delete access.</param>
    /// <returns>Returns true if the user can delete the specified entity.</returns>
    public static bool CanDeleteEntity(IActor user, IBusinessObject entity)
    {
      return GetProvider(entity).CanDeleteEntity(user, entity);
    }
    
    /// <summary>Fetches and returns actor information in an <see cref="IActor"/> object.</summary>
    /// <param name="username">User name of an actor recognizable by the default security designs.</param>
    /// <returns>Returns an IActor interface for the specified actor.</returns>
    public static IActor FetchActorInfo(String username)
    {
      return SecurityProviderFactory.DefaultProvider.FetchActorInfo(username);
    }

    /// <summary>Calls the <see cref="IEntitySecurityProvider.ImplementsRecordOwnership"/> method on an entity security provider registered for the given entity type.</summary>
    /// <param name="entity">Business Object for which to examine user ownership.</param>
    /// <returns>Returns true if the provider implements record ownership for the specified entity.</returns>
    public static bool ImplementsRecordOwnership(IBusinessObject entity)
    {
      return GetProvider(entity).ImplementsRecordOwnership(entity);
    }

    /// <summary>Checks whether the specified actor has the given permission(s). If not then returns appropriate <see cref="BusinessRuleCollection"/> indicator.</summary>
    /// <param name="actor">Actor to use for verification. The Actor.HasPermission() method is used to determine whether the supplied actor has the specified permission.</param>
    /// <param name="ruleKey">Rule Key used to determine the FormattedMessage for permission denial.</param>
    /// <param name="ruleDescriptions">Text source for retrieving the human readable formatted description of the permission denial.</param>
    /// <param name="permissionId">Authorization object</param>
    public static BusinessRuleCollection CheckPermission(IActor actor, Object permissionId, String ruleKey, ITextSource ruleDescriptions)
    {
      String ruleText = null;
      if (!String.IsNullOrEmpty(ruleKey))
      {
        // A null ruleDescriptions throws here only when ruleKey is non-empty; otherwise it throws
        // in GetPermissionDeniedDescription.
        ruleText = ruleDescriptions.GetString(ruleKey);
      }

      // An empty lookup result also falls back to the generic denial text, so the rule always
      // carries a message.
      if (String.IsNullOrEmpty(ruleText))
      {
        ruleText = GetPermissionDeniedDescription(ruleDescriptions);
      }

      // HasPermission is called once. The collection holds one rule, and GetBrokenRules keeps it
      // only if the rule is broken, so an empty result means granted.
      BusinessRuleCollection brokenRules =
        new BusinessRuleCollection
        {
          new BusinessRule(ruleKey, actor.HasPermission(permissionId), ruleText)
        }.GetBrokenRules();

      return brokenRules;
    }

    /// <summary>Checks whether the specified actor has at least one of the given permissions. If not then returns appropriate <see cref="BusinessRuleCollection"/> indicator.</summary>
    /// <param name="actor">Actor to use for verification. The Actor.HasPermission() method is used to determine whether the supplied actor has the specified permission.</param>
    /// <param name="ruleKey">Rule Key used to determine the FormattedMessage for permission denial.</param>
    /// <param name="ruleDescriptions">Text source for retrieving the human readable formatted description of the permission denial.</param>
    /// <param name="permissionIDs">Collection of permission ids to use. At least one must result in the actor having a permission.</param>
    public static BusinessRuleCollection CheckAnyPermission(IActor actor, String ruleKey, ITextSource ruleDescriptions, params Object[] permissionIDs)
    {
      String ruleText = null;
      if (!String.IsNullOrEmpty(ruleKey))
      {
        ruleText = ruleDescriptions.GetString(ruleKey);
      }

      if (String.IsNullOrEmpty(ruleText))
      {
        ruleText = GetPermissionDeniedDescription(ruleDescriptions);
      }

      BusinessRuleCollection brokenRules = new BusinessRuleCollection();
      bool hasPermission = false;
      // Stops at the first granted permission. An empty permissionIDs list means nothing is
      // granted, so the rule is always broken.
      foreach (Object permissionId in permissionIDs)
      {
        if (actor.HasPermission(permissionId))
        {
          hasPermission = true;
          break;
        }
      }

      brokenRules.Add(new BusinessRule(ruleKey, hasPermission, ruleText));
      return brokenRules.GetBrokenRules();
    }

    /// <summary>Checks whether the Security Provider for the specified business object allows read operation for the current user. 
    /// If not then returns appropriate <see cref="BusinessRuleCollection"/> indicator.</summary>
    /// <param name="user">The Actor specifying the user running the current session.</param>
    /// <param name="entity">The specified business object.</param>
    /// <param name="ruleKey">Rule Key used to determine the FormattedMessage for permission denial.</param>
    public static BusinessRuleCollection CheckReadPermission(IActor user, IBusinessObject entity, String ruleKey)
    {
      // First check ReadLockType before we check the Provider
      BusinessRuleCollection lockBrokenRules = LockUtil.CheckReadLock(user, entity);
      // The lock check runs first and its result is returned alone, so on a lock failure the
      // provider is never asked and its denial is not added.
      if (lockBrokenRules.HasBrokenRules)
      {
        return lockBrokenRules;
      }

      String ruleText = GetBusinessRuleDescription(entity, ruleKey);

      // The provider is asked only after the lock check passes.
      bool canRead = CanReadEntity(user, entity);
      BusinessRuleCollection brokenRules = new BusinessRuleCollection(new BusinessRule(ruleKey, canRead, ruleText));

      return brokenRules.GetBrokenRules();
    }

    /// <summary>Checks whether the Security Provider for the specified business object allows save operation for the current user. 
    /// If not then returns appropriate <see cref="BusinessRuleCollection"/> indicator.</summary>
    /// <param name="user">The Actor specifying the user running the current session.</param>
    /// <param name="entity">The specified business object.</param>
    /// <param name="ruleKey">Rule Key used to determine the FormattedMessage for permission denial.</param>
    public static BusinessRuleCollection CheckSavePermission(IActor user, IBusinessObject entity, String ruleKey)
    {
      // First check WriteLockType before we check the Provider
      BusinessRuleCollection lockBrokenRules = LockUtil.CheckWriteLock(user, entity);
      // Saving and deleting both go through the write lock.
      if (lockBrokenRules.HasBrokenRules)
      {
        return lockBrokenRules;
      }

      String ruleText = GetBusinessRuleDescription(entity, ruleKey);

      bool canSave = CanSaveEntity(user, entity);
      BusinessRuleCollection brokenRules = new BusinessRuleCollection(new BusinessRule(ruleKey, canSave, ruleText));

      return brokenRules.GetBrokenRules();
    }

    /// <summary>Checks whether the Security Provider for the specified business object allows delete operation for the current user. 
    /// If not then returns appropriate <see cref="BusinessRuleCollection"/> indicator.</summary>
    /// <param name="user">The Actor specifying the user running the current session.</param>
    /// <param name="entity">The specified business object.</param>
    /// <param name="ruleKey">Rule Key used to determine the FormattedMessage for permission denial.</param>
    public static BusinessRuleCollection CheckDeletePermission(IActor user, IBusinessObject entity, String ruleKey)
    {
      // First check WriteLockType before we check the Provider
      BusinessRuleCollection lockBrokenRules = LockUtil.CheckWriteLock(user, entity);
      if (lockBrokenRules.HasBrokenRules)
      {
        return lockBrokenRules;
      }

      String ruleText = GetBusinessRuleDescription(entity, ruleKey);

      bool canRead = CanDeleteEntity(user, entity);
      BusinessRuleCollection brokenRules = new BusinessRuleCollection(new BusinessRule(ruleKey, canRead, ruleText));

      return brokenRules.GetBrokenRules();
    }

    private static String GetBusinessRuleDescription(IBusinessObject entity, String ruleKey)
    {
      // Rule text comes from the entity's own MessageSource, so different business objects can
      // word the same denial differently.
      ITextSource messageSource = entity.MessageSource;
      String ruleText = null;

      if (!String.IsNullOrEmpty(ruleKey))
      {
        ruleText = messageSource.GetString(ruleKey);
      }

      if (String.IsNullOrEmpty(ruleText))
      {
        ruleText = GetPermissionDeniedDescription(messageSource);
      }

      return ruleText;
    }

    /// <summary>Gets the default message to show when permission is denied.</summary>
    public static String DefaultPermissionDeniedDescription
    {
      get { return Messages.GrantHelper_DefaultPermissionDeniedDescription; }
    }

    /// <summary>Returns description of the denial of a security grant.</summary>
    /// <param name="ruleDescriptions">Source of text that could show what an administrator should grant to get past denial.</param>
    /// <returns>Returns human-readable formatted description of the denial of a security grant.</returns>
    public static String GetPermissionDeniedDescription(ITextSource ruleDescriptions)
    {
      String textSourceResult = TryGetPermissionDeniedDescriptionFromTextSource(ruleDescriptions);

      if (!String.IsNullOrEmpty(textSourceResult))
      {
        return textSourceResult;
      }

      // Use default description
      return DefaultPermissionDeniedDescription;
    }

    private static String TryGetPermissionDeniedDescriptionFromTextSource(ITextSource ruleDescriptions)
    {
      // Keys are tried in array order and the first non-empty text wins; the built-in default is
      // used only if all three are empty.
      foreach (String key in PossiblePermissionDeniedDescriptionKeys)
      {
        String description = ruleDescriptions.GetString(key);
        if(!String.IsNullOrEmpty(description)) return description;
      }

      return null;
    }

    private static readonly String[] PossiblePermissionDeniedDescriptionKeys
      = new String[] { "_SecurityUtil_PermissionDenied", "_GrantHelper_PermissionDenied", "GrantHelper_PermissionDenied" };

    /// <summary>
    /// A shortcut to calling a method in the business layer that determines a set of permissions required for an action. This method can
    /// be used together with the various methods in this class for performing grant checks. It is possible to specify whether condition=true is a
    /// signal for the actor to be checked (useful when shortcircuiting a graph of security requirements).
    /// </summary>
    /// <param name="condition">Actor is not checked if condition evaluates to false.</param>
    /// <param name="grantMethod">The method that does the checks.</param>
    /// <param name="actor">Actor to pass to object identifiers.</param>
    /// <exception cref="BrokenRuleException">Thrown when the actor is not allowed to perform some action.</exception>
    public static void EnforceRules(bool condition, Delegates.Function<BusinessRuleCollection, IActor> grantMethod, IActor actor)
    {
      // When condition is false grantMethod is never called, so it may be null in that case.
      if (condition)
      {
        BusinessRuleCollection brokenRules = grantMethod(actor);
        if (brokenRules.HasBrokenRules)
        {
          // All broken rules are carried in a single exception rather than returned to the caller.
          throw new BrokenRuleException(brokenRules);
        }
      }
    }
  }
}
