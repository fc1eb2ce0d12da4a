/*
 * Decides which rows and records a user may read, create, update, delete or assign, based on the
 * entity descriptor's permission names and its ownership properties (organization, owner, team,
 * unit). Listing queries get extra WHERE predicates and joins to administrative views. This is
 * done either through joins plus DISTINCT or through an IN subquery over primary keys, with
 * separate variants for single-tenant and multi-organization databases, chosen by a static app
 * setting read once. Single-record checks combine permission tests with the same row filter, run
 * as a one-row lookup through RpcHelper. Ownership changes are validated by small lookups against
 * the team, unit and user views.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

using RentaRel.Core;
using System.Globalization;

namespace RentaRel.BusinessLayer
{ 
  public sealed class EntitySecurityProvider : IEntitySecurityProvider
  { 
    /// <summary>
    /// Always the negation of IsSingleTenantDatabase, so the two flags can never both be true.
    /// </summary>
    private static bool IsMultiTenantDatabase
    {
      get { return !IsSingleTenantDatabase; }
    }

    /// <summary>
    /// True only when the app setting is exactly the lowercase string "true" (ordinal comparison);
    /// a missing setting or "True" leaves the provider in multi-organization mode. It is read once
    /// when the type initializes, so changing the setting needs a restart.
    /// </summary>
    public static readonly bool IsSingleTenantDatabase =
      "true" == ConfigurationManager.AppSettings["RentaRel.BusinessLayer.EntitySecurityProvider.IsSingleTenantDatabase"];

    /// <summary>
    /// Used as a deny predicate: when the user lacks ReadPermission, the filters compare the first
    /// primary-key column with -1, so the query yields no rows in place of throwing.
    /// </summary>
    public object NonExistentId
    {
      get { return -1; }
    }

    public AccessFilterOptions DefaultOptions
    {
      get { return AccessFilterOptions.PreferDistinct; }
    }

    /// <summary>
    /// Defaults are applied here, before delegating, so the Distinct check below sees
    /// PreferDistinct when the caller passed None. Distinct is needed because the filter may join
    /// membership or hierarchy views, and one source row can then match several joined rows.
    /// </summary>
    public void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IActor user, SelectStatement query, AccessMode accessMode,
                                         AccessFilterOptions options)
    {
      if (options == AccessFilterOptions.None)
        options = DefaultOptions;
      ApplyAccessFilterToQuery(descriptor, user, query.FromTable, query.Relations, query.Where, accessMode, options);
      if ((options & AccessFilterOptions.PreferDistinct) != 0)
        query.Distinct = true;
    }

    /// <summary>
    /// Same as the SelectStatement overload, but writes into the search engine's table, relations
    /// and filter condition.
    /// </summary>
    public void ApplyAccessFilterToSearchEngine(IBusinessObjectDescriptor descriptor, IActor user, SearchEngine engine, AccessMode accessMode,
                                                AccessFilterOptions options)
    {
      if (options == AccessFilterOptions.None)
        options = DefaultOptions;
      ApplyAccessFilterToQuery(descriptor, user, engine.FromTable, engine.Relations, engine.Filter, accessMode, options);
      if ((options & AccessFilterOptions.PreferDistinct) != 0)
        engine.Distinct = true;
    }

    /// <summary>
    /// PreferDistinct wins when several flags are set. Only PreferInPredicateWithSubquery without
    /// PreferDistinct selects the IN-subquery path; any other combination falls back to the join
    /// path for the current tenancy mode.
    /// </summary>
    public void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IActor user, IDbTable sourceTable, RelationBucket relations, 
                                          SearchCondition where, AccessMode accessMode, AccessFilterOptions options)
    {
      if (options == AccessFilterOptions.None)
        options = DefaultOptions;
      if ((options & AccessFilterOptions.PreferDistinct) != 0)
      {
        if (IsSingleTenantDatabase)
          ApplyAccessFilterUsingLeftOuterJoinsForSingleTenantDatabase(descriptor, user, sourceTable, relations, where, accessMode);
        else
          ApplyAccessFilterUsingLeftOuterJoinsForMultiOrgDatabase(descriptor, user, sourceTable, relations, where, accessMode);
      }
      else if ((options & AccessFilterOptions.PreferInPredicateWithSubquery) != 0)
      {
        // The subquery is built over a clone of the source table, keeping its columns and joins
        // apart from the outer query's table; only the outer table's primary key is compared with
        // the subquery result.
        var subquerySourceTable = sourceTable.Clone(null);
        // the IN predicate is against the Primary Key only, not whole table rows
        ApplyAccessFilterUsingInPredicate(descriptor, subquerySourceTable, user, sourceTable, relations, where, accessMode);
      }
      else
      {
        if (IsSingleTenantDatabase)
          ApplyAccessFilterUsingLeftOuterJoinsForSingleTenantDatabase(descriptor, user, sourceTable, relations, where, accessMode);
        else
          ApplyAccessFilterUsingLeftOuterJoinsForMultiOrgDatabase(descriptor, user, sourceTable, relations, where, accessMode);
      }
    }

    /// <summary>
    /// Builds the filter as: organization restriction AND (owner OR team OR unit OR unassigned
    /// alternatives). Example with owner and unit columns and ReadUnitPermission: org = user org
    /// AND (owner = user id OR unit = primary unit). With no alternatives collected, only the
    /// organization restriction (if any) remains.
    /// </summary>
    private void ApplyAccessFilterUsingLeftOuterJoinsForMultiOrgDatabase(IBusinessObjectDescriptor meta,  IActor user, IDbTable sourceTable,
                                                       RelationBucket relations, SearchCondition where, AccessMode accessMode)
    {
       if (!user.HasPermission(meta.Permissions.ReadPermission))
       {
        where.And(sourceTable.PrimaryKey[0], NonExistentId);
        return;
       }

      // The organization restriction goes straight into where, not into the OR group, so it
      // applies to every alternative added below.
      var orgCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.OrganizationIdPropertyName);
      if (orgCol != null)
        where.And(orgCol, user.Organization);

      // multiOrg means the user may read everything within the organization. If the table has its
      // own organization column, that restriction alone is enough and the method stops here.
      bool multiOrg = EntitySecurityProvider.IsMultiTenantDatabase && user.HasPermission(meta.Permissions.ReadAllPermission);
      if (multiOrg && orgCol != null)
        return;

      // Alternatives are collected separately and ANDed into where as one group at the end, so
      // they combine as OR among themselves without loosening earlier predicates.
      var accessConditions = new SearchCondition(); 

      var ownerCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.OwnerIdPropertyName);
      if (ownerCol != null)
      {
        // With ReadAll but no organization column, ownership is traced to an organization through
        // the owner's user record.
        if (multiOrg)
        {
          var vUserInfo = new VAdmUserInfoMeta();
          var userInfoRelation = new DbRelation(vUserInfo, vUserInfo.UserId, sourceTable, ownerCol);
          relations.Add(userInfoRelation, true);
          accessConditions.Or(vUserInfo.OrganizationId, user.Organization);
        }
        else
        {
          accessConditions.Or(ownerCol, user.Id);
        }
      }

      var teamCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.TeamIdPropertyName);
      if (teamCol != null)
      {
        var vTeamMembership = new VAdmTeamMembershipMeta();
        var teamMembershipRelation = new DbRelation(vTeamMembership, vTeamMembership.TeamId, sourceTable, teamCol);
        relations.Add(teamMembershipRelation, true);

        // In multiOrg mode any team of the user's organization qualifies; otherwise the user must
        // be a member, with CanWrite or CanDelete required for Write or Delete mode.
        if (multiOrg)
        {
          accessConditions.Or(vTeamMembership.OrganizationId, user.Organization);
        }
        else
        {
          var teamWritableCondition = new SearchCondition(vTeamMembership.UserId, user.Id);
          if (accessMode == AccessMode.Write)
            teamWritableCondition.And(vTeamMembership.CanWrite, true);
          else if (accessMode == AccessMode.Delete)
            teamWritableCondition.And(vTeamMembership.CanDelete, true);

          accessConditions.Or(teamWritableCondition);
        }
      }

      var unitCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.UnitIdPropertyName);
      if (unitCol != null)
      {
        // In multiOrg mode the unit's organization decides; otherwise the unit must be the user's
        // primary unit (ReadUnitPermission) or a child of it in the hierarchy view
        // (ReadChildUnitPermission).
        if (multiOrg)
        {
          var vOrganizationUnits = new VAdmOrganizationUnitsMeta();
          var organizationUnitsRelation = new DbRelation(vOrganizationUnits, vOrganizationUnits.UnitId, sourceTable, unitCol);
          relations.Add(organizationUnitsRelation, true);
          accessConditions.Or(vOrganizationUnits.OrganizationId, user.Organization);
        }
        else
        {
          if (user.HasPermission(meta.Permissions.ReadUnitPermission))
            accessConditions.Or(unitCol, user.PrimaryUnit);

          if (user.HasPermission(meta.Permissions.ReadChildUnitPermission))
          {
            var vBusinessUnitHierarchy = new VAdmBusinessUnitHierarchyMeta();
            var businessUnitHierarchyRelation = new DbRelation(vBusinessUnitHierarchy, vBusinessUnitHierarchy.ChildUnitId, sourceTable, unitCol);
            relations.Add(businessUnitHierarchyRelation, true);
            accessConditions.Or(vBusinessUnitHierarchy.ParentUnitId, user.PrimaryUnit);
          }
        }
      }

      // Adds rows where every ownership column the table has is compared with null, e.g. owner and
      // team present gives owner = null AND team = null. A table with none of the three columns
      // adds nothing here.
      if (user.HasPermission(meta.Permissions.ReadUnassignedPermission))
      {
        var cond = new SearchCondition();
        if (ownerCol != null)
          cond.And(ownerCol, null);
        if (unitCol != null)
          cond.And(unitCol, null);
        if (teamCol != null)
          cond.And(teamCol, null);

        if (!SearchCondition.IsNullOrEmpty(cond))
          accessConditions.Or(cond);
      }

      // An empty group is skipped so no empty parenthesized condition is appended.
      if (!SearchCondition.IsNullOrEmpty(accessConditions))
        where.And(accessConditions);
    }

    /// <summary>
    /// The single-tenant join filter ignores organization columns: ReadAll removes all predicates,
    /// and otherwise the OR group is built from owner, team membership, unit, child unit and
    /// unassigned alternatives.
    /// </summary>
    private void ApplyAccessFilterUsingLeftOuterJoinsForSingleTenantDatabase(IBusinessObjectDescriptor meta, IActor user, IDbTable sourceTable, 
                                              RelationBucket relations, SearchCondition where, AccessMode accessMode)
    {
      // Without ReadPermission the key is compared with NonExistentId and no other predicate or
      // join is added.
      if (!user.HasPermission(meta.Permissions.ReadPermission))
      {
        where.And(sourceTable.PrimaryKey[0], NonExistentId);
        return;
      }

      if (user.HasPermission(meta.Permissions.ReadAllPermission))
      {
        // no predicates
        return;
      }

      var accessConditions = new SearchCondition(); 

      var ownerCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.OwnerIdPropertyName);
      if (ownerCol != null)
        accessConditions.Or(ownerCol, user.Id);

      var teamCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.TeamIdPropertyName);
      if (teamCol != null)
      {
        var vTeamMembership = new VAdmTeamMembershipMeta();
        var teamMembershipRelation = new DbRelation(vTeamMembership, vTeamMembership.TeamId, sourceTable, teamCol);
        relations.Add(teamMembershipRelation, true);
        // Read mode requires only membership; Write adds CanWrite and Delete adds CanDelete, so a
        // read-only member sees the row but fails Write and Delete checks.
        var teamWritableCondition = new SearchCondition(vTeamMembership.UserId, user.Id);
        if (accessMode == AccessMode.Write)
          teamWritableCondition.And(vTeamMembership.CanWrite, true);
        else if (accessMode == AccessMode.Delete)
          teamWritableCondition.And(vTeamMembership.CanDelete, true);

        accessConditions.Or(teamWritableCondition);
      }

      var unitCol = TryGetColumnByPropertyName(sourceTable, meta.Fields.UnitIdPropertyName);
      if (unitCol != null)
      {
        if (user.HasPermission(meta.Permissions.ReadUnitPermission))
          accessConditions.Or(unitCol, user.PrimaryUnit);

        if (user.HasPermission(meta.Permissions.ReadChildUnitPermission))
        {
          var vBusinessUnitHierarchy = new VAdmBusinessUnitHierarchyMeta();
          var businessUnitHierarchyRelation = new DbRelation(vBusinessUnitHierarchy, vBusinessUnitHierarchy.ChildUnitId, sourceTable, unitCol);
          relations.Add(businessUnitHierarchyRelation, true, false);
          accessConditions.Or(vBusinessUnitHierarchy.ParentUnitId, user.PrimaryUnit);
        }
      }

      if (user.HasPermission(meta.Permissions.ReadUnassignedPermission))
      {
        var cond = new SearchCondition();
        if (ownerCol != null)
          cond.And(ownerCol, null);
        if (unitCol != null)
          cond.And(unitCol, null);
        if (teamCol != null)
          cond.And(teamCol, null);

        if (!SearchCondition.IsNullOrEmpty(cond))
          accessConditions.Or(cond);
      }

      if (!SearchCondition.IsNullOrEmpty(accessConditions))
        where.And(accessConditions);
    }

    /// <summary>
    /// Restricts the outer query to primary keys returned by a tenancy-specific subquery. When the
    /// subquery has no WHERE, as for single-tenant ReadAll, no IN predicate is added and all rows
    /// pass. The deny case still adds IN over a subquery matching key -1.
    /// </summary>
    private void ApplyAccessFilterUsingInPredicate(IBusinessObjectDescriptor meta, IDbTable tbl, IActor user, IDbTable sourceTable,
            RelationBucket relations, SearchCondition where, AccessMode accessMode)
    {
      SelectStatement subquery;

      if (IsSingleTenantDatabase)
        subquery = BuildSelectEntityIDsForUserInSingleTenantDatabase(meta, tbl, user, accessMode);
      else
        subquery = BuildSelectEntityIDsForUserInMultiOrgDatabase(meta, tbl, user, accessMode);

      if (!SearchCondition.IsNullOrEmpty(subquery.Where))
        where.And(PredicateFactory.In(sourceTable.PrimaryKey[0], subquery));
    }

    /// <summary>
    /// Subquery form of the single-tenant filter, selecting only the key column. Alternatives are
    /// ORed directly into the fresh subquery WHERE, giving e.g. SELECT pk WHERE owner = user id OR
    /// (member = user id AND CanWrite = true) in Write mode.
    /// </summary>
    private SelectStatement BuildSelectEntityIDsForUserInSingleTenantDatabase(IBusinessObjectDescriptor meta, IDbTable tbl, IActor user,
                                                                              AccessMode accessMode)
    {
      // The IN predicate compares one column, so composite keys are rejected before any query is
      // built.
      if (tbl.PrimaryKey.Count != 1)
        throw new InvalidOperationException("Only tables with single field PK are supported. Table name: " + tbl.TableName);

      var subquery = new SelectStatement(tbl, tbl.PrimaryKey[0]);

      if (!user.HasPermission(meta.Permissions.ReadPermission))
      {
        subquery.Where.And(tbl.PrimaryKey[0], NonExistentId);
        return subquery;
      }
      // ReadAll returns an unrestricted subquery, and the caller then skips the IN predicate
      // entirely.
      if (user.HasPermission(meta.Permissions.ReadAllPermission))
      {
        return subquery;
      }

      var ownerCol = TryGetColumnByPropertyName(tbl, meta.Fields.OwnerIdPropertyName);
      if (ownerCol != null)
        subquery.Where.Or(ownerCol, user.Id);

      var teamCol = TryGetColumnByPropertyName(tbl, meta.Fields.TeamIdPropertyName);
      if (teamCol != null)
      {
        var vTeamMembership = new VAdmTeamMembershipMeta();
        var teamMembershipRelation = new DbRelation(vTeamMembership, vTeamMembership.TeamId, tbl, teamCol);
        subquery.Relations.Add(teamMembershipRelation, true, false);
        var teamWritableCondition = new SearchCondition(vTeamMembership.UserId, user.Id);
        if (accessMode == AccessMode.Write)
          teamWritableCondition.And(vTeamMembership.CanWrite, true);
        else if (accessMode == AccessMode.Delete)
          teamWritableCondition.And(vTeamMembership.CanDelete, true);

        subquery.Where.Or(teamWritableCondition);
      }

      var unitCol = TryGetColumnByPropertyName(tbl, meta.Fields.UnitIdPropertyName);
      if (unitCol != null)
      {
        if (user.HasPermission(meta.Permissions.ReadUnitPermission))
          subquery.Where.Or(unitCol, user.PrimaryUnit);

        if (user.HasPermission(meta.Permissions.ReadChildUnitPermission))
        {
          var vBusinessUnitHierarchy = new VAdmBusinessUnitHierarchyMeta();
          var businessUnitHierarchyRelation = new DbRelation(vBusinessUnitHierarchy, vBusinessUnitHierarchy.ChildUnitId, tbl, unitCol);
          subquery.Relations.Add(businessUnitHierarchyRelation, true, false);
          subquery.Where.Or(vBusinessUnitHierarchy.ParentUnitId, user.PrimaryUnit);
        }
      }

      // special case
      if (user.HasPermission(meta.Permissions.ReadUnassignedPermission))
      {
        var cond = new SearchCondition();
        if (ownerCol != null)
          cond.And(ownerCol, null);
        if (unitCol != null)
          cond.And(unitCol, null);
        if (teamCol != null)
          cond.And(teamCol, null);

        if (!SearchCondition.IsNullOrEmpty(cond))
          subquery.Where.Or(cond);
      }

      return subquery;
    }

    /// <summary>
    /// Subquery form of the multi-organization filter, following the same order as the join
    /// variant: deny, organization restriction, ReadAll shortcut, then the ANDed OR group. Joins
    /// are added to the subquery's relations, so the outer query gains no rows from them.
    /// </summary>
    private SelectStatement BuildSelectEntityIDsForUserInMultiOrgDatabase(IBusinessObjectDescriptor meta, IDbTable tbl, IActor user, AccessMode accessMode)
    {
      if (tbl.PrimaryKey.Count != 1)
        throw new InvalidOperationException("Only tables with single field PK are supported. Table name: " + tbl.TableName);

      var subquery = new SelectStatement(tbl, tbl.PrimaryKey[0]);

      if (!user.HasPermission(meta.Permissions.ReadPermission))
      {
        subquery.Where.And(tbl.PrimaryKey[0], NonExistentId);
        return subquery;
      }

      // Added with And before the OR group, so the finished WHERE reads org = user org AND
      // (alternatives).
      var orgCol = TryGetColumnByPropertyName(tbl, meta.Fields.OrganizationIdPropertyName);
      if (orgCol != null)
        subquery.Where.And(orgCol, user.Organization);

      bool multiOrg = EntitySecurityProvider.IsMultiTenantDatabase && user.HasPermission(meta.Permissions.ReadAllPermission);
      if (multiOrg && orgCol != null)
        return subquery;

      // Collected separately because subquery.Where may already hold the organization predicate;
      // ORing directly into it would let any alternative bypass the organization check.
      var accessConditions = new SearchCondition(); 

      var ownerCol = TryGetColumnByPropertyName(tbl, meta.Fields.OwnerIdPropertyName);
      if (ownerCol != null)
      {
        if (multiOrg)
        {
          var vUserInfo = new VAdmUserInfoMeta();
          var userInfoRelation = new DbRelation(vUserInfo, vUserInfo.UserId, tbl, ownerCol);
          subquery.Relations.Add(userInfoRelation, true);
          accessConditions.Or(vUserInfo.OrganizationId, user.Organization);
        }
        else
        {
          accessConditions.Or(ownerCol, user.Id);
        }
      }

      var teamCol = TryGetColumnByPropertyName(tbl, meta.Fields.TeamIdPropertyName);
      if (teamCol != null)
      {
        var vTeamMembership = new VAdmTeamMembershipMeta();
        var teamMembershipRelation = new DbRelation(vTeamMembership, vTeamMembership.TeamId, tbl, teamCol);
        subquery.Relations.Add(teamMembershipRelation, true);

        if (multiOrg)
        {
          accessConditions.Or(vTeamMembership.OrganizationId, user.Organization);
        }
        else
        {
          var teamWritableCondition = new SearchCondition(vTeamMembership.UserId, user.Id);
          if (accessMode == AccessMode.Write)
            teamWritableCondition.And(vTeamMembership.CanWrite, true);
          else if (accessMode == AccessMode.Delete)
            teamWritableCondition.And(vTeamMembership.CanDelete, true);

          accessConditions.Or(teamWritableCondition);
        }
      }

      var unitCol = TryGetColumnByPropertyName(tbl, meta.Fields.UnitIdPropertyName);
      if (unitCol != null)
      {
        if (multiOrg)
        {
          var vOrganizationUnits = new VAdmOrganizationUnitsMeta();
          var organizationUnitsRelation = new DbRelation(vOrganizationUnits, vOrganizationUnits.UnitId, tbl, unitCol);
          subquery.Relations.Add(organizationUnitsRelation, true);
          accessConditions.Or(vOrganizationUnits.OrganizationId, user.Organization);
        }
        else
        {
          if (user.HasPermission(meta.Permissions.ReadUnitPermission))
            accessConditions.Or(unitCol, user.PrimaryUnit);

          if (user.HasPermission(meta.Permissions.ReadChildUnitPermission))
          {
            var vBusinessUnitHierarchy = new VAdmBusinessUnitHierarchyMeta();
            var businessUnitHierarchyRelation = new DbRelation(vBusinessUnitHierarchy, vBusinessUnitHierarchy.ChildUnitId, tbl, unitCol);
            subquery.Relations.Add(businessUnitHierarchyRelation, true);
            accessConditions.Or(vBusinessUnitHierarchy.ParentUnitId, user.PrimaryUnit);
          }
        }
      }

      // special case
      if (user.HasPermission(meta.Permissions.ReadUnassignedPermission))
      {
        var cond = new SearchCondition();
        if (ownerCol != null)
          cond.And(ownerCol, null);
        if (unitCol != null)
          cond.And(unitCol, null);
        if (teamCol != null)
          cond.And(teamCol, null);

        if (!SearchCondition.IsNullOrEmpty(cond))
          accessConditions.Or(cond);
      }

      if (!SearchCondition.IsNullOrEmpty(accessConditions))
        subquery.Where.And(accessConditions);

      return subquery;
    }

    /// <summary>
    /// In a single-tenant database, ReadAllPermission returns true before any database query.
    /// Otherwise a one-row lookup checks the record against the read filter.
    /// </summary>
    public bool CanReadEntity(IActor user, IBusinessObject entity)
    {
      var meta = entity.GetDescriptor();
      if (IsSingleTenantDatabase && user.HasPermission(meta.Permissions.ReadAllPermission))
        return true;

      // Only reached when the shortcut does not apply; the row filter in Read mode is evaluated
      // for this entity's key.
      return RpcHelper.InvokeMethod<bool, IActor, IBusinessObject, AccessMode>(this, DbCanAccessEntity, user, entity, AccessMode.Read);
    }

    /// <summary>
    /// New entities go through creation rules and existing ones through update rules; each throws
    /// if called with the wrong state.
    /// </summary>
    public bool CanSaveEntity(IActor user, IBusinessObject entity)
    {
      if (entity.IsNew)
        return CanCreateEntity(user, entity);
      else
        return CanUpdateEntity(user, entity);
    }

    /// <summary>
    /// Requires CreatePermission and then validates the proposed organization, unit, team and owner
    /// values on the new entity.
    /// </summary>
    public bool CanCreateEntity(IActor user, IBusinessObject entity)
    {
      if (!entity.IsNew)
        throw new ArgumentException("Entity must be new.");

      var meta = entity.GetDescriptor();

      if (!user.HasPermission(meta.Permissions.CreatePermission))
        return false;

      bool ok = CanAssignOwnership(user, entity, meta);
      return ok;
    }

    /// <summary>
    /// Checks in order: UpdatePermission, organization of the current values, unchanged
    /// organization versus the saved version, assignment rules when owner, unit or team changed,
    /// and finally ReadAll or the Write-mode row filter.
    /// </summary>
    public bool CanUpdateEntity(IActor user, IBusinessObject entity)
    {
      if (entity.IsNew)
        throw new ArgumentException("Entity must already exist.");

      var meta = entity.GetDescriptor();

      if (!user.HasPermission(meta.Permissions.UpdatePermission))
          return false;

      // edit cannot violate organization or organization ownership
      IDbColumn ownerIdCol, unitIdCol, teamIdCol, orgIdCol;
      object ownerId, unitId, teamId, orgId;
      GetOwnershipFieldsAndValue(entity, out ownerIdCol, out ownerId, out unitIdCol, out unitId, out teamIdCol, out teamId, out orgIdCol, out orgId);
      // Values compare as invariant strings, so an organization id of int 5 matches long 5.
      if (orgIdCol != null && !EqualValues(user.Organization, orgId))
        return false;

      // The saved version is loaded only when the entity has at least one ownership column;
      // without one, the update goes straight to the final access check.
      bool checkOwnership = ownerIdCol != null || unitIdCol != null || teamIdCol != null || orgIdCol != null;
      if (checkOwnership)
      {
        var savedEntity = entity.GetSavedVersion();
        if (savedEntity == null)
          throw new InvalidOperationException("Cannot retrieve old version.");

        var savedOwnerId = ownerIdCol != null ? savedEntity.GetField(ownerIdCol) : null;
        var savedUnitId = unitIdCol != null ? savedEntity.GetField(unitIdCol) : null;
        var savedTeamId = teamIdCol != null ? savedEntity.GetField(teamIdCol) : null;
        var savedOrgId = orgIdCol != null ? savedEntity.GetField(orgIdCol) : null;

        // disallow change of organization
        bool orgChanged = !EqualValues(orgId, savedOrgId);
        if (orgChanged)
          return false;

        // Any change of owner, unit or team re-runs the same assignment checks used at creation,
        // against the new values.
        bool ownershipChanged = !EqualValues(ownerId, savedOwnerId) 
                             || !EqualValues(unitId, savedUnitId) 
                             || !EqualValues(teamId, savedTeamId);
        if (ownershipChanged)
        {
          bool ok = CanAssignOwnership(user, entity, meta);
          if (!ok)
            return false;
        }
      }

      // Here ReadAll grants the update in either tenancy mode, before the row filter is evaluated.
      bool srOk = user.HasPermission(meta.Permissions.ReadAllPermission);
      if (srOk)
        return true;

      // Write mode means team-based access to this row requires the membership's CanWrite flag.
      bool ok2 = RpcHelper.InvokeMethod<bool, IActor, IBusinessObject, AccessMode>(this, DbCanAccessEntity, user, entity, AccessMode.Write);
      return ok2;
    }

    /// <summary>
    /// Delete requires DeletePermission. After that a single-tenant database uses the same ReadAll
    /// shortcut; otherwise the Delete-mode row filter applies, where a team member needs CanDelete.
    /// </summary>
    public bool CanDeleteEntity(IActor user, IBusinessObject entity)
    {
      var meta = entity.GetDescriptor();

      if (!user.HasPermission(meta.Permissions.DeletePermission))
          return false;

      bool srOk = IsSingleTenantDatabase && user.HasPermission(meta.Permissions.ReadAllPermission);
      if (srOk)
        return true;

      // Evaluates the Delete-mode filter against this entity's primary key through
      // DbCanAccessEntity.
      bool ok = RpcHelper.InvokeMethod<bool, IActor, IBusinessObject, AccessMode>(this, DbCanAccessEntity, user, entity, AccessMode.Delete);
      return ok;
    }

    /// <summary>
    /// Validates the entity's current ownership values only; no separate assign permission is
    /// tested before the ownership rules.
    /// </summary>
    public bool CanAssignEntity(IActor user, IBusinessObject entity)
    {
      var meta = entity.GetDescriptor();
      return CanAssignOwnership(user, entity, meta);
    }

    /// <summary>
    /// Null unit, team or owner values skip their checks, so clearing an assignment always passes
    /// these steps. The owner check runs last and receives unitId and teamId so the owner can be
    /// required to belong to them.
    /// </summary>
    private static bool CanAssignOwnership(IActor user, IBusinessObject entity, IBusinessObjectDescriptor meta)
    {
      // can assign to org
      IDbColumn ownerIdCol, unitIdCol, teamIdCol, orgIdCol;
      object ownerId, unitId, teamId, orgId;
      GetOwnershipFieldsAndValue(entity, out ownerIdCol, out ownerId, out unitIdCol, out unitId, out teamIdCol, out teamId, out orgIdCol, out orgId);
      if (orgIdCol != null && !EqualValues(user.Organization, orgId))
        return false;

      // can assign to unit
      if (unitIdCol != null && unitId != null && !CanAssignToUnit(user, meta, unitId))
        return false;

      // can assign to team
      if (teamIdCol != null && teamId != null && !CanAssignToTeam(user, meta, teamId))
        return false;

      // can set ownerId
      if (ownerIdCol != null && ownerId != null && !CanAssignOwner(user, meta, ownerId, unitId, teamId))
        return false;

      bool ok = true;
      return ok;
    }

    /// <summary>
    /// Multi-organization mode first demands that the unit belong to the user's organization. Then
    /// any one of these is enough: AssignAnyUnitPermission, the user's own primary unit, or a child
    /// of the primary unit with AssignChildUnitPermission.
    /// </summary>
    private static bool CanAssignToUnit(IActor user, IBusinessObjectDescriptor meta, object unitId)
    {
      if (IsMultiTenantDatabase)
      {
        bool isUnitFromUserOrganization = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsUnitFromUserOrganization, user.Organization, unitId);
        if (!isUnitFromUserOrganization)
          return false;
      }
      
      if (user.HasPermission(meta.Permissions.AssignAnyUnitPermission))
        return true;

      if (EqualValues(user.PrimaryUnit, unitId))
        return true;

      if (user.HasPermission(meta.Permissions.AssignChildUnitPermission))
      {
        bool isChildUnit = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsChildUnit, user.PrimaryUnit, unitId);
        if (isChildUnit)
          return true;
      }
      return false;
    }

    [RemoteCallable]
    private static bool DbIsUnitFromUserOrganization(object actorOrganizationId, object unitId)
    {
      var vOrgUnits = new VAdmOrganizationUnitsMeta();
      var select = new SelectStatement(vOrgUnits, vOrgUnits.UnitId, vOrgUnits.OrganizationId);
      select.Where.And(vOrgUnits.UnitId, unitId);
      select.Where.And(vOrgUnits.OrganizationId, actorOrganizationId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    [RemoteCallable]
    private static bool DbIsChildUnit(object parentUnitId, object childUnitId)
    {
      var vBizUnitHierarchy = new VAdmBusinessUnitHierarchyMeta();
      var select = new SelectStatement(vBizUnitHierarchy, vBizUnitHierarchy.ParentUnitId, vBizUnitHierarchy.ChildUnitId);
      select.Where.And(vBizUnitHierarchy.ParentUnitId, parentUnitId);
      select.Where.And(vBizUnitHierarchy.ChildUnitId, childUnitId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    [RemoteCallable]
    private static bool DbIsInUnit(object unitId, object userId)
    {
      var vUserInfo = new VAdmUserInfoMeta();
      var select = new SelectStatement(vUserInfo, vUserInfo.UserId, vUserInfo.BusinessUnitId);
      select.Where.And(vUserInfo.UserId, userId);
      select.Where.And(vUserInfo.BusinessUnitId, unitId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    /// <summary>
    /// After the organization check, AssignAnyTeamPermission is enough; otherwise the user must be
    /// a member of the team with CanWrite.
    /// </summary>
    private static bool CanAssignToTeam(IActor user, IBusinessObjectDescriptor meta, object teamId)
    {
      if (IsMultiTenantDatabase)
      {
        bool isTeamFromUserOrganization = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsTeamFromUserOrganization, user.Organization, teamId);
        if (!isTeamFromUserOrganization)
          return false;
      }

      if (user.HasPermission(meta.Permissions.AssignAnyTeamPermission))
        return true;

      bool ok = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsTeamMemberAndCanWrite, teamId, user.Id);
      return ok;
    }

    [RemoteCallable]
    private static bool DbIsTeamFromUserOrganization(object actorOrganizationId, object teamId)
    {
      var vOrgTeams = new VAdmOrganizationTeamsMeta();
      var select = new SelectStatement(vOrgTeams, vOrgTeams.OrganizationId, vOrgTeams.TeamId);
      select.Where.And(vOrgTeams.TeamId, teamId);
      select.Where.And(vOrgTeams.OrganizationId, actorOrganizationId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    [RemoteCallable]
    private static bool DbIsTeamMemberAndCanWrite(object teamId, object userId)
    {
      var vTeamMembership = new VAdmTeamMembershipMeta();
      var select = new SelectStatement(vTeamMembership, vTeamMembership.TeamId, vTeamMembership.UserId);
      select.Where.And(vTeamMembership.UserId, userId);
      select.Where.And(vTeamMembership.TeamId, teamId);
      select.Where.And(vTeamMembership.CanWrite, true);
      var tbl = select.Execute();

      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    /// <summary>
    /// The owner must belong to the target unit and team before anything else, so self-assignment
    /// fails too when the user is outside them. Example: owner = user id and unit = the user's
    /// primary unit passes without AssignOwnerPermission; another user needs the same organization
    /// (multi-organization mode) and AssignOwnerPermission.
    /// </summary>
    private static bool CanAssignOwner(IActor user, IBusinessObjectDescriptor meta, object ownerId, object unitId, object teamId)
    {
      if (unitId != null)
      {
        bool isInUnit = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsInUnit, unitId, ownerId);
        if (!isInUnit)
          return false;
      }
      if (teamId != null)
      {
        bool isTeamMember = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsTeamMember, teamId, ownerId);
        if (!isTeamMember)
          return false;
      }

      if (EqualValues(user.Id, ownerId))
        return true;

      if (!IsSingleTenantDatabase)
      {
        bool isOwnerFromUserOrganization = RpcHelper.InvokeStaticMethod<bool, object, object>(DbIsOwnerFromUserOrganization, user.Organization, ownerId);
        if (!isOwnerFromUserOrganization)
          return false;
      }

      if (user.HasPermission(meta.Permissions.AssignOwnerPermission))
        return true;

      return false;
    }

    [RemoteCallable]
    private static bool DbIsTeamMember(object teamId, object userId)
    {
      var vTeamMembership = new VAdmTeamMembershipMeta();
      var select = new SelectStatement(vTeamMembership, vTeamMembership.TeamId, vTeamMembership.UserId);
      select.Where.And(vTeamMembership.UserId, userId);
      select.Where.And(vTeamMembership.TeamId, teamId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    [RemoteCallable]
    private static bool DbIsOwnerFromUserOrganization(object actorOrganizationId, object ownerId)
    {
      var vUser = new VAdmUserInfoMeta();
      var select = new SelectStatement(vUser, vUser.OrganizationId, vUser.UserId);
      select.Where.And(vUser.UserId, ownerId);
      select.Where.And(vUser.OrganizationId, actorOrganizationId);
      var tbl = select.Execute();
      bool ok = tbl.Rows.Count > 0; 
      return ok;
    }

    [RemoteCallable]
    private bool DbCanAccessEntity(IActor user, IBusinessObject entity, AccessMode accessMode)
    {
      var tbl = entity.Table;
      var select = new SelectStatement(tbl, tbl.PrimaryKey);
      select.Top = 1;
      ApplyAccessFilterToQuery(entity.GetDescriptor(), user, select, accessMode, AccessFilterOptions.None);

      if (SearchCondition.IsNullOrEmpty(select.Where))
        return true;

      object[] pkValues = entity.GetPrimaryKeyValue();
      // Every key column is matched positionally with GetPrimaryKeyValue, so the lookup addresses
      // exactly this record; a returned row means the record passes the filter.
      for (int i = 0; i < tbl.PrimaryKey.Count; ++i)
        select.Where.And(tbl.PrimaryKey[i], pkValues[i]);
      var result = select.Execute();
      bool ok = result.Rows.Count > 0;
      return ok;
    }

    /// <summary>
    /// Looks up the user-info row whose Username matches; returns null when none is found,
    /// otherwise an actor carrying identity, unit, organization, permissions and display
    /// properties.
    /// </summary>
    public IActor FetchActorInfo(string username)
    {
      VAdmUserInfoEntity filter 
        = new VAdmUserInfoEntity
      {
        Username = username
      };
      var tbl = new EntityDAO(filter).Find(1);
      if (tbl.Rows.Count < 1)
        return null;

      var userInfo = (VAdmUserInfoEntity)tbl.Rows[0];
      var permissions = FetchUserPrivileges(userInfo);
      var actorInfo = CreateActorInfo(userInfo, permissions);
      return actorInfo;
    }

    /// <summary>
    /// Reads every privilege row for the user id into entities; an empty list means the actor gets
    /// no function permissions.
    /// </summary>
    private static List<VAdmUserPrivilegesEntity> FetchUserPrivileges(VAdmUserInfoEntity userInfo)
    {
      var vUserPrivileges = new VAdmUserPrivilegesMeta();
      var select = new SelectStatement(vUserPrivileges, vUserPrivileges.Columns);
      select.Where.And(vUserPrivileges.UserId, userInfo.UserId);

      var privileges = new List<VAdmUserPrivilegesEntity>();
      select.FillCollection(privileges, vUserPrivileges.NewEntityReader());

      return privileges;
    }

    /// <summary>
    /// Permissions are set from the function ids of the privilege rows. Name, unit name, language
    /// and culture are stored as extended properties under fixed keys.
    /// </summary>
    private static Actor CreateActorInfo(VAdmUserInfoEntity userInfo, List<VAdmUserPrivilegesEntity> userPrivileges)
    {
      var actor = new Actor(userInfo.UserId, userInfo.Username)
                    {
                      PrimaryUnit = userInfo.BusinessUnitId,
                      Organization = userInfo.OrganizationId
                    };

      var functionsIds = ArrayUtil.Convert<List<int>, VAdmUserPrivilegesEntity, int>(userPrivileges, entity => entity.FunctionId);
      actor.SetPermissionsForFunctions(functionsIds);

      var extProps = new Dictionary<string, string>();
      extProps["FullName"] = userInfo.FullName;
      extProps["BusinessUnitName"] = userInfo.BusinessUnitName;
      extProps["LanguageCode"] = userInfo.LanguageCode;
      extProps["CultureCode"] = userInfo.CultureCode;

      actor.ExtendedProperties = new PropertyCollection<string>(true, extProps);
      return actor;
    }

    #region utility methods

    /// <summary>
    /// An empty or null property name means the descriptor does not use that ownership concept, so
    /// null is returned and callers skip that column.
    /// </summary>
    private static IDbColumn TryGetColumnByPropertyName(IDbTable table, string propertyName)
    {
      if (String.IsNullOrEmpty(propertyName))
        return null;
      return table.Columns.GetByPropertyName(propertyName);
    }

    /// <summary>
    /// Compares by invariant string form, so values of different numeric types match: int 42 and
    /// long 42 both give "42", while decimal 42.0 gives "42.0" and does not match int 42.
    /// </summary>
    private static bool EqualValues(object x, object y)
    {
      bool eq = Convert.ToString(x, CultureInfo.InvariantCulture) == Convert.ToString(y, CultureInfo.InvariantCulture);
      return eq;
    }

    /// <summary>
    /// Each column is null when the descriptor names no such property, and the value is null
    /// whenever its column is null. Values come from the entity's current fields, not from the
    /// saved version.
    /// </summary>
    private static void GetOwnershipFieldsAndValue(IBusinessObject entity, 
                                   out IDbColumn ownerIdCol, out object ownerId,
                                   out IDbColumn unitIdCol, out object unitId,
                                   out IDbColumn teamIdCol, out object teamId,
                                   out IDbColumn organizationIdCol, out object organizationId)
    {
      var meta = entity.GetDescriptor();

      ownerIdCol = TryGetColumnByPropertyName(entity.Table, meta.Fields.OwnerIdPropertyName);
      ownerId = ownerIdCol != null ? entity.GetField(ownerIdCol) : null;

      unitIdCol = TryGetColumnByPropertyName(entity.Table, meta.Fields.UnitIdPropertyName);
      unitId = unitIdCol != null ? entity.GetField(unitIdCol) : null;

      teamIdCol = TryGetColumnByPropertyName(entity.Table, meta.Fields.TeamIdPropertyName);
      teamId = teamIdCol != null ? entity.GetField(teamIdCol) : null;

      organizationIdCol = TryGetColumnByPropertyName(entity.Table, meta.Fields.OrganizationIdPropertyName);
      organizationId = organizationIdCol != null ? entity.GetField(organizationIdCol) : null;
    }

    /// <summary>
    /// Looks only at descriptor property names, not at table columns: true when any of the four
    /// ownership names is set.
    /// </summary>
    public bool ImplementsRecordOwnership(IBusinessObject entity)
    {
      var meta = entity.GetDescriptor();
      bool ok = 
           !String.IsNullOrEmpty(meta.Fields.OrganizationIdPropertyName)
        || !String.IsNullOrEmpty(meta.Fields.OwnerIdPropertyName)
        || !String.IsNullOrEmpty(meta.Fields.TeamIdPropertyName)
        || !String.IsNullOrEmpty(meta.Fields.UnitIdPropertyName);
      return ok;
    }

    #endregion

  }
}
