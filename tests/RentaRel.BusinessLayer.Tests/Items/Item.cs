/*
 * Defines Item, the business object over an rr_bl_item row, along with its permission ids,
 * descriptor and factory. Item inherits the row values from ItemEntity and adds security checks:
 * each Fetch, Save or Deactivate first runs its Grant method through SecurityUtil.EnforceRules,
 * then works through a DAO on a lazily created connection. ItemDescriptor copies the entity
 * descriptor and adds the ItemPermissions ids. ItemFactory creates and converts Item objects
 * through a single builder registered for a null type id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Tests.Items
{
    /// <summary>
    /// Test data: the business object of rr_bl_item, in the pattern of 017's Shippers and Categories.
    /// </summary>
    [Serializable]
    public class Item : ItemEntity, IBusinessObject
    {
        [NonSerialized]
        private IConnectionProvider conn;

        protected internal Item()
        {
            // New items start with Status 1; Deactivate sets it to 0.
            Status = 1;
        }

        /// <summary>
        /// Copies the values of an entity read from the database; a null culture leaves
        /// MessageSource.CurrentCulture as it is.
        /// </summary>
        protected internal Item(ItemEntity entity, CultureInfo messageSourceCulture)
            : base(entity)
        {
            if (messageSourceCulture != null)
                MessageSource.CurrentCulture = messageSourceCulture;
        }

        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            return ItemDescriptor.Instance;
        }

        IEntity IBusinessObject.GetSavedVersion()
        {
            // Reads the stored row with the same ItemId, so the object can be compared with what
            // is saved.
            return OrmUtil.FetchEntity<ItemEntity>(ItemId);
        }

        protected virtual IConnectionProvider _ConnectionProvider
        {
            get
            {
                // A new provider is taken from the table's catalog when none exists yet or the
                // previous one was disposed.
                if (conn == null || conn.IsDisposed)
                    conn = ((IEntity)this).Table.Catalog.CreateConnectionProvider();
                return conn;
            }
        }

        public virtual BusinessRuleCollection GrantFetch(IActor actor)
        {
            return SecurityUtil.CheckReadPermission(actor, this, "Item_Read").GetBrokenRules();
        }

        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
        {
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);
            // Runs the permission check before reading; detailLevel decides whether parent rows
            // are loaded with the item.
            return DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);
        }

        /// <summary>
        /// ItemMeta defines no foreign keys, so there are no parents to load.
        /// </summary>
        void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
        {
        }

        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
            return SecurityUtil.CheckSavePermission(actor, this, "Item_Save").GetBrokenRules();
        }

        public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            // When enforceSecurityChecks is true and GrantSave returns broken rules, a
            // BrokenRuleException stops the save before the DAO runs.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);
            DAL.GetDao(this, _ConnectionProvider).Save();
        }

        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
            return SecurityUtil.CheckDeletePermission(actor, this, "Item_Deactivate").GetBrokenRules();
        }

        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);
            // Deactivation is a soft delete: the row stays and only its Status column is updated.
            Status = 0;
            DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
        }

        public virtual bool IsCurrentVersion()
        {
            return LockUtil.IsCurrent(this);
        }
    }

    /// <summary>Test data: the function ids that grant the permissions on items, as VAdmUserPrivileges holds them.</summary>
    public static class ItemPermissions
    {
        /// <summary>
        /// Function ids from 101 to 114, one per permission kind, which ItemDescriptor assigns to
        /// its matching permission properties.
        /// </summary>
        public const int Read = 101;
        public const int ReadUnit = 102;
        public const int ReadChildUnit = 103;
        public const int ReadAll = 104;
        public const int ReadUnassigned = 105;
        public const int Create = 106;
        public const int Update = 107;
        public const int Delete = 108;
        public const int AssignOwner = 109;
        public const int AssignChildUnit = 110;
        public const int AssignAnyUnit = 111;
        public const int AssignAnyTeam = 112;
        public const int ViewPk = 113;
        public const int UserInterface = 114;
    }

    /// <summary>Test data: the business object descriptor of <see cref="Item"/>.</summary>
    public sealed class ItemDescriptor : BusinessObjectDescriptorWrapper
    {
        public static readonly IBusinessObjectDescriptor Instance;

        /// <summary>
        /// Builds the shared instance once: the entity descriptor's settings, every permission id,
        /// no children or complex properties, and locking with UseLock.
        /// </summary>
        static ItemDescriptor()
        {
            BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
            descriptor.CopyFrom(ItemEntityDescriptor.Instance);
            descriptor.ReadPermission = ItemPermissions.Read;
            descriptor.ReadUnitPermission = ItemPermissions.ReadUnit;
            descriptor.ReadChildUnitPermission = ItemPermissions.ReadChildUnit;
            descriptor.ReadAllPermission = ItemPermissions.ReadAll;
            descriptor.ReadUnassignedPermission = ItemPermissions.ReadUnassigned;
            descriptor.CreatePermission = ItemPermissions.Create;
            descriptor.UpdatePermission = ItemPermissions.Update;
            descriptor.DeletePermission = ItemPermissions.Delete;
            descriptor.AssignOwnerPermission = ItemPermissions.AssignOwner;
            descriptor.AssignChildUnitPermission = ItemPermissions.AssignChildUnit;
            descriptor.AssignAnyUnitPermission = ItemPermissions.AssignAnyUnit;
            descriptor.AssignAnyTeamPermission = ItemPermissions.AssignAnyTeam;
            descriptor.ViewPkPermission = ItemPermissions.ViewPk;
            descriptor.UserInterfacePermission = ItemPermissions.UserInterface;
            descriptor.Children = new List<IChildrenAdapter>();
            descriptor.ComplexProperties = new List<IComplexPropertyAdapter>();
            descriptor.PessimisticLockMode = LockMode.UseLock;
            Instance = descriptor;
        }

        /// <summary>
        /// Every ItemDescriptor wraps the same static Instance.
        /// </summary>
        public ItemDescriptor()
            : base(Instance)
        {
        }
    }

    /// <summary>Test data: the factory of <see cref="Item"/>, with one builder for the base type.</summary>
    public sealed class ItemFactory : BusinessObjectFactoryWrapper<Item>
    {
        private static readonly IBusinessObjectFactory<Item> Instance;

        static ItemFactory()
        {
            // The factory is keyed by the subtype id property name from the descriptor.
            var factory = new BusinessObjectFactory<Item, ItemMeta>(ItemDescriptor.Instance.Fields.SubtypeIdPropertyName);
            // The single builder is registered under null, matching its TypeId of null.
            factory.RegisterBuilder(null, new ItemBuilder());
            Instance = factory;
        }

        public ItemFactory()
            : base(Instance)
        {
        }

        private sealed class ItemBuilder : IBusinessObjectBuilder<Item>
        {
            public Item NewBusinessObject(CultureInfo messageSourceCulture)
            {
                // Starts new items at version 1, with Status 1 from the default constructor.
                return new Item { Version = 1 };
            }

            public Item ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
            {
                // Throws InvalidCastException if the entity is not an ItemEntity.
                return new Item((ItemEntity)dbEntity, messageSourceCulture);
            }

            public object TypeId
            {
                get { return null; }
            }
        }
    }
}
