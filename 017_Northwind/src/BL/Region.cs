/*
 * Region business object that wraps RegionEntity with permission checks, loading, saving,
 * validation and soft deactivation, and that also manages the region's Territories children. Fetch
 * and Save first run the matching Grant check through SecurityUtil, then work through a DAO on a
 * lazily created connection provider. Loading the children records their IDs. Saving the children
 * later compares against those IDs to mark dropped children as Deactivated, and then records the
 * IDs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

using RentaRel.BusinessLayer.Aspects;


namespace Northwind.BL
{
	[System.Serializable()]
	public class Region : RegionEntity, IBusinessObject
	{
		/// <summary>
		/// Not serialized, so after deserialization it is null and _ConnectionProvider builds a new
		/// one on first use.
		/// </summary>
		[NonSerialized()]
		private RentaRel.Core.IConnectionProvider conn;
		
#region " Construction "

		protected internal Region() 
		{ 
			// Objects start Active, and Deactivate is the only member here that changes this.
			_Status = RecordStatus.Active;
		}

		// for EntityFactory only
		protected internal Region(CultureInfo messageSourceCulture) : this()
		{
			// The message culture is changed only when one is passed in; otherwise MessageSource
			// keeps its current culture.
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}

		// for EntityFactory only
		protected internal Region(RegionEntity entity, CultureInfo messageSourceCulture) 
			: base(entity)
		{
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}

#endregion //for EntityFactory only


#region " Descriptor "

		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return RegionDescriptor.Instance;
		}

#endregion //Descriptor


#region " IBusinessObject Members "

		IEntity IBusinessObject.GetSavedVersion()
		{
			// Loads the stored copy by the current Regionid, so in-memory edits are not reflected
			// in the result.
			return OrmUtil.FetchEntity<RegionEntity>(Regionid);
		}

#endregion

#region " Connection "

		protected virtual RentaRel.Core.IConnectionProvider _ConnectionProvider
		{
			get 
			{
				// A provider is created from the table's catalog when there is none or the cached
				// one has been disposed, so callers always receive a usable instance.
				if (conn == null || conn.IsDisposed) conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
				return conn; 
			}
		}
#endregion // " Connection "

#region " Fetch "

		[Remoteable()]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			BusinessRuleCollection brokenRules = SecurityUtil.CheckReadPermission(actor, this, "Region_Read");
			return brokenRules.GetBrokenRules();
		}
		
		[Remoteable()]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			// With enforceSecurityChecks false the GrantFetch check is bypassed.
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);

			IEnumerable<IDbColumn> columnPermittedToRead = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;

			bool result = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

			// Children are loaded only when the region row was found and the scope asks for them.
			if (result)
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}
			return result;
		}

		protected virtual void FetchChildren()
		{
			FetchTerritoriesChildren();
		}

		void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
		{
		}

#endregion // Fetch

#region " Save "

		[Remoteable()]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			BusinessRuleCollection brokenRules = SecurityUtil.CheckSavePermission(actor, this, "Region_Save");
			return brokenRules.GetBrokenRules();
		}


		// Consider not saving the entity inside a transaction thus enabling optimistic control.
		// Saving the entity inside a transaction is a default behavior that prevetns changes made
		// to business object data by other users.
		[Remoteable(), TransactionRequired(), OptimisticConcurrencyControl(), LogTransaction(), InvalidatesCache()]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			// The region row is written before its children, which are then pointed at this region
			// by SaveTerritoriesChildren.
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);

			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			dao.Save();

			SaveTerritoriesChildren();
		}

#endregion // Save

#region " Validate "

		[Remoteable()]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			// Validation is tiered: children are checked only if the base checks passed and the
			// level is above basic field constraints. For AllBusinessRules they are checked first
			// at the database-free level, then again at the requested level if that passed.
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}
			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				ValidateChildren(rules, level);
			}
			return rules.GetBrokenRules();
		}

		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
			rules.Add(ValidateTerritoriesChildren(level));
		}

#endregion

#region " Deactivate "

		[Remoteable()]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			BusinessRuleCollection brokenRules = SecurityUtil.CheckDeletePermission(actor, this, "Region_Deactivate");
			return brokenRules.GetBrokenRules();
		}
		
		[Remoteable(), TransactionRequired(), OptimisticConcurrencyControl(), LogTransaction(), InvalidatesCache()]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);

			// Without a key the status update cannot target a row.
			if (GetPrimaryKeyValue() == null) throw new InvalidOperationException("ID is not set.");
			// Deactivation is a soft delete: only the Status column is written, and the row stays.
			_Status = RecordStatus.Deactivated;
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			dao.UpdateOne(Table.Status);
		}

#endregion // Deactivate

#region " Computing fields "

		[Remoteable()]
		public virtual bool IsCurrentVersion()
		{
			return LockUtil.IsCurrent(this);
		}
#endregion

#region " Collection: TerritoriesChildren "

		/// <summary>
		/// Replaced wholesale by FetchTerritoriesChildren; new children must be added here to be
		/// saved.
		/// </summary>
		List<TerritoriesEntity> territoriesChildren = new List<TerritoriesEntity>();

		public List<TerritoriesEntity> TerritoriesChildren
		{
			get { return territoriesChildren; }
			private set { territoriesChildren = value; }
		}

		bool isTerritoriesChildrenFetched;

		public virtual bool IsTerritoriesChildrenFetched()
		{
			return isTerritoriesChildrenFetched;
		}

		[Remoteable()]
		public virtual void FetchTerritoriesChildren()
		{
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);

			// The column found by the Territories descriptor's OrderByPropertyName is handed to
			// the child query.
			IDbColumn allowDuplicates = TerritoriesMeta.Instance.Columns.GetByPropertyName(TerritoriesEntityDescriptor.Instance.Fields.OrderByPropertyName);

			// Every Territories foreign key except the one to Region, so each child's other
			// parents are loaded with it; only Active children are returned.
			DbRelation[] foreignKeysWithoutTheFirstOne = ArrayUtil.Except<DbRelation>(TerritoriesMeta.Instance.ForeignKeys, TerritoriesMeta.Instance.FK_Regionid);

			this.TerritoriesChildren = dao.FetchChildrenWithParents<List<TerritoriesEntity>>(TerritoriesMeta.Instance.FK_Regionid, allowDuplicates, TerritoriesMeta.Instance.Status, RecordStatus.Active, foreignKeysWithoutTheFirstOne);
			// Each loaded child gets this instance as its Region parent.
			EntityCollectionExtensions.SetParents(TerritoriesChildren, TerritoriesMeta.Instance.FK_Regionid, this, true);
			
			// The snapshot of loaded IDs is what SaveTerritoriesChildren uses to detect removals.
			SetOldTerritoriesChildrenIDs();

			this.isTerritoriesChildrenFetched = true;
		}

		/// <summary>
		/// Empty until a fetch, so a save before any fetch deactivates nothing.
		/// </summary>
		int[] oldTerritoriesChildrenIDs = new int[0];

		protected virtual void SetOldTerritoriesChildrenIDs()
		{
			this.oldTerritoriesChildrenIDs = ArrayUtil.ToArray<int, TerritoriesEntity>(this.TerritoriesChildren, child => child.Id);
		}

		public void EnsureTerritoriesChildren()
		{
			// New regions have no stored children, and fetched ones are not reloaded.
			if (!IsNew) 
				if (!IsTerritoriesChildrenFetched()) FetchTerritoriesChildren();
		}
		
		public virtual void EnsureAllParentsForTerritoriesChildren()
		{
			// Keeps the foreign keys whose first column is not Regionid, i.e. every parent except
			// this region.
			var allParentsExceptSelf = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(TerritoriesMeta.Instance.ForeignKeys, fk => fk.ChildForeignKey[0].PropertyName != TerritoriesMeta.Instance.Regionid.PropertyName);
			EnsureParentsForTerritoriesChildren(allParentsExceptSelf.ToArray());
		}

		public virtual void EnsureParentsForTerritoriesChildren(params DbRelation[] relationsToOtherParents)
		{
			// With no relations passed, nothing is loaded.
			if (relationsToOtherParents.Length > 0) OrmUtil.EnsureParentsForCollection(TerritoriesChildren, relationsToOtherParents);
		}

		[Remoteable(), TransactionRequired()]
		public virtual void SaveTerritoriesChildren()
		{
			// Reassigns the parent so children added since the fetch also reference this region.
			TerritoriesChildren.SetParents(TerritoriesMeta.Instance.FK_Regionid, this, true);

			IEntityDAO dao = DAL.GetDao<TerritoriesEntity>(_ConnectionProvider);
			dao.SaveCollection(TerritoriesChildren);
			// Children whose IDs were in the snapshot but are no longer in the list get Status
			// Deactivated; for example, snapshot {3,5,8} and list {3,8} deactivates 5.
			dao.UpdateEntitiesRemovedFromCollection(TerritoriesChildren, oldTerritoriesChildrenIDs, TerritoriesMeta.Instance.Status, RecordStatus.Deactivated);
			// Refreshing the snapshot keeps the next save from deactivating the same children
			// again.
			SetOldTerritoriesChildrenIDs();
		}

		[Remoteable()]
		public virtual BusinessRuleCollection ValidateTerritoriesChildren(ValidationLevel level)
		{
			BusinessRuleCollection allRules = new BusinessRuleCollection();
			foreach (IDataObject child in TerritoriesChildren)
			{
				// Each child must implement ISelfValidatingObject, or the cast throws.
				allRules.Add(((ISelfValidatingObject)child).Validate(level));
			}
			return allRules.GetBrokenRules();
		}

		public virtual TerritoriesEntity NewTerritoriesChild()
		{
			TerritoriesEntity child = new TerritoriesEntity(this.MessageSource.CurrentCulture);
			child.NullCheckEnabled = false;
			child.Status = RecordStatus.Active;
			// The temporary ID is negative and derived from the IDs already in the list; the child
			// is not added to the list here, so the caller must add it.
			child.Id = ArrayUtil.NextNegativeId<TerritoriesEntity>(this.TerritoriesChildren, item => item.Id);
			((EntityModelBase)child).SetParent(child.Table.FK_Regionid, this);
			return child;
		}
#endregion

	}
}
