/*
 * Planet wraps a PlanetEntity and its list of Continent children, and adds permission checks,
 * fetching, saving, validation and deactivation on top of the entity. Fetch and Save first enforce
 * the matching Grant check. They then work through a DAO built on a connection provider that the
 * instance creates lazily and reuses for all its data calls. Fetch loads children only when the
 * detail level asks for them, while Save always saves the child list after the planet row. Child
 * saving compares the current child IDs with the IDs captured at the last fetch or save, and
 * validation checks children only after the planet's own rules pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable]
	public class Planet: PlanetEntity, IBusinessObject
	{
		//this object is considered to be an aggregate root or primary object of 
		//an aggregate (since it has child objects

		#region Constructors
		
		protected internal Planet()
		{
			
		}
			
		protected internal Planet(CultureInfo messageSourceCulture)
			:this()
		{
			// Only a non-null culture replaces MessageSource.CurrentCulture; passing null keeps
			// whatever culture is already set.
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		protected internal Planet(PlanetEntity entity, CultureInfo messageSourceCulture)
			: base(entity)
		{
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}
		#endregion Constructors


		// ---------------- Implementation of IBusinessObject interface ----------------
		
		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return PlanetDescriptor.Instance;
		}


		/// <summary>
		/// The field is excluded from serialization, so a deserialized Planet starts with null here
		/// and the property below builds a fresh provider.
		/// </summary>
		[NonSerialized]
		private IConnectionProvider conn;
		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
				// A provider is created from the table's catalog when none exists or the cached
				// one was disposed, so callers never receive a disposed connection.
				if (conn == null || conn.IsDisposed)
					conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
				return conn;
			}
		}

		IEntity IBusinessObject.GetSavedVersion()
		{
			// The stored copy is looked up by Name, and the empty relation array means no related
			// rows are loaded with it.
			return OrmUtil.FetchEntity<PlanetEntity>(Name, new DbRelation[0]);
		}

		
		// ---------------- Implementation of IServiceObject interface ----------------
		
		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{  
			return SecurityUtil.CheckReadPermission(actor, this, "Planet_Read").GetBrokenRules();
		}

		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);

			var parentColumnsCollection = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
			// Children are loaded only after the planet row was found, so a missing row returns
			// false and leaves ContinentChildren untouched.
			bool success = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);
			if (success)
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}
			return success;
		}


		protected virtual void FetchChildren()
		{
			FetchContinentChildren();  //child objects of object collections
		}


		void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
		{

		}
		
		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{  
			return SecurityUtil.CheckSavePermission(actor, this, "Planet_Save").GetBrokenRules();
		}
		
		
		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);

			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			dao.Save();

			SaveContinentChildren();  //child objects of the collections
		}

		
		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			
			//Validate child objects only if all other rules (including RulesThatDontRequireDatabaseAccess) pass.
			//(To allow the child object validation rules to query database.)
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				// For example, at level AllBusinessRules the children are first checked at
				// RulesThatDontRequireDatabaseAccess, and only if that pass is clean does the next
				// block check them again at the full level.
				ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}

			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				ValidateChildren(rules, level); //calling via virtual method gives the opportunity to customize the child validations	
			}

			// Only the broken rules are returned, so an empty result means the planet and its
			// children are valid.
			return rules.GetBrokenRules();
		}

		protected virtual void  ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
			rules.Add(ValidateContinentChildren(level));
		}

		
		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			return SecurityUtil.CheckDeletePermission(actor, this, "Planet_Deactivate").GetBrokenRules();
		}

	
		[Remoteable]
		[TransactionRequired]
		[OptimisticConcurrencyControl]
		[LogTransaction]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);

			// Deactivation fails with InvalidOperationException when the primary key value is
			// null.
			if (GetPrimaryKeyValue() == null)
				throw new InvalidOperationException("ID is not set.");
		}

		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			return LockUtil.IsCurrent(this);
		}


		#region Methods for fetching, validating and saving child objects

		//child ContinentChildren of collection type
		List<ContinentEntity> continentChildren = new List<ContinentEntity>();
		// Gets the Continent objects of this Planet
		public List<ContinentEntity> ContinentChildren
		{
			get { return continentChildren; }
			private set { continentChildren = value ; }
		}
		
		bool isContinentChildrenFetched;
		public virtual bool IsContinentChildrenFetched()
		{
			return isContinentChildrenFetched;
		}
		
		/// <summary>
		/// The snapshot starts empty, so on a new planet's first save no child counts as removed.
		/// </summary>
		string[] oldContinentChildrenIDs = new string[0];
		protected virtual void SetOldContinentChildrenIDs()
		{
			oldContinentChildrenIDs = ArrayUtil.ToArray<string, ContinentEntity>(ContinentChildren, child => child.Id);
		}
		
		/// <summary>
		/// Fetches all Continent objects which are associated with this Planet.
		/// </summary>
		[Remoteable]
		public virtual void FetchContinentChildren()
		{
			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			IDbColumn orderByColumn = ContinentMeta.Instance.Columns.GetByPropertyName(ContinentEntityDescriptor.Instance.Fields.OrderByPropertyName);
			var tablesToFetch = ArrayUtil.Except<DbRelation>(ContinentMeta.Instance.ForeignKeys, ContinentMeta.Instance.FK_Planetid);
			// Only Active continents pointing at this planet are loaded, ordered by the
			// descriptor's order-by column, together with every parent relation except the planet
			// one.
			ContinentChildren = dao.FetchChildrenWithParents<List<ContinentEntity>>(ContinentMeta.Instance.FK_Planetid, orderByColumn, ContinentMeta.Instance.Status, RecordStatus.Active, tablesToFetch);
			// Each loaded child's planet parent is set to this instance rather than to a
			// separately fetched copy.
			ContinentChildren.SetParents(ContinentMeta.Instance.FK_Planetid, this, true);
			// The snapshot and flag are set only after a completed fetch, and
			// SaveContinentChildren later uses the snapshot to detect removals.
			SetOldContinentChildrenIDs();
			isContinentChildrenFetched = true;
		}
		
		public void EnsureContinentChildren()
		{
			// New planets have no stored children, so they are skipped, and a list that was
			// already fetched is not reloaded.
			if (!IsNew && !IsContinentChildrenFetched())
				FetchContinentChildren();
		}
		
		public virtual void EnsureAllParentsForContinentChildren()
		{
			// This keeps every foreign key whose first column is not Planetid, meaning all of the
			// continent's parents other than the planet.
			DbRelation[] relationsToOtherParents = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(ContinentMeta.Instance.ForeignKeys, fk => fk.ChildForeignKey[0].PropertyName != ContinentMeta.Instance.Planetid.PropertyName).ToArray();
			EnsureParentsForContinentChildren(relationsToOtherParents);
		}
		
		public virtual void EnsureParentsForContinentChildren(params DbRelation[] relationsToOtherParents)
		{
			// An empty array fetches nothing.
			if (relationsToOtherParents.Length > 0)
				OrmUtil.EnsureParentsForCollection(this.ContinentChildren, relationsToOtherParents);
		}


		[Remoteable]
		[TransactionRequired]
		public virtual void SaveContinentChildren()
		{
			// Every child is re-pointed at this planet before saving, so children added straight
			// to the list still get the right key.
			ContinentChildren.SetParents(ContinentMeta.Instance.FK_Planetid, this, true);
			IEntityDAO dao = DAL.GetDao<ContinentEntity>(_ConnectionProvider);
			dao.SaveCollection(ContinentChildren);
		    // IDs that appear in the old snapshot but are no longer in the list are handled here
		    // through the Planetid column with a null value.
		    dao.UpdateEntitiesRemovedFromCollection(ContinentChildren, oldContinentChildrenIDs, ContinentMeta.Instance.Planetid, null);
			// The snapshot is refreshed, so the next save compares against what was just written.
			SetOldContinentChildrenIDs();
		}
		
		[Remoteable]
		public virtual BusinessRuleCollection ValidateContinentChildren(ValidationLevel level)
		{
			BusinessRuleCollection rules = new BusinessRuleCollection();
			foreach (IDataObject child in ContinentChildren)
			{
				// Each child must implement ISelfValidatingObject; otherwise the cast throws.
				rules.Add(((ISelfValidatingObject)child).Validate(level));
			}
			return rules.GetBrokenRules();
		}

		public virtual ContinentEntity NewContinentChild()
		{
		    var child = new ContinentEntity(MessageSource.CurrentCulture)
		    {
		        NullCheckEnabled = false,
		        Status = RecordStatus.Active,
                Id = ""
		    };
		    // The child points at this planet but is not added to ContinentChildren, so the caller
		    // must add it for SaveContinentChildren to store it.
		    child.SetParent(child.Table.FK_Planetid, this);				
			return child;
		}
		#endregion Methods for fetching, validating and saving child objects
		
	}
}
