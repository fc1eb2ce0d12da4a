using RentaRel.Core;
using RentaRel.BusinessLayer.Aspects;

namespace Northwind.BL {
    /// <summary>
    /// Represents the Suppliers business object.
    /// </summary>
    [System.Serializable]
    public class Suppliers : Northwind.ORM.SuppliersEntity, RentaRel.BusinessLayer.IBusinessObject, RentaRel.BusinessLayer.IDataObject, RentaRel.BusinessLayer.ISelfValidatingObject, RentaRel.BusinessLayer.IValueObject, RentaRel.BusinessLayer.ICaptionProvider, RentaRel.Core.IEntity {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Suppliers"/> class in memory.
        /// </summary>
        protected internal Suppliers() {
            // New suppliers start active (status 1); Deactivate sets status 0.
            this._Status = RecordStatus.Active;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Suppliers"/> class in memory.
        /// </summary>
        /// <param name="messageSourceCulture">The culture of the user interface.</param>
        protected internal Suppliers(System.Globalization.CultureInfo messageSourceCulture) : 
                this() {
            // A null culture leaves the message source culture as it was.
            if ((messageSourceCulture != null)) {
                this.MessageSource.CurrentCulture = messageSourceCulture;
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Suppliers"/> class copying its data from a specified entity model object.
        /// </summary>
        /// <param name="entity">The entity object containing the data.</param>
        /// <param name="messageSourceCulture">The culture of the user interface.</param>
        protected internal Suppliers(Northwind.ORM.SuppliersEntity entity, System.Globalization.CultureInfo messageSourceCulture) : 
                base(entity) {
            if ((messageSourceCulture != null)) {
                this.MessageSource.CurrentCulture = messageSourceCulture;
            }
        }
        
        public virtual RentaRel.BusinessLayer.IBusinessObjectDescriptor GetDescriptor() {
            return SuppliersDescriptor.Instance;
        }
        
        RentaRel.Core.IEntity RentaRel.BusinessLayer.IBusinessObject.GetSavedVersion() {
            return RentaRel.BusinessLayer.OrmUtil.FetchEntity<Northwind.ORM.SuppliersEntity>(Supplierid);
        }
        
        [System.NonSerialized()]
        private RentaRel.Core.IConnectionProvider conn;
        
        protected virtual RentaRel.Core.IConnectionProvider _ConnectionProvider {
            get {
                // A new connection provider is created on first use, after the previous one was
                // disposed, and after deserialization, since the field is not serialized.
                if (((this.conn == null) 
                            || this.conn.IsDisposed)) {
                    this.conn = ((IDbTable)this.Table).Catalog.CreateConnectionProvider();
                }
                return this.conn;
            }
        }
        
        /// <summary>
        /// Determines whether the specified actor has read access to all current object's properties.
        /// </summary>
        /// <param name="actor">The actor whose permissions are to be checked.</param>
        /// <returns>Collection of rules about permissions that the specified actor does not have; empty collection if there
        /// are no violations.</returns>
        [Remoteable()]
        public virtual RentaRel.BusinessLayer.BusinessRuleCollection GrantFetch(RentaRel.BusinessLayer.IActor actor) {
            RentaRel.BusinessLayer.BusinessRuleCollection rules = RentaRel.BusinessLayer.SecurityUtil.CheckReadPermission(actor, this, "Suppliers_Read");
            RentaRel.BusinessLayer.BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }
        
        /// <summary>
        /// Loads the specified object from the database.
        /// </summary>
        /// <param name="actionInitiator">The business object model actor that initiates the operation.</param>
        /// <param name="detailLevel">The parent object load strategy.</param>
        /// <param name="enforceSecurityChecks">Determines whether security checks are enforced.</param>
        /// <returns>True if the requested object was loaded; false if it was not found in database.</returns>
        [Remoteable()]
        public virtual bool Fetch(RentaRel.BusinessLayer.IActor actionInitiator, RentaRel.BusinessLayer.DataAccessScope detailLevel, bool enforceSecurityChecks) {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantFetch), actionInitiator);
            // The column list is computed when partial parents are requested but is not passed to
            // the query below.
            System.Collections.Generic.IEnumerable<RentaRel.Core.IDbColumn> fullColumns = detailLevel.PartialParentsSpecified ? RentaRel.BusinessLayer.OrmUtil.GetDefaultFieldsForAllParents(this) : null;
            // Parents are joined only when the detail level asks for them; children are loaded
            // afterwards and only if the supplier row was found.
            bool result = RentaRel.BusinessLayer.DAL.GetDao(this, this._ConnectionProvider).SelectOne(detailLevel.IncludesParents);
            if (result) {
                if (detailLevel.IncludesChildren) {
                    this.FetchChildren();
                }
            }
            return result;
        }
        
        /// <summary>
        /// Fetches child objects of the specified business object.
        /// </summary>
        protected virtual void FetchChildren() {
            this.FetchProductsChildren();
        }
        
        void RentaRel.BusinessLayer.IBusinessObject.EnsureParents(RentaRel.Core.DbRelation[] parentsToFetch) {
        }
        
        /// <summary>
        /// Determines whether the specified actor has update access to all current object's properties.
        /// </summary>
        /// <param name="actor">The actor whose permissions are to be checked.</param>
        /// <returns>Collection of rules about permissions that the specified actor does not have; empty collection if there
        /// are no violations.</returns>
        [Remoteable()]
        public virtual RentaRel.BusinessLayer.BusinessRuleCollection GrantSave(RentaRel.BusinessLayer.IActor actor) {
            RentaRel.BusinessLayer.BusinessRuleCollection rules = RentaRel.BusinessLayer.SecurityUtil.CheckSavePermission(actor, this, "Suppliers_Save");
            RentaRel.BusinessLayer.BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }
        
        /// <summary>
        /// Saves object to the database.
        /// </summary>
        /// <param name="actionInitiator">The business object model actor that initiates the operation.</param>
        /// <param name="enforceSecurityChecks">Determines whether security checks are enforced.</param>
        [TransactionRequired()]
        [LogTransaction()]
        [Remoteable()]
        [OptimisticConcurrencyControl()]
        public virtual void Save(RentaRel.BusinessLayer.IActor actionInitiator, bool enforceSecurityChecks) {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantSave), actionInitiator);
            RentaRel.Core.IEntityDAO dao = RentaRel.BusinessLayer.DAL.GetDao(this, this._ConnectionProvider);
            dao.Save();
            // Children are saved after the supplier row so that a new supplier already has its key
            // when the products are linked to it; both run inside the same required transaction.
            this.SaveProductsChildren();
        }
        
