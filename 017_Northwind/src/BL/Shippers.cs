/*
 * Wraps the Shippers entity as a business object. Each public operation first passes its Grant
 * method and actor to SecurityUtil.EnforceRules. It then works on the record through a DAO from
 * DAL.GetDao, built on a connection provider that is created lazily. Fetch reads the row and, if
 * asked, its children; Save writes it; Deactivate marks it Deactivated and writes only the status
 * column. Validate runs child checks on top of the base entity checks, and the child hooks are
 * empty here so subclasses can fill them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.Core;

using Northwind.ORM;



#region IBusinessObject
namespace Northwind.BL
{
	[Serializable]
	public class Shippers : ShippersEntity, IBusinessObject
	{
		

		#region Constructor
		
		/// <summary>
		/// Not serialized, so a deserialized copy starts with null here and _ConnectionProvider
		/// builds a new provider on first use.
		/// </summary>
		[NonSerialized]
		private IConnectionProvider conn;

		
		protected internal Shippers() : base()
		{
			// New objects start Active; Deactivate is what later moves them to Deactivated.
			_Status = RecordStatus.Active;

		}
			

		protected internal Shippers(System.Globalization.CultureInfo messageSourceCulture) : this()
		{
			// A null culture leaves MessageSource.CurrentCulture as it was.
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}
		

		/// <summary>
		/// Chains to base(entity) rather than this(), so the Active status set by the parameterless
		/// constructor is not applied here.
		/// </summary>
		protected internal Shippers(ShippersEntity entity, System.Globalization.CultureInfo messageSourceCulture) : base(entity)
		{
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}
		
        #endregion
		

		#region Serialization
		
		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return ShippersDescriptor.Instance;
		}

		
		IEntity IBusinessObject.GetSavedVersion()
		{
			// Reads the stored entity by this object's Shipperid rather than returning this
			// in-memory instance.
			return OrmUtil.FetchEntity<ShippersEntity>(Shipperid);
		}

		
		#endregion

		#region Serialization

		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
				// Recreates the provider when it was never made or has been disposed, so this
				// getter does not hand out a disposed one.
				if(conn == null || conn.IsDisposed)
                    conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
                return conn;
			}
		}
				
		#endregion

		#region Fetch
		[Remoteable()]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{

			// The permission name matches the descriptor's ReadPermission.
			BusinessRuleCollection rules = SecurityUtil.CheckReadPermission(actor, this, "Shippers_Read");
			BusinessRuleCollection brokenRules = rules.GetBrokenRules();

			return brokenRules;
		}

		[Remoteable()]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);


			IEnumerable<IDbColumn> fields = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
							
			// SelectOne reports whether a row was found, and IncludesParents tells the DAO whether
			// to load parent rows too; on false the method returns false and children are not
			// loaded.
			if (DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents))
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
				
				return true;
			}
			else
				return false;

		}

		/// <summary>
		/// Empty here; override it to load child collections when detailLevel.IncludesChildren is
		/// set.
		/// </summary>
		protected virtual void FetchChildren()
		{
		}

		void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
		{
		}
		
		#endregion
		

		#region Save
		[Remoteable()]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckSavePermission(actor, this, "Shippers_Save");
			BusinessRuleCollection brokenRules = rules.GetBrokenRules();

			return brokenRules;
		}

		[Remoteable()]
		[LogTransaction]
		[OptimisticConcurrencyControl]
		[TransactionRequired]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);

			DAL.GetDao(this, _ConnectionProvider).Save();
	
		}
		
		#endregion

		#region Validate
		[Remoteable()]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			// Child checks run only if every base check passed. The database-free pass runs first,
			// and the full pass runs only if that pass left every rule obeyed. The first test is
			// strictly greater, so at BasicFieldConstraints the first pass is skipped.
			if (rules.AllRulesAreObeyed)
			{
				if (level > ValidationLevel.BasicFieldConstraints)
				{
					ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);						
				}
			}
			if (rules.AllRulesAreObeyed)
			{
				if(level >= ValidationLevel.AllBusinessRules)
				{
					ValidateChildren(rules, level);
				}
			}

			// Only broken rules are returned, so an empty collection means nothing failed.
			BusinessRuleCollection brokenRules = rules.GetBrokenRules();

			return brokenRules;
			
		}

		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
		}
		#endregion

		#region Deactivate
		[Remoteable()]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			// Deactivation is checked against the delete permission, under the same name the
			// descriptor assigns to DeletePermission.
			BusinessRuleCollection rules = SecurityUtil.CheckDeletePermission(actor, this, "Shippers_Deactivate");
			BusinessRuleCollection brokenRules = rules.GetBrokenRules();

			return brokenRules;
		}

        [Remoteable()]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
        [LogTransaction]
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);


			// Without a primary key there is no row for UpdateOne to target.
			if(GetPrimaryKeyValue() == null) 
				throw new InvalidOperationException("ID is not set.");

			// Status is set before the update because only the Status column is written.
			_Status = RecordStatus.Deactivated;
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
		}
		#endregion

		#region LockUtil
		[Remoteable()]
		public virtual bool IsCurrentVersion()
		{
			// The version comparison is left entirely to LockUtil.
			bool result = LockUtil.IsCurrent(this);

			return result;
		}
        #endregion
	}
#endregion

}
