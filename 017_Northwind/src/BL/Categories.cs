using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Represents a record in the Categories database table.
	/// </summary>
	[Serializable]
	public class Categories : CategoriesEntity, IBusinessObject, ICaptionProvider, IEntity
	{
		#region Construction

		/// <summary>
		/// Marked non-serialized so a deserialized or remoted copy never carries a connection; the
		/// property below opens a fresh one on first use.
		/// </summary>
		[NonSerialized]
		private IConnectionProvider conn;

		/// <summary>
		/// This constructor is needed for the business object factory and must
		/// remain parameterless and protected.
		/// Use CategoriesFactory.NewBusinessObject() wherever you need a new
		/// business object.
		/// </summary>
		protected internal Categories()
		{
			// New objects start active; Deactivate sets this to 0 to mark a logical deletion
			// instead of removing the row.
			_Status = RecordStatus.Active;
		}

		/// <summary>
		/// This constructor is needed for copy constructor. It also is still needed when message source culture 
		/// (culture that should be used in generated business rule violation messages)
		/// needs to be set explicitly at the time of business object construction
		/// (not after its construction).
		/// </summary>
		protected internal Categories(System.Globalization.CultureInfo messageSourceCulture)
			: this()
		{
			// A null culture leaves the message source on its default culture rather than clearing
			// it.
			if (messageSourceCulture != null)
			{
				MessageSource.CurrentCulture = messageSourceCulture;
			}
		}

		/// <summary>
		/// Copies the content of the database entity. Used by the CategoriesBuilder.
		/// </summary>
		protected internal Categories(CategoriesEntity entity, System.Globalization.CultureInfo messageSourceCulture)
			: base(entity)
		{
			if (messageSourceCulture != null)
			{
				MessageSource.CurrentCulture = messageSourceCulture;
			}
		}

		#endregion

		#region Getting a descriptor

		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return CategoriesDescriptor.Instance;
		}

		#endregion

		#region Retrieving a saved version

		/// <summary>
		/// Reloads the stored row by key with no parent relations; used to compare against this
		/// in-memory copy.
		/// </summary>
		IEntity IBusinessObject.GetSavedVersion()
		{
			return OrmUtil.FetchEntity<CategoriesEntity>(Categoryid, new DbRelation[0]);
		}

		#endregion

		#region Connection Provider

		/// <summary>
		/// Use a custom connection provider instead of the default connection managed
		/// by the framework.
		/// </summary>
		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
				// Recreated when missing or disposed, so one object can outlive several
				// transactions that each dispose their connection.
				if (conn == null || conn.IsDisposed)
				{
					conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
				}
				return conn;
			}
		}

		#endregion

		#region Fetching a record

		/// <summary>
		/// Executes logic needed to approve execution of the Fetch method.
		/// </summary>
		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckReadPermission(actor, this, "Categories_Read");
			return rules.GetBrokenRules();
		}

		/// <summary>
		/// Fetches the record from the database and returns true on success, false otherwise.
		/// </summary>
		/// <param name="actionInitiator">User that attempts to do this action.</param>
        /// <param name="detailLevel">Specifies where from and what part of the record should be fetched.</param>
        /// <param name="enforceSecurityChecks">True to execute GrantFetch().</param>
		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			// Runs the permission check before any database access, so a denied actor never
			// triggers a query.
			SecurityUtil.EnforceRules(enforceSecurityChecks,
				delegate(IActor actor) { return GrantFetch(actor); }, actionInitiator);

			// Computed but not passed to the DAO; only IncludesParents affects the select.
			IEnumerable<IDbColumn> parentFields = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
			bool result = DAL.GetDao(this, this._ConnectionProvider).SelectOne(detailLevel.IncludesParents);

			if (result)
			{
                // Children are loaded only after the row itself was found, so a missing record
                // never triggers child queries.
                if (detailLevel.IncludesChildren)
                {
                    this.FetchChildren();
                }
			}

			return result;
		}

        /// <summary>
        /// Retrieves child objects from the database. Override in subtype to implement custom behavior.
        /// </summary>
        protected virtual void FetchChildren()
        {
        }


		void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
		{
		}

		#endregion

		#region Saving a record

		/// <summary>
		/// Executes logic needed to approve execution of the Save method.
		/// </summary>
		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckSavePermission(actor, this, "Categories_Save");
			return rules.GetBrokenRules();
		}

        /// <summary>
		/// Commits modifications to permanent storage.
		/// </summary>
		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		[InvalidatesCache]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			// The permission check runs inside the transaction opened by the aspects, so a
			// rejection leaves nothing to roll back.
			SecurityUtil.EnforceRules(enforceSecurityChecks, delegate(IActor actor) { return GrantSave(actor); }, actionInitiator);
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			dao.Save();
		}

		#endregion

		#region Validating a record

		/// <summary>
		/// Validates this object. Calls ValidateChildren method if level is set to RulesThatDontRequireDatabaseAccess and AllBusinessRules.
		/// </summary>
		/// <param name="level">Specifies which business rules to validate based on their level.</param>
		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);

			// Cheap child rules run only when this object's own rules already pass, and only above
			// BasicFieldConstraints.
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}
			// Database-backed child rules run last and only if everything before passed, so a
			// failing object never costs extra queries.
			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				ValidateChildren(rules, level);
			}

			// Only violated rules are returned; an empty collection means the object is valid.
			BusinessRuleCollection retval = rules.GetBrokenRules();
			return retval;
		}

		/// <summary>
		/// Validates child objects. Override in subtype to implement custom behavior.
		/// </summary>
		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
		}
		#endregion

		#region Logical deletion

		/// <summary>
		/// Executes logic needed to approve execution of logical deletion.
		/// </summary>
		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckDeletePermission(actor, this, "Categories_Deactivate");
			return rules.GetBrokenRules();
		}

		/// <summary>
		/// Logically deletes this object instance.
		/// </summary>
		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		[InvalidatesCache]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, delegate(IActor a) { return GrantDeactivate(a); }, actor);
			// Without a key the update below would match no row, so a never-saved object is
			// rejected outright.
			if (GetPrimaryKeyValue() == null)
			{
				throw new InvalidOperationException("ID is not set.");
			}
			// Only the status column is written, so other unsaved field changes on this object are
			// not persisted.
			_Status = RecordStatus.Deactivated;
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
		}

		#endregion

		#region Optimistic locking

		/// <summary>
		/// Determines whether this instance is current version of itself.
		/// </summary>
		/// <returns>True if this instance is latest version of itself, false if somebody changed the record since this object has been fetched.</returns>
		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			return LockUtil.IsCurrent(this);
		}

		#endregion
	}
}
