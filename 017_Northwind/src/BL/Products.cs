using System;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.BusinessLayer.LegacyTypes;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Represents a business object.
	/// </summary>
	[Serializable]
	public class Products: ProductsEntity, IBusinessObject
    {
		/// <summary>
		/// Not serialized, so a deserialized copy starts with no connection and gets a new one on
		/// first use through _ConnectionProvider.
		/// </summary>
		[NonSerialized]
		IConnectionProvider conn;

		#region Ctors

		/// <summary>
		/// For internal use only.
		/// </summary>
		protected internal Products():base()
		{
			
            // A new object starts with Current status; only Deactivate moves it to Deleted.
            _Status = (short)RecordStatus.Active;
		}

		/// <summary>
		/// Creates the object using the speciefied culture.
		/// </summary>
		/// <param name="messageSourceCulture">The culture to use when retrieving resources.</param>
		protected internal Products(CultureInfo messageSourceCulture): this()
		{
		
            // A null culture leaves the message source on its default culture instead of failing.
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// For internal use only. Wraps the specified entity as a business object.
		/// </summary>
		/// <param name="entity">The entity to wrap.</param>
		/// <param name="messageSourceCulture">The culture to use when retrieving resources.</param>
		protected internal Products(ProductsEntity entity, CultureInfo messageSourceCulture): base(entity)
		{
			
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		#endregion

        #region Descriptor

        /// <summary>
        /// Returns an object descriptor.
        /// </summary>
        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            return ProductsDescriptor.Instance;
        }

        #endregion Descriptor

        #region GetSavedVersion

        /// <summary>
        /// Reads the stored row by primary key, so the result reflects the database and not the
        /// unsaved values held in this object.
        /// </summary>
        IEntity IBusinessObject.GetSavedVersion()
        {
            return OrmUtil.FetchEntity<ProductsEntity>(this.Productid);
        }

        #endregion GetSavedVersion

        #region Conn

		/// <summary>
		/// For internal use only.
		/// </summary>
        protected virtual IConnectionProvider _ConnectionProvider
        {
            get
            {
                // A provider that was never created or was disposed is replaced by a new one from
                // the table's catalog, so callers never get a disposed provider.
                if (conn == null || conn.IsDisposed)
                    this.conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();

                return conn;
            }   
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Returns a collection of all broken rules identified by Fetch security checks. For internal use only.
        /// </summary>
		/// <param name="actor">The user performing the operaton.</param>
        [Remoteable]
        public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			// The permission name must match the descriptor's ReadPermission so that both checks
			// use the same right.
			BusinessRuleCollection rules = 
				SecurityUtil.CheckReadPermission(actor, this,"Products_Read");

			BusinessRuleCollection allRules = rules.GetBrokenRules();			
			return allRules;
		}

        /// <summary>
        /// Fetches the object from the database.
        /// </summary>
        /// <param name="actionInitiator">A user performing the operation.</param>
        /// <param name="detailLevel">Specifies how much data to retrieve.</param>
        /// <param name="enforceSecurityChecks">Defines whether to enforce security checks.</param>
        [Remoteable]
        public virtual bool Fetch(IActor actionInitiator, 
			DataAccessScope detailLevel, 
			bool enforceSecurityChecks)
        {
            // With enforceSecurityChecks false the read permission check is bypassed, so only
            // trusted internal callers should pass false.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, 
                actionInitiator);

            // fieldsToSelect is computed here but is not passed to SelectOne.
            IEnumerable<IDbColumn> fieldsToSelect = detailLevel.PartialParentsSpecified
                ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
                
            // Returns false when no row matches the current primary key; in that case children are
            // not loaded.
            bool operationSuccessful = DAL.GetDao(this, 
                    _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

            if (operationSuccessful)
            {
                if (detailLevel.IncludesChildren)
                {
                    this.FetchChildren();
                }
            }

            return operationSuccessful;
        }

        /// <summary>
        /// Fetches child objects. For internal use only.
        /// </summary>
        protected virtual void FetchChildren()
        {
            
        }

		#endregion Fetch

		#region EnsureParents

		/// <summary>
		/// Fetches the specified parent objects, unless they are already loaded.
		/// </summary>
        public virtual void EnsureParents(params DbRelation[] parentsToFetch)
		{
            // An empty argument list does nothing, so calling with no relations never fetches
            // anything.
            if (parentsToFetch.Length > 0)
                OrmUtil.EnsureParents(this, parentsToFetch);
		}

		/// <summary>
		/// Fetches all parent objects that are not already loaded.
		/// </summary>
        public virtual void EnsureAllParents()
		{
            // Loads every foreign key parent that is not yet present, which may issue one query
            // per relation.
            OrmUtil.EnsureParents(this, this.Table.ForeignKeys);
		}

		#endregion EnsureParents

		#region Save

        /// <summary>
        /// Returns a collection of all broken rules identified by Save security checks. For internal use only.
        /// </summary>
        /// <param name="actor">The user performing the operaton.</param>
        [Remoteable]
        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
			// The name "Products_Save" is not among the permissions set in ProductsDescriptor, so
			// the check depends on how CheckSavePermission maps it.
			BusinessRuleCollection rules = 
				SecurityUtil.CheckSavePermission(actor, this,"Products_Save");

			BusinessRuleCollection allRules = rules.GetBrokenRules();
			return allRules;
        }
        
        /// <summary>
        /// Saves the object changes to the database.   For internal use only.
        /// </summary>
		[Remoteable]
        [TransactionRequired]
        [LogTransaction]
        [OptimisticConcurrencyControl]
        public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            // The security check runs inside the transaction set up by the attributes, so a broken
            // rule aborts it before anything is written.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, 
                actionInitiator);

            IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider);
            dao.Save();
        }

		#endregion Save

		#region Validate

		/// <summary>
		/// Checks if all business rules are obeyed.
		/// </summary>
		/// <param name="level">The validation level affecting which rules will be checked.</param>
		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			
			// Children are checked only when this object already passes; broken rules on the
			// parent stop deeper checks.
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				this.ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}
            
			// At AllBusinessRules, children are validated twice: first without database rules,
			// then at the full level.
			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				this.ValidateChildren(rules, level);
			}

			// Only broken rules are returned, so an empty collection means the object is valid.
			return rules.GetBrokenRules();
		}


		/// <summary>
		/// Validates child objects. For internal use only.
		/// </summary>
		/// <param name="rules">Rules to be populated by child objects.</param>
		/// <param name="level">The validation level affecting which rules will be checked.</param>
		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
			
		}

		#endregion Validate

		#region Deactivate

        /// <summary>
        /// Returns a collection of all broken rules identified by Delete security checks. For internal use only.
        /// </summary>
        /// <param name="actor">The user performing the operaton.</param>
        [Remoteable]
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
			// Matches the descriptor's DeletePermission, "Products_Deactivate".
			BusinessRuleCollection rules = 
				SecurityUtil.CheckDeletePermission(actor, this,"Products_Deactivate");

			BusinessRuleCollection allRules = rules.GetBrokenRules();
			return allRules;
        }    

        /// <summary>
        /// Deactivates the object. For internal use only.
        /// </summary>
		[Remoteable]
        [TransactionRequired]
        [LogTransaction]
        [OptimisticConcurrencyControl]
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            // The security check comes before the key check, so an unauthorized caller gets a
            // permission failure even when no ID is set.
            SecurityUtil.EnforceRules(enforceSecurityChecks, this.GrantDeactivate, 
                actor);
            
            // Update entity.
            
            if (this.GetPrimaryKeyValue() == null)
                throw new InvalidOperationException("ID is not set.");

            // This is a soft delete: the row stays in the table and only its status column
            // changes.
            this._Status = (short)RecordStatus.Deactivated;
            // Only the status column is written, so other unsaved field changes are not persisted
            // by this call.
            DAL.GetDao(this, _ConnectionProvider).UpdateOne(this.Table.Status);
        }

        #endregion Delete

		#region Other members
		
		/// <summary>
		/// Checks if the object data is equal to the one saved in the database.
		/// </summary>
		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			// Compares against the stored row using the same optimistic lock data that Save and
			// Deactivate check.
			return LockUtil.IsCurrent(this);
		}

		#endregion

		}
}
