/*
 * Wraps one rr_aop_gadget row (inherited from GadgetEntity) as a business object for the aspect
 * tests. Fetch, Save, SaveAndFail and Deactivate all reach the database through DAL.GetDao and the
 * one connection provider that _ConnectionProvider keeps, so the method bodies and the test share
 * a connection. Fetch, Save and Deactivate first pass their Grant method as a delegate to
 * SecurityUtil.EnforceRules. CountNamed skips the DAO and queries the table directly through
 * TestDb.
 */
using System;
using System.Collections.Generic;
using RentaRel.BusinessLayer.Tests;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Aspects.Tests.Gadgets
{
    /// <summary>
    /// Test data: the business object of rr_aop_gadget in the pattern of 017's Categories (public virtual methods, a
    /// <c>_ConnectionProvider</c> property, the same aspects on the same methods), woven by AspectInjector at build
    /// time. CountNamed is marked as 017's code lists are; SaveAndFail is a save whose body throws after writing.
    /// </summary>
    [Serializable]
    public class Gadget : GadgetEntity, IBusinessObject
    {
        /// <summary>
        /// [NonSerialized] keeps the provider out of a serialized copy, so a deserialized gadget
        /// starts with null here and the getter creates a fresh provider.
        /// </summary>
        [NonSerialized]
        private IConnectionProvider conn;

        public Gadget()
        {
            // New gadgets start active. CountNamed counts only rows with Status 1, and Deactivate
            // sets it to 0.
            Status = 1;
            Version = 1;
        }

        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            // The same static descriptor instance is returned by
            // GadgetEntity.GetDataObjectDescriptor.
            return GadgetDescriptor.Instance;
        }

        IEntity IBusinessObject.GetSavedVersion()
        {
            // Rereads the stored row by GadgetId, independent of any unsaved changes held in this
            // object.
            return OrmUtil.FetchEntity<GadgetEntity>(GadgetId);
        }

        protected virtual IConnectionProvider _ConnectionProvider
        {
            get
            {
                // The provider is recreated on first use, after deserialization, or once it has
                // been disposed. Otherwise every call reuses the same provider, so Connection
                // shows the tests exactly what the bodies used.
                if (conn == null || conn.IsDisposed)
                    conn = ((IEntity)this).Table.Catalog.CreateConnectionProvider();
                return conn;
            }
        }

        /// <summary>The connection the aspects and the bodies use, for the tests.</summary>
        public IConnectionProvider Connection
        {
            get { return _ConnectionProvider; }
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantFetch(IActor actor)
        {
            // Returns no rules of its own, so an enforced check over GrantFetch has nothing to
            // add.
            return new BusinessRuleCollection();
        }

        [Remoteable]
        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
        {
            // The rule check comes before the DAO call, so a refused actor is stopped before the
            // row is read.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);
            // Parents are requested only when the scope includes them. The result of SelectOne is
            // returned as Fetch's result.
            return DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);
        }

        /// <summary>
        /// Nothing to do: GadgetMeta declares no foreign keys, so there are never parents to load.
        /// </summary>
        void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
        {
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
            return new BusinessRuleCollection();
        }

        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
        [LogTransaction]
        [InvalidatesCache]
        public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);
            // Writes the whole entity through the shared provider after the save rules have been
            // checked.
            DAL.GetDao(this, _ConnectionProvider).Save();
        }

        [TransactionRequired]
        [LogTransaction]
        public virtual void SaveAndFail(IActor actionInitiator)
        {
            // The row is written on the shared provider before the exception below. Whether it
            // survives therefore depends on what the caller's transaction does on failure.
            DAL.GetDao(this, _ConnectionProvider).Save();
            throw new InvalidOperationException("The save fails after writing.");
        }

        [Remoteable]
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
            return new BusinessRuleCollection();
        }

        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
        [LogTransaction]
        [InvalidatesCache]
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);
            // Status is changed in memory first, so the update below writes 0 for the Status
            // column passed to UpdateOne.
            Status = 0;
            DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
        }

        [Remoteable]
        public virtual bool IsCurrentVersion()
        {
            // Delegates to LockUtil, which compares this object with the stored row.
            return LockUtil.IsCurrent(this);
        }

        /// <summary>Counts the active gadgets of the name.</summary>
        [Remoteable, Cached]
        public virtual int CountNamed(IActor actor, string name)
        {
            // count(*) comes back boxed as a long. It must be unboxed as long before narrowing to
            // int, because unboxing it straight to int would throw InvalidCastException.
            return (int)(long)TestDb.Query("SELECT count(*) FROM rr_aop_gadget WHERE \"Name\" = {0} AND \"Status\" = 1", name).Rows[0][0];
        }
    }

    /// <summary>Test data: the business object descriptor of <see cref="Gadget"/>.</summary>
    public static class GadgetDescriptor
    {
        /// <summary>
        /// Version is the only change tracking property. The empty Children and ComplexProperties
        /// lists mean the gadget has no child collections or complex properties.
        /// </summary>
        public static readonly BusinessObjectDescriptor Instance = new BusinessObjectDescriptor
        {
            DefaultPropertyName = "Name",
            OrderByPropertyName = "GadgetId",
            StatusPropertyName = "Status",
            ChangeTrackingPropertyNames = new string[] { "Version" },
            Children = new List<IChildrenAdapter>(),
            ComplexProperties = new List<IComplexPropertyAdapter>()
        };
    }
}
