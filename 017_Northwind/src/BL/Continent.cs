/*
 * Continent is a business object layered over ContinentEntity that adds permission checks,
 * database fetch, save and deactivation through a DAO from DAL, and management of its Country
 * children. Fetch loads the continent row and, if the detail level asks for it, the Active
 * children. Save writes the row and then the children. Each child fetch or save records the
 * current child ids, so that the next save can deactivate any children dropped from the list.
 * Validation passes on to the children only while the rules checked before them still hold.
 */
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.BusinessLayer.Instrumentation;
using RentaRel.Core;
using Northwind.ORM;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using RentaRel.BusinessLayer.Reporting;


namespace Northwind.BL
{
	[Serializable]
	public class Continent: ContinentEntity, IBusinessObject
	{

		/// <summary>
		/// Not serialized, so this is null after deserialization and the _ConnectionProvider getter
		/// builds a new one on first use.
		/// </summary>
		[NonSerializedAttribute]
		IConnectionProvider conn;

		bool isCountryChildrenFetched = false;

		List<CountryEntity> countryChildren = new List<CountryEntity>();

		/// <summary>
		/// Child ids as of the last fetch or save. It starts empty, so the first save of a
		/// continent never fetched deactivates no children.
		/// </summary>
		long[] oldCountryChildrenIDs = new long[0];

		/// <summary>
		/// New continents start Active.
		/// </summary>
		protected internal Continent(): base()
		{
			Status = RecordStatus.Active;
		}

