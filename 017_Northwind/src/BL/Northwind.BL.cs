/*
 * Defines the business-layer object for the employee type records, together with its descriptor,
 * factory and builder, plus descriptors for the additional employee data and for the products and
 * employee type entities. Callers get instances through the factory, which hands creation to the
 * builder, and then call Fetch, Save, Validate or Deactivate. Each of those operations first runs
 * the matching Grant check through SecurityUtil.EnforceRules and then works through a DAO on a
 * connection provider that is created lazily. The descriptors are built once in static
 * constructors, and their wrapper classes' parameterless constructors reuse that shared instance.
 */
namespace Northwind.BL {
    using System;
    using System.Collections;
    using System.Data.SqlClient;
    using RentaRel.BusinessLayer;
    using RentaRel.BusinessLayer.Aspects;
    using RentaRel.Core;
    using Northwind.ORM;

    /// <summary>
    /// Business object over EmployeetypeEntity whose public operations pair a permission check with
    /// a data access call; records are deactivated by setting _Status to 0 instead of being
    /// deleted.
    /// </summary>
    [Serializable()]
    public class Employeetype :
        EmployeetypeEntity,
        IBusinessObject
    {
        /// <summary>
        /// Not serialized, so it is null after deserialization; _ConnectionProvider then creates a
        /// new one on first use.
        /// </summary>
        [NonSerialized()]
        private IConnectionProvider conn;
        /// <summary>
        /// New objects start with _Status 1, the counterpart of the 0 that Deactivate writes.
        /// </summary>
        protected internal Employeetype()
        {
            this._Status = ((short?)(1));
        }

        /// <summary>
        /// Chains to the parameterless constructor, so _Status is still set to 1. A null culture
        /// leaves the message source's culture unchanged.
        /// </summary>
        protected internal Employeetype(System.Globalization.CultureInfo messageSourceCulture) : 
                this()
        {
            if ((messageSourceCulture != null))
            {
                this.MessageSource.CurrentCulture = messageSourceCulture;
            }
        }

        /// <summary>
        /// Calls base(entity) instead of this(), so _Status is not forced to 1 here and stays
        /// whatever the base constructor sets from the entity.
        /// </summary>
        protected internal Employeetype(EmployeetypeEntity entity, System.Globalization.CultureInfo messageSourceCulture) : 
                base(entity)
        {
            if ((messageSourceCulture != null))
            {
                this.MessageSource.CurrentCulture = messageSourceCulture;
            }
        }

        /// <summary>
        /// Returns the shared static descriptor that holds the permission names and metadata, never
        /// a per-object copy.
        /// </summary>
        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            return EmployeetypeDescriptor.Instance;
        }

        /// <summary>
        /// Reloads the stored entity by the current Id, so callers can compare the saved state with
        /// the in-memory state.
        /// </summary>
        RentaRel.Core.IEntity RentaRel.BusinessLayer.IBusinessObject.GetSavedVersion()
        {
            return RentaRel.BusinessLayer.OrmUtil.FetchEntity<Northwind.ORM.EmployeetypeEntity>(this.Id);
        }

        /// <summary>
        /// Reuses the cached provider until it is null or disposed, then asks the table's catalog
        /// for a new one. For example, after one unit of work disposes the provider, the next Fetch
        /// gets a fresh one.
        /// </summary>
        protected virtual RentaRel.Core.IConnectionProvider _ConnectionProvider
        {
            get
            {
                if (((this.conn == null) 
                            || this.conn.IsDisposed))
                {
                    this.conn = ((IDbTable)this.Table).Catalog.CreateConnectionProvider();
                }
                return this.conn;
            }
        }

        /// <summary>
        /// Checks the "Employeetype_Read" permission and returns only the broken rules, so an empty
        /// collection means access is granted.
        /// </summary>
        [Remoteable]
        public virtual BusinessRuleCollection GrantFetch(IActor actor)
        {
            BusinessRuleCollection rules = SecurityUtil.CheckReadPermission(actor, this, "Employeetype_Read");
            BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }

        /// <summary>
        /// Enforces GrantFetch when enforceSecurityChecks is true, loads the row, and loads
        /// children only when the row was found and detailLevel asks for them. Returns false when
        /// no row matches.
        /// </summary>
        [Remoteable]
        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
        {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantFetch), actionInitiator);
            System.Collections.Generic.IEnumerable<IDbColumn> partialParents = (detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null);
            // Parents are included in the select only when detailLevel.IncludesParents is set.
            bool found = this
                .GetDao(this._ConnectionProvider)
                .SelectOne(detailLevel.IncludesParents);
            if (found)
            {
                if (detailLevel.IncludesChildren)
                {
                    this.FetchChildren();
                }
            }
            return found;
        }

        /// <summary>
        /// Empty here because this type's descriptor registers no children; Fetch calls it only
        /// after a successful load.
        /// </summary>
        protected virtual void FetchChildren()
        {
        }

        /// <summary>
        /// Does nothing, because the descriptor registers no parent relations to load on demand.
        /// </summary>
        void RentaRel.BusinessLayer.IBusinessObject.EnsureParents(RentaRel.Core.DbRelation[] parentsToFetch)
        {
        }

        /// <summary>
        /// Same pattern as GrantFetch, but checks the "Employeetype_Save" permission.
        /// </summary>
        [Remoteable]
        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
            BusinessRuleCollection rules = SecurityUtil.CheckSavePermission(actor, this, "Employeetype_Save");
            BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }

        /// <summary>
        /// The attributes declare concurrency control, a transaction, logging and cache
        /// invalidation for this call. The body itself only checks the save permission and hands
        /// the write to the DAO.
        /// </summary>
        [Remoteable]
        [OptimisticConcurrencyControl]
        [TransactionRequired]
        [LogTransaction]
        [InvalidatesCache]
        public virtual  void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantSave), actionInitiator);
            RentaRel.Core.IEntityDAO currentDao = this.GetDao(this._ConnectionProvider);
            currentDao.Save();
        }

        /// <summary>
        /// Runs the base field checks first, then stops escalating as soon as any rule is broken.
        /// For example, a BasicFieldConstraints call never reaches the child checks, and a failed
        /// base check skips both child passes.
        /// </summary>
        [Remoteable]
        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            BusinessRuleCollection rules = base.Validate(level);
            // The child pass that needs no database access runs first for any level above basic
            // field constraints, so the cheaper checks can fail before any query is made.
            if ((rules.AllRulesAreObeyed
                        && (level > RentaRel.BusinessLayer.ValidationLevel.BasicFieldConstraints)))
            {
                this.ValidateChildren(rules, RentaRel.BusinessLayer.ValidationLevel.RulesThatDontRequireDatabaseAccess);
            }
            // The second child pass runs at the caller's level only for AllBusinessRules or
            // higher, and only if the first pass left every rule obeyed.
            if ((rules.AllRulesAreObeyed && (level >= RentaRel.BusinessLayer.ValidationLevel.AllBusinessRules)))
            {
                this.ValidateChildren(rules, level);
            }
            // Only broken rules are returned, which matches the Grant methods, so an empty result
            // means the object is valid.
            BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }

        /// <summary>
        /// Hook for the two child validation passes in Validate; it adds nothing here.
        /// </summary>
        protected virtual void ValidateChildren(BusinessRuleCollection rules, RentaRel.BusinessLayer.ValidationLevel level)
        {
        }

        /// <summary>
        /// Checks the "Employeetype_Deactivate" permission, the same name the descriptor stores as
        /// its DeletePermission.
        /// </summary>
        [Remoteable]
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
            BusinessRuleCollection rules = SecurityUtil.CheckDeletePermission(actor, this, "Employeetype_Deactivate");
            BusinessRuleCollection brokenRules = rules.GetBrokenRules();
            return brokenRules;
        }

        [Remoteable]
        [OptimisticConcurrencyControl]
        [TransactionRequired]
        [LogTransaction]
        [InvalidatesCache]
        public virtual  void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            RentaRel.BusinessLayer.SecurityUtil.EnforceRules(enforceSecurityChecks, new RentaRel.BusinessLayer.Delegates.Function<RentaRel.BusinessLayer.BusinessRuleCollection, RentaRel.BusinessLayer.IActor>(this.GrantDeactivate), actor);
            // An object that has never been stored has no key to update, so the call fails with
            // InvalidOperationException before any status change is made.
            if ((this.GetPrimaryKeyValue() == null))
            {
                throw new InvalidOperationException("ID is not set.");
            }
            this._Status = ((short)(0));
            // UpdateOne is limited to Status, so other edited fields on this object are not
            // written by this call.
            this
                .GetDao(this._ConnectionProvider)
                .UpdateOne(this.Table.Status);
        }

        /// <summary>
        /// Asks LockUtil whether this in-memory object still matches the stored version.
        /// </summary>
        [Remoteable]
        public virtual bool IsCurrentVersion()
        {
            bool current = RentaRel.BusinessLayer.LockUtil.IsCurrent(this);
            return current;
        }
    }

    /// <summary>
    /// Business-level descriptor that starts from the entity descriptor's metadata and adds the
    /// permission names the security checks use.
    /// </summary>
    public sealed class EmployeetypeDescriptor :
        BusinessObjectDescriptorWrapper
    {
        public static readonly IBusinessObjectDescriptor Instance;
        /// <summary>
        /// Runs once per application domain; the permission names follow the pattern type name,
        /// underscore, action.
        /// </summary>
        static EmployeetypeDescriptor()
        {
            RentaRel.BusinessLayer.BusinessObjectDescriptor descriptor = new RentaRel.BusinessLayer.BusinessObjectDescriptor();
            descriptor.CopyFrom(EmployeetypeEntityDescriptor.Instance);
            descriptor.ReadPermission = "Employeetype_Read";
            descriptor.ReadUnitPermission = "Employeetype_ReadUnit";
            descriptor.ReadChildUnitPermission = "Employeetype_ReadChildUnit";
            descriptor.ReadAllPermission = "Employeetype_ReadAll";
            descriptor.ReadUnassignedPermission = "Employeetype_ReadUnassigned";
            descriptor.CreatePermission = "Employeetype_Create";
            descriptor.UpdatePermission = "Employeetype_Update";
            // Deletion is exposed as the Deactivate permission, matching GrantDeactivate.
            descriptor.DeletePermission = "Employeetype_Deactivate";
            descriptor.AssignOwnerPermission = "Employeetype_AssignOwner";
            descriptor.AssignChildUnitPermission = "Employeetype_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Employeetype_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Employeetype_AssignAnyTeam";
            descriptor.ViewPkPermission = "Employeetype_UI_ViewPk";
            descriptor.UserInterfacePermission = "Employeetype_UI";
            // Empty lists rather than null, so code that iterates the children or complex
            // properties sees no entries instead of failing.
            descriptor.Children = new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
            descriptor.ComplexProperties = new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
            descriptor.PessimisticLockMode = null;
            Instance = descriptor;
        }

        public EmployeetypeDescriptor() : 
                base(EmployeetypeDescriptor.Instance)
        {
        }
    }

    /// <summary>
    /// Static factory whose one builder is registered under a null type id, matching
    /// EmployeetypeBuilder.TypeId.
    /// </summary>
    public sealed class EmployeetypeFactory :
        BusinessObjectFactoryWrapper<Employeetype>
    {
        private static readonly IBusinessObjectFactory<Employeetype> Instance;
        /// <summary>
        /// Reading EmployeetypeDescriptor.Instance here runs that descriptor's static constructor
        /// first, so the subtype property name is available before the factory is built.
        /// </summary>
        static EmployeetypeFactory()
        {
            RentaRel.BusinessLayer.BusinessObjectFactory<Employeetype, Northwind.ORM.EmployeetypeMeta> tempFactory = new RentaRel.BusinessLayer.BusinessObjectFactory<Employeetype, Northwind.ORM.EmployeetypeMeta>(((IDataObjectDescriptor)EmployeetypeDescriptor.Instance).Fields.SubtypeIdPropertyName);
            tempFactory.RegisterBuilder(null, new EmployeetypeBuilder());
            Instance = tempFactory;
        }

        public EmployeetypeFactory() : 
                base(EmployeetypeFactory.Instance)
        {
        }

        /// <summary>
        /// typeId chooses the registered builder; only the null id is registered here.
        /// </summary>
        public static Employeetype NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture, object typeId)
        {
            return Instance.NewBusinessObject(messageSourceCulture, typeId);
        }

        public static Employeetype ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, RentaRel.Core.IEntity dbEntity)
        {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }
    }

    /// <summary>
    /// Creates the objects the factory hands out, either new ones or ones converted from a loaded
    /// entity.
    /// </summary>
    internal class EmployeetypeBuilder :
        RentaRel.BusinessLayer.IBusinessObjectBuilder<Employeetype>
    {
        public virtual Northwind.BL.Employeetype NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
        {
            // A new object starts with Id -1 instead of a stored key.
            Employeetype bizObj = new Employeetype(messageSourceCulture) {
                        Id = -1
                    };
            return bizObj;
        }

        public virtual Northwind.BL.Employeetype ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, RentaRel.Core.IEntity dbEntity)
        {
            // The cast requires dbEntity to be an EmployeetypeEntity; any other entity type throws
            // InvalidCastException.
            Employeetype bizObj = new Employeetype(((EmployeetypeEntity)(dbEntity)), messageSourceCulture);
            return bizObj;
        }

        /// <summary>
        /// Null is the key this builder is registered under in EmployeetypeFactory.
        /// </summary>
        public virtual object TypeId
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Built the same way as EmployeetypeDescriptor, with the permission names for the additional
    /// employee data.
    /// </summary>
    public sealed class EmployeesadditionaldataDescriptor :
        BusinessObjectDescriptorWrapper
    {
        public static readonly IBusinessObjectDescriptor Instance;
        static EmployeesadditionaldataDescriptor()
        {
            RentaRel.BusinessLayer.BusinessObjectDescriptor descriptor = new RentaRel.BusinessLayer.BusinessObjectDescriptor();
            descriptor.CopyFrom(EmployeesadditionaldataEntityDescriptor.Instance);
            descriptor.ReadPermission = "Employeesadditionaldata_Read";
            descriptor.ReadUnitPermission = "Employeesadditionaldata_ReadUnit";
            descriptor.ReadChildUnitPermission = "Employeesadditionaldata_ReadChildUnit";
            descriptor.ReadAllPermission = "Employeesadditionaldata_ReadAll";
            descriptor.ReadUnassignedPermission = "Employeesadditionaldata_ReadUnassigned";
            descriptor.CreatePermission = "Employeesadditionaldata_Create";
            descriptor.UpdatePermission = "Employeesadditionaldata_Update";
            descriptor.DeletePermission = "Employeesadditionaldata_Deactivate";
            descriptor.AssignOwnerPermission = "Employeesadditionaldata_AssignOwner";
            descriptor.AssignChildUnitPermission = "Employeesadditionaldata_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Employeesadditionaldata_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Employeesadditionaldata_AssignAnyTeam";
            descriptor.ViewPkPermission = "Employeesadditionaldata_UI_ViewPk";
            descriptor.UserInterfacePermission = "Employeesadditionaldata_UI";
            descriptor.Children = new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
            descriptor.ComplexProperties = new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
            descriptor.PessimisticLockMode = null;
            Instance = descriptor;
        }

        public EmployeesadditionaldataDescriptor() : 
                base(EmployeesadditionaldataDescriptor.Instance)
        {
        }
    }
}
namespace Northwind.ORM {
    using RentaRel.BusinessLayer;

