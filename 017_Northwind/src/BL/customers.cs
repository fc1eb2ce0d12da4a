/*
 * Wraps a customer entity as a business object, adding permission checks, fetch, save, deactivate
 * and validation, and manages its list of Customercustomerdemo children. Fetch loads the row
 * through a DAO and, when the detail level includes children, loads the active children in the
 * descriptor's sort order. Save writes the customer row first and then the children. Child Ids are
 * recorded after each fetch or save, so the next save can tell which children were taken out of
 * the list. The connection provider is created lazily from the table's catalog and replaced
 * whenever it is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable()]
	public class Customers : CustomersEntity, IBusinessObject
	{

// Constructors //

		protected internal Customers()
		{
			// New instances start as Active; Deactivate is what later switches this to
			// Deactivated.
			_Status = RecordStatus.Active;
		}

		protected internal Customers(CultureInfo messageSourceCulture): this()
		{
			// A null culture leaves the message source's current culture unchanged.
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so _Status is not set to
		/// Active here.
		/// </summary>
		protected internal Customers(CustomersEntity entity, CultureInfo messageSourceCulture): base(entity)
		{
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
		}

// Business Logic //

		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return CustomersDescriptor.Instance;
		}

		IEntity IBusinessObject.GetSavedVersion()
		{
			return OrmUtil.FetchEntity<CustomersEntity>(this.Id);
		}

		/// <summary>
		/// The connection is not serialized, so it is null after deserialization and the getter
		/// below builds a new one.
		/// </summary>
		[NonSerialized]
		IConnectionProvider conn;
		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
					// The provider is rebuilt when it was never created or has since been
					// disposed.
					if (conn == null || conn.IsDisposed)
					conn = ((IDbTable)this.Table).Catalog.CreateConnectionProvider();
				return conn;
			}
		}

		bool isCustomercustomerdemoChildrenFetched;

		private List<CustomercustomerdemoEntity> customercustomerdemoChildren = new List<CustomercustomerdemoEntity>();

		/// <summary>
		/// Holds the child Ids as of the last fetch or save. It starts empty, so a new customer has
		/// no removed children to deactivate.
		/// </summary>
		private int[] oldCustomercustomerdemoChildrenIDs = new int[0];

		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			// Only broken rules are returned, so an empty collection means read is permitted.
			BusinessRuleCollection result = SecurityUtil.CheckReadPermission(actor, this, "Customers_Read");
			return result.GetBrokenRules();
		}

		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);

			IEnumerable<IDbColumn> parentFieldsList = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;

			// SelectOne reports whether the row was found. Children are loaded only for a found
			// row.
			bool loaded = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

			if(loaded)
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}

			return loaded;
		}

		protected virtual void FetchChildren()
		{
			FetchCustomercustomerdemoChildren();
		}

		void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
		{
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			BusinessRuleCollection result = SecurityUtil.CheckSavePermission(actor, this, "Customers_Save");
			return result.GetBrokenRules();
		}

		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		[Remoteable]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);
		
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			// The customer row is written before its children, which are then linked to it by
			// SaveCustomercustomerdemoChildren.
			dao.Save();
		
			SaveCustomercustomerdemoChildren();
		}

		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection result = base.Validate(level);

			// Children are checked in two passes, and each pass runs only while no rule is broken
			// so far. With level AllBusinessRules, they are first checked with rules that need no
			// database access and then at the full level. The second pass is skipped if the first
			// one broke a rule.
			if (result.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				ValidateChildren(result, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}

			if(result.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				ValidateChildren(result, level);
			}

			return result.GetBrokenRules();
		}

		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
			rules.Add(ValidateCustomercustomerdemoChildren(level));
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			BusinessRuleCollection result = SecurityUtil.CheckDeletePermission(actor, this, "Customers_Deactivate");
			return result.GetBrokenRules();
		}

		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		[Remoteable]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);

			// A customer without a primary key has no stored row to update, so it is refused.
			if (GetPrimaryKeyValue() == null)
				throw new System.InvalidOperationException("ID is not set.");

			this._Status = RecordStatus.Deactivated;
			// Only the Status column is written.
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
		}

		/// <summary>
		/// Determines whether this instance is current in data store.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is current; otherwise, <c>false</c>.
		/// </returns>
		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			return LockUtil.IsCurrent(this);
		}

// Custom Code //

		public List<CustomercustomerdemoEntity> CustomercustomerdemoChildren
		{
			get
			{
				return this.customercustomerdemoChildren;
			}

			private set
			{
				this.customercustomerdemoChildren = value;
			}
		}

		public virtual bool IsCustomercustomerdemoChildrenFetched()
		{
			return isCustomercustomerdemoChildrenFetched;
		}

		protected virtual void SetOldCustomercustomerdemoChildrenIDs()
		{
			// Takes a snapshot of the current child Ids for the next save to compare against.
			oldCustomercustomerdemoChildrenIDs = ArrayUtil.ToArray<int, CustomercustomerdemoEntity>(this.CustomercustomerdemoChildren, child => child.Id);
		}

		[Remoteable]
		public virtual void FetchCustomercustomerdemoChildren()
		{
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);

			IDbColumn orderColumn = CustomercustomerdemoMeta.Instance.Columns.GetByPropertyName(CustomercustomerdemoEntityDescriptor.Instance.Fields.OrderByPropertyName);

			// The foreign key back to this customer is left out because SetParents below links the
			// children to this instance.
			DbRelation[] parentsToFetch = ArrayUtil.Except<DbRelation>(CustomercustomerdemoMeta.Instance.ForeignKeys, CustomercustomerdemoMeta.Instance.FK_Customersid);

			// Only children whose Status is Active are loaded.
			this.CustomercustomerdemoChildren = dao.FetchChildrenWithParents<List<CustomercustomerdemoEntity>>(CustomercustomerdemoMeta.Instance.FK_Customersid, orderColumn, CustomercustomerdemoMeta.Instance.Status, RecordStatus.Active, parentsToFetch);

			this.CustomercustomerdemoChildren.SetParents(CustomercustomerdemoMeta.Instance.FK_Customersid, this, true);
			SetOldCustomercustomerdemoChildrenIDs();
			this.isCustomercustomerdemoChildrenFetched = true;
		}
		
		public void EnsureCustomercustomerdemoChildren()
		{
			// A new customer has no stored children, so no fetch is made for it.
			if(!this.IsNew && !IsCustomercustomerdemoChildrenFetched())
				FetchCustomercustomerdemoChildren();
		}

		public virtual void EnsureAllParentsForCustomercustomerdemoChildren()
		{
			// Keeps the foreign keys whose first column is not Customersid, which are the
			// relations to parents other than this customer.
			List<DbRelation> relationsToOtherParents = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(CustomercustomerdemoMeta.Instance.ForeignKeys, fk => fk.ChildForeignKey[0].PropertyName != CustomercustomerdemoMeta.Instance.Customersid.PropertyName); //Except thisParent FK
			EnsureParentsForCustomercustomerdemoChildren(relationsToOtherParents.ToArray());
		}

		public virtual void EnsureParentsForCustomercustomerdemoChildren(params DbRelation[] relationsToOtherParents)
		{
			// An empty array means there are no relations to load, so nothing is fetched.
			if(relationsToOtherParents.Length > 0)
				OrmUtil.EnsureParentsForCollection(this.CustomercustomerdemoChildren, relationsToOtherParents);
		}

		[TransactionRequired]
		[Remoteable]
		public virtual void SaveCustomercustomerdemoChildren()
		{
			// Each child is relinked to this customer before saving, which covers children added
			// since the last fetch.
			this.CustomercustomerdemoChildren.SetParents(CustomercustomerdemoMeta.Instance.FK_Customersid, this, true);

			IList<CustomercustomerdemoEntity> children = this.CustomercustomerdemoChildren;

			IEntityDAO dao = DAL.GetDao<CustomercustomerdemoEntity>(_ConnectionProvider);
			dao.SaveCollection(children);
			// The Ids recorded at the last fetch or save are passed along with Deactivated, for
			// children no longer in the list.
			dao.UpdateEntitiesRemovedFromCollection(children, oldCustomercustomerdemoChildrenIDs, CustomercustomerdemoMeta.Instance.Status, RecordStatus.Deactivated);

			// Refreshes the snapshot so the next save compares against what was just stored.
			SetOldCustomercustomerdemoChildrenIDs();
		}

		[Remoteable]
		public virtual BusinessRuleCollection ValidateCustomercustomerdemoChildren(ValidationLevel level)
		{
			BusinessRuleCollection rules = new BusinessRuleCollection();
			// An empty child list yields an empty rule collection.
			foreach(CustomercustomerdemoEntity child in CustomercustomerdemoChildren)
				rules.Add(child.Validate(level));

			return rules.GetBrokenRules();
		}
		
		public virtual CustomercustomerdemoEntity NewCustomercustomerdemoChild()
		{
			// The Id is taken from ArrayUtil.NextNegativeId over the current children's Ids, so
			// each new unsaved child gets its own negative Id.
			CustomercustomerdemoEntity child = new CustomercustomerdemoEntity(MessageSource.CurrentCulture)
			{
				NullCheckEnabled = false,
				Status = RecordStatus.Active,
				Id = ArrayUtil.NextNegativeId<CustomercustomerdemoEntity>(this.CustomercustomerdemoChildren, item => item.Id)
			};
			// The child is linked to this customer but not added to CustomercustomerdemoChildren.
			// The caller must add it, or Save will not persist it.
			child.SetParent(child.Table.FK_Customersid, this);
			return child;
		}
	}
}