        /// <summary>
        /// Validates the current business object.
        /// </summary>
        /// <param name="level">The level of validation to perform.</param>
        /// <returns>Collection of broken business rules; empty collection if there are no violations.</returns>
        [Remoteable()]
        public override RentaRel.BusinessLayer.BusinessRuleCollection Validate(RentaRel.BusinessLayer.ValidationLevel level) {
            RentaRel.BusinessLayer.BusinessRuleCollection entityRules = base.Validate(level);
            //// Validate children only if all object's properties are valid.
            if ((entityRules.AllRulesAreObeyed && (level > RentaRel.BusinessLayer.ValidationLevel.BasicFieldConstraints))) {
                this.ValidateChildren(entityRules, RentaRel.BusinessLayer.ValidationLevel.RulesThatDontRequireDatabaseAccess);
            }
            // Database-dependent child checks run only if everything so far, children included,
            // passed; at the highest levels both passes run.
            if ((entityRules.AllRulesAreObeyed && (level >= RentaRel.BusinessLayer.ValidationLevel.AllBusinessRules))) {
                this.ValidateChildren(entityRules, level);
            }
            RentaRel.BusinessLayer.BusinessRuleCollection brokenRules = entityRules.GetBrokenRules();
            return brokenRules;
        }
        
        /// <summary>
        /// Validates current object's child objects.
        /// </summary>
        protected virtual void ValidateChildren(RentaRel.BusinessLayer.BusinessRuleCollection rules, RentaRel.BusinessLayer.ValidationLevel level) {
            rules.Add(this.ValidateProductsChildren(level));
        }
        
        /// <summary>
        /// Determines whether the specified actor has delete access to current object.
        /// </summary>
        /// <param name="actor">The actor whose permissions are to be checked.</param>
        /// <returns>Collection of rules about permissions that the specified actor does not have; empty collection if there
        /// are no violations.</returns>
        [Remoteable()]
        public virtual RentaRel.BusinessLayer.BusinessRuleCollection GrantDeactivate(RentaRel.BusinessLayer.IActor actor) {
            RentaRel.BusinessLayer.BusinessRuleCollection rules = RentaRel.BusinessLayer.SecurityUtil.CheckDeletePermission(actor, this, "Suppliers_Deactivate");
            RentaRel.BusinessLayer.BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }
        