    /// <summary>
    /// Entity-level metadata for products: Productname is the display property, Productid sets the
    /// ordering, and no status, audit, ownership or subtype columns are mapped.
    /// </summary>
    public sealed class ProductsEntityDescriptor :
        DataObjectDescriptorWrapper
    {
        public static readonly IDataObjectDescriptor Instance;
        static ProductsEntityDescriptor()
        {
            // Empty arrays rather than null, so callers can iterate the change-tracking names and
            // field permissions without null checks.
            Instance = new RentaRel.BusinessLayer.DataObjectDescriptor() {
                        DefaultPropertyName = "Productname", 
                        OrderByPropertyName = "Productid", 
                        StatusPropertyName = null, 
                        CreatedByPropertyName = null, 
                        CreatedOnPropertyName = null, 
                        UpdatedByPropertyName = null, 
                        UpdatedOnPropertyName = null, 
                        ChangeTrackingPropertyNames = new string[0], 
                        OwnerIdPropertyName = null, 
                        UnitIdPropertyName = null, 
                        TeamIdPropertyName = null, 
                        OrganizationIdPropertyName = null, 
                        SubtypeIdPropertyName = null, 
                        FieldPermissions = new FieldPermissionSet[0]
                    };
        }

        public ProductsEntityDescriptor() : 
                base(ProductsEntityDescriptor.Instance)
        {
        }
    }