		protected internal Continent(CultureInfo messageSourceCulture): this()
		{
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		protected internal Continent(ContinentEntity entity, CultureInfo messageSourceCulture): base(entity)
		{
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
		return ContinentDescriptor.Instance;
		}

		IEntity IBusinessObject.GetSavedVersion()
		{
			return OrmUtil.FetchEntity<ContinentEntity>(Id);
		}

		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
				// A provider is built from the table's catalog when none exists yet or the cached
				// one has been disposed.
				if ((conn == null) || conn.IsDisposed)
					conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
				return conn;
			}
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckReadPermission(actor,
			this, "Continent_Read");
			return rules.GetBrokenRules();
		}

		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator,
		DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			// The permission check runs before any database access and honours
			// enforceSecurityChecks.
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);

			IEnumerable<IDbColumn> defaultFields = null;
			if (detailLevel.PartialParentsSpecified)
				defaultFields = OrmUtil.GetDefaultFieldsForAllParents(this);
			bool ok = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

			// Children are fetched only when the continent row was found and the detail level
			// includes children.
			if (ok)
			{
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}

			return ok;
		}

		protected virtual void FetchChildren()
		{
			FetchCountryChildren();
		}

		public virtual void EnsureParents(params DbRelation[] parentsToFetch)
		{
			// An empty argument list fetches nothing.
			if (parentsToFetch.Length > 0)
				OrmUtil.EnsureParents(this, parentsToFetch);
		}

		public virtual void EnsureAllParents()
		{
			OrmUtil.EnsureParents(this, Table.ForeignKeys);
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckSavePermission(
			actor, this, "Continent_Save");
			return rules.GetBrokenRules();
		}

		[Remoteable]
		[TransactionRequired, OptimisticConcurrencyControl]
		[LogTransaction()]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);

			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			dao.Save();
			// Children are saved after the continent row, inside the same required transaction.
			// SaveCountryChildren first links each child to this continent.
			SaveCountryChildren();
		}

		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			// Children are validated in two stages. Above BasicFieldConstraints they are checked
			// with rules that need no database. At AllBusinessRules or higher they are checked
			// again at the full level, but only if nothing has broken so far.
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
			rules.Add(ValidateCountryChildren(level));
		}

		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			BusinessRuleCollection rules = SecurityUtil.CheckDeletePermission(actor,
			this, "Continent_Deactivate");
			return rules.GetBrokenRules();
		}

		[Remoteable]
		[TransactionRequired, OptimisticConcurrencyControl]
		[LogTransaction()]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{
			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);
			// Only a continent with a primary key can be deactivated. Only the Status column is
			// written, so other unsaved edits stay unsaved.
			if (GetPrimaryKeyValue() == null)
				throw new InvalidOperationException("ID is not set.");
			this.Status = RecordStatus.Deactivated;
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
		}

		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			bool isCurrent = LockUtil.IsCurrent(this);
			return isCurrent;
		}

		public List<CountryEntity> CountryChildren
		{
			get { return countryChildren; }
			private set { countryChildren = value; }
		}

		public virtual bool IsCountryChildrenFetched()
		{
			return isCountryChildrenFetched;
		}

		protected virtual void SetOldCountryChildrenIDs()
		{
			// Takes a snapshot of the current child ids. SaveCountryChildren compares against it.
			this.oldCountryChildrenIDs = ArrayUtil.ToArray(CountryChildren, child => child.Id);
		}

		[Remoteable]
		public virtual void FetchCountryChildren()
		{

			IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
			IDbColumn orderByField = CountryMeta.Instance.Columns.GetByPropertyName(
			 CountryEntityDescriptor.Instance.Fields.OrderByPropertyName);
			// The query joins every Country parent except the continent, because SetParents then
			// assigns this instance as that parent.
			DbRelation[] joinRels = ArrayUtil.Except(CountryMeta.Instance.ForeignKeys,
			CountryMeta.Instance.FK_Continentid);
			// Only Active children are loaded, ordered by the order-by property named in
			// CountryEntityDescriptor.
			CountryChildren = dao.FetchChildrenWithParents<List<CountryEntity>>(
			CountryMeta.Instance.FK_Continentid, orderByField,
			CountryMeta.Instance.Status, RecordStatus.Active, joinRels);
			CountryChildren.SetParents(CountryMeta.Instance.FK_Continentid, this);

			SetOldCountryChildrenIDs();
			isCountryChildrenFetched = true;

		}

		public void EnsureCountryChildren()
		{
			// A new continent has nothing stored to fetch. Otherwise the children are fetched
			// once. Calling FetchCountryChildren directly reloads them.
			if (!IsNew && !IsCountryChildrenFetched())
				FetchCountryChildren();
		}

		public virtual void EnsureAllParentsForCountryChildren()
		{
			// Keeps the foreign keys whose first child column is not Continentid, meaning the
			// links to Country's other parents.
			List<DbRelation> relsToOtherParents =
			ArrayUtil.FindAll(CountryMeta.Instance.ForeignKeys,
			fk => fk.ChildForeignKey[0].PropertyName !=
			CountryMeta.Instance.Continentid.PropertyName);

			EnsureParentsForCountryChildren(relsToOtherParents.ToArray());
		}

		public virtual void EnsureParentsForCountryChildren(params DbRelation[] relationsToOtherParents)
		{
			if (relationsToOtherParents.Length > 0)
				OrmUtil.EnsureParentsForCollection(CountryChildren, relationsToOtherParents);
		}

		[Remoteable]
		[TransactionRequired()]
		public virtual void SaveCountryChildren()
		{

			CountryChildren.SetParents(CountryMeta.Instance.FK_Continentid, this);
			IEntityDAO dao = DAL.GetDao<CountryEntity>(_ConnectionProvider);
			dao.SaveCollection(CountryChildren);
			// Children whose ids are in the old snapshot but no longer in the list are marked
			// Deactivated instead of deleted. For example, with a snapshot of {1,2,3} and a
			// current list holding 1 and 3, child 2 is deactivated.
			dao.UpdateEntitiesRemovedFromCollection<long>(
			CountryChildren, oldCountryChildrenIDs, CountryMeta.Instance.Status, RecordStatus.Deactivated);
			// The snapshot is refreshed so that a second save does not act again on the same
			// removed children.
			SetOldCountryChildrenIDs();

		}

		[Remoteable]
		public virtual BusinessRuleCollection ValidateCountryChildren(ValidationLevel level)
		{
			BusinessRuleCollection rules = new BusinessRuleCollection();
			// Each child's result is added to one collection, and only the broken rules are
			// returned.
			foreach (IDataObject child in CountryChildren)
				rules.Add(child.Validate(level));
			return rules.GetBrokenRules();
		}

		public virtual CountryEntity NewCountryChild()
		{
			CountryEntity newChild = new CountryEntity(this.MessageSource.CurrentCulture);
			newChild.NullCheckEnabled = false;
			newChild.Status = RecordStatus.Active;
			// The new child gets a negative temporary id, computed by ArrayUtil.NextNegativeId
			// from the ids already in CountryChildren.
			newChild.Id = ArrayUtil.NextNegativeId(CountryChildren, item => item.Id);
			// The child is linked to this continent but not added to CountryChildren. The caller
			// must add it before SaveCountryChildren will store it.
			newChild.SetParent(newChild.Table.FK_Continentid, this);
			return newChild;
		}

	}
}