        /// <summary>
        /// Performs soft deletion on the specified business object by setting its status to deleted.
        /// </summary>
        /// <param name="actor">The business object model actor that initiates the operation.</param>
        /// <param name="enforceSecurityChecks">Determines whether security checks are enforced.</param>
        [TransactionRequired()]
        [LogTransaction()]
        [Remoteable()]
        [OptimisticConcurrencyControl()]
        public virtual void Deactivate(RentaRel.BusinessLayer.IActor actor, bool enforceSecurityChecks) {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantDeactivate), actor);
            // Deactivation updates an existing row by its key, so an object that has never been
            // given a key cannot be deactivated; the permission check above runs first, so an
            // unauthorized caller fails on rights before this check.
            if ((this.GetPrimaryKeyValue() == null)) {
                throw new System.InvalidOperationException("ID is not set.");
            }
            // Soft delete: only the Status column is written back, so the row and its foreign keys
            // stay in place and other columns changed in memory are not persisted by this call.
            // Status 0 marks the supplier inactive, the counterpart of the 1 set by the
            // constructor.
            this._Status = RecordStatus.Deactivated;
            RentaRel.BusinessLayer.DAL.GetDao(this, this._ConnectionProvider).UpdateOne(new RentaRel.Core.IDbColumn[] {
                        this.Table.Status});
        }
        
        /// <summary>
        /// Determines whether object instance contains up-to-date data.
        /// </summary>
        /// <returns>True if current object instance contains up-to-date data; false otherwise. </returns>
        [Remoteable()]
        public virtual bool IsCurrentVersion() {
            // Compares this instance against the stored row for optimistic concurrency checks.
            bool result = RentaRel.BusinessLayer.LockUtil.IsCurrent(this);
            return result;
        }
        
        private System.Collections.Generic.List<Northwind.ORM.ProductsEntity> productsChildren = new System.Collections.Generic.List<Northwind.ORM.ProductsEntity>();
        
        /// <summary>
        /// Gets the list of Products items.
        /// </summary>
        public System.Collections.Generic.List<Northwind.ORM.ProductsEntity> ProductsChildren {
            get {
                return this.productsChildren;
            }
            private set {
                this.productsChildren = value;
            }
        }
        
        private bool isProductsChildrenFetched;
        
        /// <summary>
        /// Determines whether Products collection has been fetched from the database.
        /// </summary>
        public virtual bool IsProductsChildrenFetched() {
            return this.isProductsChildrenFetched;
        }
        
        private int[] oldProductsChildrenIDs = new int[0];
        
        /// <summary>
        /// Gets identifiers of existing Products items.
        /// </summary>
        protected virtual void SetOldProductsChildrenIDs() {
            this.oldProductsChildrenIDs = RentaRel.BusinessLayer.ArrayUtil.ToArray<int, Northwind.ORM.ProductsEntity>(this.ProductsChildren, delegate (Northwind.ORM.ProductsEntity child) {
                        return child.Productid;
                    });
        }
        
        /// <summary>
        /// Loads Products items from the database.
        /// </summary>
        [Remoteable()]
        public virtual void FetchProductsChildren() {
            RentaRel.Core.IEntityDAO dao = RentaRel.BusinessLayer.DAL.GetDao(this, this._ConnectionProvider);
            RentaRel.Core.IDbColumn orderBy = Northwind.ORM.ProductsMeta.Instance.Columns.GetByPropertyName(Northwind.ORM.ProductsEntityDescriptor.Instance.Fields.OrderByPropertyName);
            RentaRel.Core.DbRelation[] parentRelations = RentaRel.BusinessLayer.ArrayUtil.Except<RentaRel.Core.DbRelation>(Northwind.ORM.ProductsMeta.Instance.ForeignKeys, Northwind.ORM.ProductsMeta.Instance.FK_Supplierid);
            // Only products with Status 1 are loaded, so deactivated products never appear in the
            // collection. The relation to this supplier is excluded from the parents to join,
            // since this object is already that parent.
            this.ProductsChildren = dao.FetchChildrenWithParents<System.Collections.Generic.List<Northwind.ORM.ProductsEntity>>(Northwind.ORM.ProductsMeta.Instance.FK_Supplierid, orderBy, Northwind.ORM.ProductsMeta.Instance.Status, RecordStatus.Active, parentRelations);
            // Each loaded product is pointed at this in-memory instance rather than a separate
            // copy of the supplier.
            this.ProductsChildren.SetParents(Northwind.ORM.ProductsMeta.Instance.FK_Supplierid, this, true);
            // The IDs captured here are the baseline used by SaveProductsChildren to detect
            // removed items.
            this.SetOldProductsChildrenIDs();
            this.isProductsChildrenFetched = true;
        }
        
        /// <summary>
        /// Ensures that corresponding records in Products table in the database are loaded in ProductsChildren collection of current business object.
        /// </summary>
        public void EnsureProductsChildren() {
            // A new supplier has no stored products, so nothing is fetched for it; an existing one
            // is loaded at most once until fetched again explicitly.
            if ((!this.IsNew && !this.IsProductsChildrenFetched())) {
                this.FetchProductsChildren();
            }
        }
        
        /// <summary>
        /// Ensures that all lookup objects (parents) of provided Products items are loaded in the memory.
        /// </summary>
        public virtual void EnsureAllParentsForProductsChildren() {
            System.Collections.Generic.List<RentaRel.Core.DbRelation> otherParents = RentaRel.BusinessLayer.ArrayUtil.FindAll<System.Collections.Generic.List<RentaRel.Core.DbRelation>, RentaRel.Core.DbRelation>(Northwind.ORM.ProductsMeta.Instance.ForeignKeys, delegate (RentaRel.Core.DbRelation fk) {
                        // Every foreign key except the one to the supplier is selected, comparing
                        // only the first column of each key.
                        return (fk.ChildForeignKey[0].PropertyName != Northwind.ORM.ProductsMeta.Instance.Supplierid.PropertyName);
                    });
            this.EnsureParentsForProductsChildren(otherParents.ToArray());
        }
        
        /// <summary>
        /// Ensures that the specified lookup objects (parents) of the specified Products items are loaded in the memory.
        /// </summary>
        public virtual void EnsureParentsForProductsChildren(params RentaRel.Core.DbRelation[] relationsToOtherParents) {
            // With no relations given there is nothing to load, so the call is skipped.
            if ((relationsToOtherParents.Length > 0)) {
                RentaRel.BusinessLayer.OrmUtil.EnsureParentsForCollection(this.ProductsChildren, relationsToOtherParents);
            }
        }
        
        /// <summary>
        /// Saves all the Products items in the Products collection of current business object to the database.
        /// </summary>
        [TransactionRequired()]
        [Remoteable()]
        public virtual void SaveProductsChildren() {
            // Parents are reassigned before saving so that every child, including ones added
            // directly to the list rather than through NewProductsChild, carries this supplier's
            // key, which may only have been assigned by dao.Save in Save just before.
            ProductsChildren.SetParents(Northwind.ORM.ProductsMeta.Instance.FK_Supplierid, this, true);
            RentaRel.Core.IEntityDAO dao = RentaRel.BusinessLayer.DAL.GetDao<Northwind.ORM.ProductsEntity>(this._ConnectionProvider);
            dao.SaveCollection(ProductsChildren);
            // Products whose IDs were in the last fetched or saved snapshot but are no longer in
            // the collection are handled here, matched through the Supplierid column; this depends
            // on oldProductsChildrenIDs having been captured before the collection was edited.
            dao.UpdateEntitiesRemovedFromCollection(ProductsChildren, this.oldProductsChildrenIDs, Northwind.ORM.ProductsMeta.Instance.Supplierid, null);
            // The snapshot is refreshed after saving so that a second save does not treat the same
            // removed items as removed again, and so newly saved items count as existing from now
            // on.
            this.SetOldProductsChildrenIDs();
        }
        
        /// <summary>
        /// Validates all the Products items in the ProductsChildren collection of current Suppliers object.
        /// </summary>
        /// <param name="level">The level of validation to perform.</param>
        /// <returns>Collection of broken business rules; empty collection if there are no violations.</returns>
        [Remoteable()]
        public virtual RentaRel.BusinessLayer.BusinessRuleCollection ValidateProductsChildren(RentaRel.BusinessLayer.ValidationLevel level) {
            RentaRel.BusinessLayer.BusinessRuleCollection rules = new RentaRel.BusinessLayer.BusinessRuleCollection();
            foreach (RentaRel.BusinessLayer.ISelfValidatingObject dataNode in this.ProductsChildren) {
                rules.Add(dataNode.Validate(level));
            }
            RentaRel.BusinessLayer.BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }
        
        /// <summary>
        /// Creates a new Products object in memory.
        /// </summary>
        public virtual Northwind.ORM.ProductsEntity NewProductsChild() {
            Northwind.ORM.ProductsEntity result;
            // Null checks are turned off so the new item can be created and filled in without
            // failing on required fields that are not set yet; Status 1 matches the active status
            // filter used when fetching.
            result = new Northwind.ORM.ProductsEntity(this.MessageSource.CurrentCulture) {
                        NullCheckEnabled = false,
                        Status = RecordStatus.Active};
            // New in-memory products get a negative temporary ID taken from the IDs already in
            // ProductsChildren, so several unsaved items stay distinct from each other and from
            // stored rows.
            result.Productid = RentaRel.BusinessLayer.ArrayUtil.NextNegativeId<Northwind.ORM.ProductsEntity>(this.ProductsChildren, delegate (Northwind.ORM.ProductsEntity item) {
                        return item.Productid;
                    });
            // The item is linked to this supplier but is not added to ProductsChildren; the caller
            // must add it for it to be validated and saved.
            result.SetParent(result.Table.FK_Supplierid, this);
            return result;
        }
    }
}