    /// <summary>
    /// Entity-level metadata that EmployeetypeDescriptor copies from: Name is the display property,
    /// Id sets the ordering, and no status, audit, ownership or subtype property is named.
    /// </summary>
    public sealed class EmployeetypeEntityDescriptor :
        DataObjectDescriptorWrapper
    {
        public static readonly IDataObjectDescriptor Instance;
        static EmployeetypeEntityDescriptor()
        {
            Instance = new RentaRel.BusinessLayer.DataObjectDescriptor() {
                        DefaultPropertyName = "Name", 
                        OrderByPropertyName = "Id", 
                        StatusPropertyName = null, 
                        CreatedByPropertyName = null, 
                        CreatedOnPropertyName = null, 
                        UpdatedByPropertyName = null, 
                        UpdatedOnPropertyName = null, 
                        ChangeTrackingPropertyNames = new string[0], 
                        OwnerIdPropertyName = null, 
                        UnitIdPropertyName = null, 
                        TeamIdPropertyName = null, 
                        OrganizationIdPropertyName = null, 
                        SubtypeIdPropertyName = null, 
                        FieldPermissions = new FieldPermissionSet[0]
                    };
        }

        /// <summary>
        /// Wraps the shared static instance, so every instance created this way reports the same
        /// metadata.
        /// </summary>
        public EmployeetypeEntityDescriptor() : 
                base(EmployeetypeEntityDescriptor.Instance)
        {
        }
    }
}
