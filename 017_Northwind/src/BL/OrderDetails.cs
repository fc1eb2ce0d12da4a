/*
 * Wraps an order-detail entity as a business object that checks permissions before it loads, saves
 * or deactivates itself through a data-access object. Each guarded operation first hands its
 * matching Grant method to SecurityUtil.EnforceRules, and each Grant method checks one
 * "OrderDetails_*" permission and returns only the broken rules. Database work goes through
 * DAL.GetDao, which is given the connection provider from _ConnectionProvider. Records are never
 * physically removed here: Deactivate marks the Status column instead.
 */
using System;
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM; 

namespace Northwind.BL
{
	[Serializable]
	public class OrderDetails: OrderDetailsEntity, IBusinessObject
	{
		
		/// <summary>
		/// Excluded from serialization so a live connection is not carried with the object;
		/// _ConnectionProvider recreates it on demand.
		/// </summary>
		[NonSerialized] private IConnectionProvider conn;
		
		protected internal OrderDetails(): base()
		{
			// New objects start Active; Deactivate is the only place here that moves them to
			// Deactivated.
			this._Status = RecordStatus.Active;
		}
		
		
		protected internal OrderDetails(global::System.Globalization.CultureInfo messageSourceCulture): this()
		{
			// A null culture leaves the message source on its existing culture.
			if (messageSourceCulture != null) this.MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		/// <summary>
		/// Builds from an already loaded entity and does not chain to this(), so _Status is not
		/// reset to Active here.
		/// </summary>
		protected internal OrderDetails(OrderDetailsEntity entity, global::System.Globalization.CultureInfo messageSourceCulture): base(entity)
		{
			if (messageSourceCulture != null) this.MessageSource.CurrentCulture = messageSourceCulture;
		}


		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return OrderDetailsDescriptor.Instance;
		}
		
		/// <summary>
		/// Reloads the stored row by Id, giving a copy separate from this in-memory instance for
		/// comparison.
		/// </summary>
		IEntity IBusinessObject.GetSavedVersion()
		{
			return OrmUtil.FetchEntity<OrderDetailsEntity>(this.Id);
		}
		
		protected virtual IConnectionProvider _ConnectionProvider
		{
			get 
			{ 
				// A provider is reused until it is null or disposed; then a new one is created
				// from the table's catalog.
				if (this.conn == null || this.conn.IsDisposed)
					this.conn = ((IDbTable)this.Table).Catalog.CreateConnectionProvider();
				return this.conn;
			}
		}


		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			var brokenPermissionRules = SecurityUtil.CheckReadPermission(actor, this, "OrderDetails_Read");
			var rules = brokenPermissionRules.GetBrokenRules();
			
			return rules;
		}
		
		
		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			// GrantFetch is passed as a delegate together with the enforceSecurityChecks flag, so
			// the permission check runs inside EnforceRules.
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);
			
			IEnumerable<IDbColumn> partialFields = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
			
			
			// If the row is not found, children are not fetched and false is returned.
			bool result = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);
			if (result)
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}
			return result;
		}
		
		
		/// <summary>
		/// Empty hook: the descriptor registers no child collections for this type.
		/// </summary>
		protected virtual void FetchChildren()
		{
		}
		
		
		public virtual void EnsureParents(params DbRelation[] parentsToFetch)
		{
			// An empty argument list does nothing.
			if (parentsToFetch.Length > 0)
				OrmUtil.EnsureParents((IEntity)this, parentsToFetch);
		}
		
		
		public virtual void EnsureAllParents()
		{
			// Loads the parent of every foreign key on the table.
			OrmUtil.EnsureParents((IEntity)this, this.Table.ForeignKeys);
		}


		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			var brokenPermissionRules = SecurityUtil.CheckSavePermission(actor, this, "OrderDetails_Save");
			var rules = brokenPermissionRules.GetBrokenRules();
			
			return rules;
		}
		
		
		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);
			
			var dao = DAL.GetDao(this, _ConnectionProvider);
			
			dao.Save();
		}


		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			// Only the broken rules from the base checks are returned when the base checks fail.
			// Otherwise, above BasicFieldConstraints the children are first checked with rules
			// needing no database. At AllBusinessRules or higher they are checked again at the
			// requested level.
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				this.ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}
			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				this.ValidateChildren(rules, level);
			}
			
			var result = rules.GetBrokenRules();
			return result;
		}
		
		
		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			var brokenPermissionRules = SecurityUtil.CheckDeletePermission(actor, this, "OrderDetails_Deactivate");
			var rules = brokenPermissionRules.GetBrokenRules();

			return rules;
		}

		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);

			// The key check comes before the status change, so an unsaved object keeps its Active
			// status when this throws.
			if (this.GetPrimaryKeyValue() == null)
				throw new System.InvalidOperationException("ID is not set.");
			this._Status = RecordStatus.Deactivated;
			// Only the Status column is written, so other changed fields are not saved by this
			// call.
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(new IDbColumn[] { Table.Status });
		}
		
		
		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			var result = LockUtil.IsCurrent(this);
			return result;
		}

	}
}
