/*
 * Country business object that loads, validates, saves and soft-deletes one country row and keeps
 * three separate lists of employee rows, each linked to the country through a different foreign
 * key on the employees table. Fetch reads the row and, when the detail level asks for it, fills
 * all three lists. Save writes the row first and then each list, using an ID snapshot taken at the
 * last fetch or save to find rows dropped from a list. Validate checks the row before its
 * children. All data access goes through one lazily created connection provider that is not
 * serialized.
 */
using System;
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Represents a Country business object (an item of Country collection).
    /// </summary>
    [Serializable]
    public class Country : CountryEntity, IBusinessObject, ICaptionProvider
    {
        #region Constructors

        /// <summary>
        /// Marked NonSerialized, so a deserialized instance starts with null here and
        /// _ConnectionProvider builds a fresh provider on first use.
        /// </summary>
        [NonSerialized]
        private IConnectionProvider conn;

        /// <summary>
        /// Constructor used when creating a new entity.
        /// </summary>
        protected internal Country()
        {
            // Default values.
            _Status = RecordStatus.Active;
        }

        /// <summary>
        /// Chains to the default constructor, so the new row still starts Active; a null culture
        /// leaves MessageSource.CurrentCulture unchanged.
        /// </summary>
        protected internal Country(System.Globalization.CultureInfo messageSourceCulture) : this()
        {
            if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
        }

        /// <summary>
        /// Copies an existing entity through the base constructor instead of calling this(), so
        /// Status comes from that entity rather than being reset to Active.
        /// </summary>
        protected internal Country(CountryEntity entity, System.Globalization.CultureInfo messageSourceCulture) : base(entity)
        {
            if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
        }

        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            return CountryDescriptor.Instance;
        }

        #endregion

        #region ORM fetching, saving & deactivating

        /// <summary>
        /// Reads the row as it is currently stored, by this object's Id, as a separate entity from
        /// this in-memory instance.
        /// </summary>
        IEntity IBusinessObject.GetSavedVersion()
        {
            return OrmUtil.FetchEntity<CountryEntity>(Id);
        }

        /// <summary>
        /// Creates the provider from the table's catalog when none exists or the cached one has
        /// been disposed, then reuses it for every DAO call on this object and its child lists.
        /// </summary>
        protected virtual IConnectionProvider _ConnectionProvider
        {
            get
            {
                if (conn == null || conn.IsDisposed)
                    conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
                return conn;
            }
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantFetch(IActor actor)
        {
            // Checks the actor against the "Country_Read" permission and returns only the broken
            // rules, so an empty collection means access is granted.
            var rules = SecurityUtil.CheckReadPermission(actor, this, "Country_Read");
            return rules.GetBrokenRules();
        }

        [Remoteable]
        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
        {
            // GrantFetch is passed as a delegate together with the flag, so the permission check
            // runs through the same method that remote callers can query on its own.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);

            IEnumerable<IDbColumn> partialFields = detailLevel.PartialParentsSpecified
                ? OrmUtil.GetDefaultFieldsForAllParents(this)
                : null;

            // The returned flag reports whether the row was loaded; children are fetched only
            // after a successful load, so a missing country leaves the three lists as they were.
            var result = DAL.GetDao(this, _ConnectionProvider)
                .SelectOne(detailLevel.IncludesParents);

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
        /// Reloads all three employee lists in turn; each reload replaces its list and resets that
        /// list's ID snapshot.
        /// </summary>
        protected virtual void FetchChildren()
        {
            // Fetch all current children:

            FetchEmployeesChildren();

            FetchEmployeesChildren2();

            FetchEmployeesChildren3();
        }

        public virtual void EnsureParents(params DbRelation[] parentsToFetch)
        {
            // An empty argument list is a no-op, so calling with no relations does not touch the
            // database.
            if (parentsToFetch.Length > 0)
                OrmUtil.EnsureParents(this, parentsToFetch);
        }

        public virtual void EnsureAllParents()
        {
            // Loads the parents for every foreign key declared on the country table.
            OrmUtil.EnsureParents(this, Table.ForeignKeys);
        }

        /// <summary>
        /// Saves the entity. If an error occurs during the save operation, then this method
        /// throws an exception (in most cases,
        /// <see cref="RentaRel.BusinessLayer.OrmException"/> or
        /// <see cref="RentaRel.BusinessLayer.SaveOperationException"/>. The transaction is rolled back.
        /// </summary>
        /// <param name="actionInitiator">IActor object representing the principal on whose behalf the save operation
        /// takes place. The principal's identifier is checked for Save permission.</param>
        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
        [LogTransaction]
        public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            // The permission check runs before the DAO is created, so a refused save writes
            // nothing.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);
            var dao = DAL.GetDao(this, _ConnectionProvider);
            // The country row is written before the child lists; each child save then re-links its
            // rows to this instance, after that row has been saved.
            dao.Save();

            // Save all current children:

            SaveEmployeesChildren();

            SaveEmployeesChildren2();

            SaveEmployeesChildren3();
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
            var rules = SecurityUtil.CheckSavePermission(actor, this, "Country_Save");
            return rules.GetBrokenRules();
        }

        [Remoteable]
        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Child rules are checked only while the country's own rules are all obeyed. For level
            // AllBusinessRules with a valid row, children are validated first with
            // RulesThatDontRequireDatabaseAccess and then again at the full level; if the first
            // pass breaks a rule, the second pass is skipped. These checks depend on the
            // ValidationLevel values being ordered.
            BusinessRuleCollection result = base.Validate(level);

            if (result.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
            {
                ValidateChildren(result, ValidationLevel.RulesThatDontRequireDatabaseAccess);
            }

            if (result.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
            {
                ValidateChildren(result, level);
            }

            // Only the broken rules are returned, so an empty result means the country and the
            // checked children are valid.
            return result.GetBrokenRules();
        }

        /// <summary>
        /// Each list's broken rules are added to the same collection, so one invalid child makes
        /// AllRulesAreObeyed false for the whole country.
        /// </summary>
        protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
        {
            // Validate children:

            rules.Add(ValidateEmployeesChildren(level));

            rules.Add(ValidateEmployeesChildren2(level));

            rules.Add(ValidateEmployeesChildren3(level));
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
            // Deactivation is checked against the delete permission under the name
            // "Country_Deactivate".
            var rules = SecurityUtil.CheckDeletePermission(actor, this, "Country_Deactivate");
            return rules.GetBrokenRules();
        }

        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
        [LogTransaction]
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);
            // A row that has no primary key value cannot be targeted by an update, so this throws
            // before the status is changed.
            if (GetPrimaryKeyValue() == null) throw new InvalidOperationException("ID is not set.");
            // The row is not deleted; only the Status column is written, and child fetches filter
            // on Active status.
            _Status = RecordStatus.Deactivated;
            DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
        }

        [Remoteable]
        public virtual bool IsCurrentVersion()
        {
            bool result = LockUtil.IsCurrent(this);
            return result;
        }

        #endregion

        #region Child collection: EmployeesChildren

        /// <summary>
        /// Employees linked through FK_Bornincountryid; starts empty and is replaced as a whole by
        /// FetchEmployeesChildren.
        /// </summary>
        private List<EmployeesEntity> employeesChildren = new List<EmployeesEntity>();

        public List<EmployeesEntity> EmployeesChildren
        {
            get { return employeesChildren; }
            // The private setter lets only fetches swap the list; callers edit its contents in
            // place.
            private set { employeesChildren = value; }
        }

        /// <summary>
        /// Employeeid values present at the last fetch or save. SaveEmployeesChildren compares them
        /// with the current list to find removed rows: if the fetch gave 3, 7 and 9 and the caller
        /// removed 7, then 7 is the only ID in this snapshot that is missing from the list.
        /// </summary>
        private int[] oldEmployeesChildrenIDs = new int[0];

        /// <summary>
        /// Stays false until the first fetch, even for a new country, so EnsureEmployeesChildren
        /// can tell a loaded empty list from one that was never loaded.
        /// </summary>
        private bool isEmployeesChildrenFetched = false;

        public virtual bool IsEmployeesChildrenFetched()
        {
            return isEmployeesChildrenFetched;
        }

        protected virtual void SetOldEmployeesChildrenIDs()
        {
            oldEmployeesChildrenIDs = ArrayUtil.ToArray<int, EmployeesEntity>(EmployeesChildren, child => child.Employeeid);
        }

        /// <summary>
        /// Populates the EmployeesChildren child collection with Northwind.ORM.EmployeesEntity objects (rows).
        /// The current contents of the collection are discarded.
        /// </summary>
        [Remoteable]
        public virtual void FetchEmployeesChildren()
        {
            var dao = DAL.GetDao(this, _ConnectionProvider);
            IDbColumn orderBy = EmployeesMeta.Instance
                .Columns.GetByPropertyName(EmployeesEntityDescriptor.Instance.Fields.OrderByPropertyName);
            // The foreign key back to the country is removed from the parents to load, because
            // this instance is used as that parent.
            var parentsForFetching = ArrayUtil.Except(EmployeesMeta.Instance.ForeignKeys, EmployeesMeta.Instance.FK_Bornincountryid);
            // Loads only rows whose Status is Active, sorted by the column named as the order-by
            // property in the employee descriptor.
            EmployeesChildren = dao.FetchChildrenWithParents<List<EmployeesEntity>>(EmployeesMeta.Instance.FK_Bornincountryid, orderBy, EmployeesMeta.Instance.Status, RecordStatus.Active, parentsForFetching);

            // Points every loaded child back to this instance instead of a separate copy of the
            // country.
            EmployeesChildren.SetParents(EmployeesMeta.Instance.FK_Bornincountryid, this, true);
            SetOldEmployeesChildrenIDs();
            isEmployeesChildrenFetched = true;
        }

        public void EnsureEmployeesChildren()
        {
            // New countries are skipped because they have no stored children yet, and a list
            // already loaded is not reloaded, so unsaved edits to it are kept.
            if (!IsNew && !IsEmployeesChildrenFetched()) FetchEmployeesChildren();
        }

        public virtual void EnsureAllParentsForEmployeesChildren()
        {
            // Keeps every employee foreign key whose first column is not Bornincountryid, meaning
            // every parent except this country.
            var fksToCopy = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(EmployeesMeta.Instance.ForeignKeys,
                fk => fk.ChildForeignKey[0].PropertyName != EmployeesMeta.Instance.Bornincountryid.PropertyName);
            EnsureParentsForEmployeesChildren(fksToCopy.ToArray());
        }

        /// <summary>
        /// Loads parents of all EmployeesChildren objects.
        /// </summary>
        public virtual void EnsureParentsForEmployeesChildren(params DbRelation[] relationsToOtherParents)
        {
            if (relationsToOtherParents.Length > 0)
                OrmUtil.EnsureParentsForCollection(EmployeesChildren, relationsToOtherParents);
        }

        [Remoteable]
        [TransactionRequired]
        public virtual void SaveEmployeesChildren()
        {
            // Re-links every child, including ones added since the fetch, to this country before
            // they are written.
            EmployeesChildren.SetParents(EmployeesMeta.Instance.FK_Bornincountryid, this, true);
            var dao = DAL.GetDao<EmployeesEntity>(_ConnectionProvider);
            dao.SaveCollection(EmployeesChildren);
            // Rows in the old ID snapshot but no longer in the list are passed to the DAO with the
            // Bornincountryid column and a null value.
            dao.UpdateEntitiesRemovedFromCollection(EmployeesChildren, oldEmployeesChildrenIDs, EmployeesMeta.Instance.Bornincountryid, null);
            // The snapshot is retaken after the save, so a second save does not treat the same
            // removed rows again.
            SetOldEmployeesChildrenIDs();
        }

        [Remoteable]
        public virtual BusinessRuleCollection ValidateEmployeesChildren(ValidationLevel level)
        {
            BusinessRuleCollection result = new BusinessRuleCollection();
            // Each child is validated at the level passed in, and all of their results are merged
            // into one collection.
            foreach (var child in EmployeesChildren)
                result.Add(((ISelfValidatingObject)child).Validate(level));
            return result.GetBrokenRules();
        }

        public virtual EmployeesEntity NewEmployeesChild()
        {
            // Null checks are turned off while the child is filled in, and the Employeeid is a
            // negative value derived from the IDs already in EmployeesChildren, which keeps
            // unsaved rows apart from stored IDs.
            EmployeesEntity result = new EmployeesEntity(MessageSource.CurrentCulture)
            {
                NullCheckEnabled = false,
                Status = RecordStatus.Active,
                Employeeid = ArrayUtil.NextNegativeId<EmployeesEntity>(EmployeesChildren, item => item.Employeeid)
            };
            // The new child is linked to this country but is not added to EmployeesChildren; the
            // caller has to add it, or SaveEmployeesChildren will not write it.
            result.SetParent(result.Table.FK_Bornincountryid, this);
            return result;
        }

        #endregion
        #region Child collection: EmployeesChildren2

        /// <summary>
        /// Employees linked through FK_Citizenofcountryid; kept in step with
        /// oldEmployeesChildren2IDs and isEmployeesChildren2Fetched in the same way as the first
        /// list.
        /// </summary>
        private List<EmployeesEntity> employeesChildren2 = new List<EmployeesEntity>();

        public List<EmployeesEntity> EmployeesChildren2
        {
            get { return employeesChildren2; }
            private set { employeesChildren2 = value; }
        }

        private int[] oldEmployeesChildren2IDs = new int[0];

        private bool isEmployeesChildren2Fetched = false;

        public virtual bool IsEmployeesChildren2Fetched()
        {
            return isEmployeesChildren2Fetched;
        }

        protected virtual void SetOldEmployeesChildren2IDs()
        {
            oldEmployeesChildren2IDs = ArrayUtil.ToArray<int, EmployeesEntity>(EmployeesChildren2, child => child.Employeeid);
        }

        /// <summary>
        /// Populates the EmployeesChildren2 child collection with Northwind.ORM.EmployeesEntity objects (rows).
        /// The current contents of the collection are discarded.
        /// </summary>
        [Remoteable]
        public virtual void FetchEmployeesChildren2()
        {
            var dao = DAL.GetDao(this, _ConnectionProvider);
            IDbColumn orderBy = EmployeesMeta.Instance
                .Columns.GetByPropertyName(EmployeesEntityDescriptor.Instance.Fields.OrderByPropertyName);
            // Removes FK_Citizenofcountryid from the parents to load, because this instance fills
            // that parent.
            var parentsForFetching = ArrayUtil.Except(EmployeesMeta.Instance.ForeignKeys, EmployeesMeta.Instance.FK_Citizenofcountryid);
            EmployeesChildren2 = dao.FetchChildrenWithParents<List<EmployeesEntity>>(EmployeesMeta.Instance.FK_Citizenofcountryid, orderBy, EmployeesMeta.Instance.Status, RecordStatus.Active, parentsForFetching);

            EmployeesChildren2.SetParents(EmployeesMeta.Instance.FK_Citizenofcountryid, this, true);
            SetOldEmployeesChildren2IDs();
            isEmployeesChildren2Fetched = true;
        }

        public void EnsureEmployeesChildren2()
        {
            if (!IsNew && !IsEmployeesChildren2Fetched()) FetchEmployeesChildren2();
        }

        public virtual void EnsureAllParentsForEmployeesChildren2()
        {
            // Keeps every employee foreign key except the one whose first column is
            // Citizenofcountryid.
            var fksToCopy = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(EmployeesMeta.Instance.ForeignKeys,
                fk => fk.ChildForeignKey[0].PropertyName != EmployeesMeta.Instance.Citizenofcountryid.PropertyName);
            EnsureParentsForEmployeesChildren2(fksToCopy.ToArray());
        }

        /// <summary>
        /// Loads parents of all EmployeesChildren2 objects.
        /// </summary>
        public virtual void EnsureParentsForEmployeesChildren2(params DbRelation[] relationsToOtherParents)
        {
            if (relationsToOtherParents.Length > 0)
                OrmUtil.EnsureParentsForCollection(EmployeesChildren2, relationsToOtherParents);
        }

        [Remoteable]
        [TransactionRequired]
        public virtual void SaveEmployeesChildren2()
        {
            EmployeesChildren2.SetParents(EmployeesMeta.Instance.FK_Citizenofcountryid, this, true);
            var dao = DAL.GetDao<EmployeesEntity>(_ConnectionProvider);
            dao.SaveCollection(EmployeesChildren2);
            // Rows removed from this list since the last snapshot are passed with the
            // Citizenofcountryid column and a null value; rows in the other two lists are not
            // touched here.
            dao.UpdateEntitiesRemovedFromCollection(EmployeesChildren2, oldEmployeesChildren2IDs, EmployeesMeta.Instance.Citizenofcountryid, null);
            SetOldEmployeesChildren2IDs();
        }

        [Remoteable]
        public virtual BusinessRuleCollection ValidateEmployeesChildren2(ValidationLevel level)
        {
            BusinessRuleCollection result = new BusinessRuleCollection();
            foreach (var child in EmployeesChildren2)
                result.Add(((ISelfValidatingObject)child).Validate(level));
            return result.GetBrokenRules();
        }

        public virtual EmployeesEntity NewEmployees2Child()
        {
            EmployeesEntity result = new EmployeesEntity(MessageSource.CurrentCulture)
            {
                NullCheckEnabled = false,
                Status = RecordStatus.Active,
                Employeeid = ArrayUtil.NextNegativeId<EmployeesEntity>(EmployeesChildren2, item => item.Employeeid)
            };
            result.SetParent(result.Table.FK_Citizenofcountryid, this);
            return result;
        }

        #endregion
        #region Child collection: EmployeesChildren3

        /// <summary>
        /// Employees linked through FK_Livesincountryid; managed in the same way as the other two
        /// lists.
        /// </summary>
        private List<EmployeesEntity> employeesChildren3 = new List<EmployeesEntity>();

        public List<EmployeesEntity> EmployeesChildren3
        {
            get { return employeesChildren3; }
            private set { employeesChildren3 = value; }
        }

        private int[] oldEmployeesChildren3IDs = new int[0];

        private bool isEmployeesChildren3Fetched = false;

        public virtual bool IsEmployeesChildren3Fetched()
        {
            return isEmployeesChildren3Fetched;
        }

        protected virtual void SetOldEmployeesChildren3IDs()
        {
            oldEmployeesChildren3IDs = ArrayUtil.ToArray<int, EmployeesEntity>(EmployeesChildren3, child => child.Employeeid);
        }

        /// <summary>
        /// Populates the EmployeesChildren3 child collection with Northwind.ORM.EmployeesEntity objects (rows).
        /// The current contents of the collection are discarded.
        /// </summary>
        [Remoteable]
        public virtual void FetchEmployeesChildren3()
        {
            var dao = DAL.GetDao(this, _ConnectionProvider);
            IDbColumn orderBy = EmployeesMeta.Instance
                .Columns.GetByPropertyName(EmployeesEntityDescriptor.Instance.Fields.OrderByPropertyName);
            var parentsForFetching = ArrayUtil.Except(EmployeesMeta.Instance.ForeignKeys, EmployeesMeta.Instance.FK_Livesincountryid);
            // Like the other lists, this loads only Active rows and fills every parent except the
            // country, here FK_Livesincountryid.
            EmployeesChildren3 = dao.FetchChildrenWithParents<List<EmployeesEntity>>(EmployeesMeta.Instance.FK_Livesincountryid, orderBy, EmployeesMeta.Instance.Status, RecordStatus.Active, parentsForFetching);

            EmployeesChildren3.SetParents(EmployeesMeta.Instance.FK_Livesincountryid, this, true);
            SetOldEmployeesChildren3IDs();
            isEmployeesChildren3Fetched = true;
        }

        public void EnsureEmployeesChildren3()
        {
            // A list already loaded is not reloaded, so edits made since the fetch stay in place.
            if (!IsNew && !IsEmployeesChildren3Fetched()) FetchEmployeesChildren3();
        }

        public virtual void EnsureAllParentsForEmployeesChildren3()
        {
            var fksToCopy = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(EmployeesMeta.Instance.ForeignKeys,
                fk => fk.ChildForeignKey[0].PropertyName != EmployeesMeta.Instance.Livesincountryid.PropertyName);
            EnsureParentsForEmployeesChildren3(fksToCopy.ToArray());
        }

        /// <summary>
        /// Loads parents of all EmployeesChildren3 objects.
        /// </summary>
        public virtual void EnsureParentsForEmployeesChildren3(params DbRelation[] relationsToOtherParents)
        {
            if (relationsToOtherParents.Length > 0)
                OrmUtil.EnsureParentsForCollection(EmployeesChildren3, relationsToOtherParents);
        }

        [Remoteable]
        [TransactionRequired]
        public virtual void SaveEmployeesChildren3()
        {
            EmployeesChildren3.SetParents(EmployeesMeta.Instance.FK_Livesincountryid, this, true);
            var dao = DAL.GetDao<EmployeesEntity>(_ConnectionProvider);
            dao.SaveCollection(EmployeesChildren3);
            // Removed rows are found from oldEmployeesChildren3IDs and passed with the
            // Livesincountryid column and a null value.
            dao.UpdateEntitiesRemovedFromCollection(EmployeesChildren3, oldEmployeesChildren3IDs, EmployeesMeta.Instance.Livesincountryid, null);
            SetOldEmployeesChildren3IDs();
        }

        [Remoteable]
        public virtual BusinessRuleCollection ValidateEmployeesChildren3(ValidationLevel level)
        {
            BusinessRuleCollection result = new BusinessRuleCollection();
            foreach (var child in EmployeesChildren3)
                result.Add(((ISelfValidatingObject)child).Validate(level));
            return result.GetBrokenRules();
        }

        public virtual EmployeesEntity NewEmployees3Child()
        {
            EmployeesEntity result = new EmployeesEntity(MessageSource.CurrentCulture)
            {
                NullCheckEnabled = false,
                Status = RecordStatus.Active,
                Employeeid = ArrayUtil.NextNegativeId<EmployeesEntity>(EmployeesChildren3, item => item.Employeeid)
            };
            // Links the child to this country through FK_Livesincountryid; the caller must still
            // add it to EmployeesChildren3 for SaveEmployeesChildren3 to write it.
            result.SetParent(result.Table.FK_Livesincountryid, this);
            return result;
        }

        #endregion
    }
}
