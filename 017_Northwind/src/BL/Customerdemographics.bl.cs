using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;

namespace Northwind.BL
{
    /// <summary>
    /// This is a business object that represents a single row in Customerdemographics data table. Properties provide access to individual fields. This object has some preset validation constraints that you can customize by overriding Validate() method.
	/// </summary>
	[Serializable]
    public class Customerdemographics: Northwind.ORM.CustomerdemographicsEntity, IBusinessObject
    {
        /// <summary>
		/// The object is serializable but contains no public constructors.
		/// </summary>
        protected internal Customerdemographics() : base()
        {
			// New instances start with status 1; Deactivate sets it to 0 and writes only that
			// column, so 1 is the active state this type compares against.
			this._Status = RecordStatus.Active;
        }
        /// <summary>
        /// Chains to the parameterless constructor so a culture-specific object still starts with
        /// the active status.
        /// </summary>
        protected internal Customerdemographics(CultureInfo messageSourceCulture): this()
		{
			// A null culture leaves the message source on its default culture instead of
			// overwriting it.
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		
		/// <summary>
		/// Wraps an entity already read from the database; it does not chain to the parameterless
		/// constructor, so the status comes from the entity rather than being reset to 1.
		/// </summary>
		protected internal Customerdemographics(Northwind.ORM.CustomerdemographicsEntity entity, CultureInfo messageSourceCulture): base(entity)
		{
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
        }
        /// <summary>
        /// Returns object's descriptor with all metadata about metadata and security permissions. Most of the time your code should be using static properties of the Descriptor class instead of using this one function.
        /// </summary>
        public virtual IBusinessObjectDescriptor GetDescriptor()
        {
            return CustomerdemographicsDescriptor.Instance;
        }
		
		/// <summary>
		/// Reads a fresh copy by Id, so the result reflects the database and not the unsaved values
		/// in this object.
		/// </summary>
		IEntity IBusinessObject.GetSavedVersion()
		{
            return OrmUtil.FetchEntity<Northwind.ORM.CustomerdemographicsEntity>(this.Id);
		}
        [NonSerialized]
        private IConnectionProvider conn;
        protected virtual IConnectionProvider _ConnectionProvider
        {
            // All ADO.NET-related actions are performed using an instance of IConnectionProvider interface.
            get
            {
				// A provider that was disposed after an earlier operation is replaced, so later
				// calls on the same object still get a usable connection.
				if (conn == null || conn.IsDisposed)
                	conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
                return conn;
            }
		}
		
		
		#region Fetch
        			
		/// <summary>
		/// Returns security rules that authorize actions carried out by the <code>actor</code> on the current business object instance.
		/// </summary>
        [Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
	        return SecurityUtil.CheckReadPermission(actor, this, "Customerdemographics_Read").GetBrokenRules();
        }
		
		
		/// <summary>
        /// Loads current Northwind.Customerdemographics instance from persistent database.
        /// </summary>
        /// <remarks>
        /// Returns true if successful, false if instance not found in database.
        /// </remarks>
		[Remoteable]
        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
        {
            // Check security
            SecurityUtil.EnforceRules(enforceSecurityChecks, delegate(IActor a) { return this.GrantFetch(a); }, actionInitiator);

            // Computed only when partial parents are requested; the value is not passed on to the
            // DAO call below.
            IEnumerable<IDbColumn> parentDefaultFields =
                detailLevel.PartialParentsSpecified
                    ? OrmUtil.GetDefaultFieldsForAllParents(this)
                    : null;

            // Construct the DAO and read this instance from database.
            bool fetched = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

            // If indeed fetched...
            if (fetched)
            {
                // Fetch children
                if (detailLevel.IncludesChildren)
                {
					// Runs only after a successful read, so an override never loads children for a
					// row that was not found.
					FetchChildren();
				}
			}
			
			// False means no row matched the key; no exception is thrown for a missing record.
			return fetched;
        }
        		
		
		/// <summary>
		/// You can override this method in a partial class to implement automatic fetching of child collections.
		/// </summary>
		protected virtual void FetchChildren()
		{
			// Do nothing.
		}
		
		#endregion Fetch

        #region IBusinessObject.EnsureParents implementation
        /// <summary>
        /// Empty because this type declares no parent relations; parentsToFetch is ignored.
        /// </summary>
        void IBusinessObject.EnsureParents(DbRelation[] parentsToFetch)
        {
            // This object has no parents to fetch.
            // If it had any parents they would need to be processed.
        }
		#endregion
		
		#region Save/Update/Delete
        			
		/// <summary>
        /// Returns a collection of broken security rules that prohibit the specified actor from saving current Northwind.Customerdemographics instance.
		/// </summary>
        /// <remarks>
        /// The primary purpose of this function is to support UI infrastructure, such as the ability of the EditorGrid to decide whether a specific cell (row within a grid) should be greyed.
        /// A secondary purpose of this function is to protect the Save function from malicious users. In most scenarios this function as well as its Grant...() and HasPermissionTo...() counterpars won't need to be refactored or changed at all. 
        /// <p>
		/// Your code should call one of the following functions: <ul>
        ///    <li> <see cref="BusinessObject.HasPermissionToSave" /> when UI permissions apply, or</li>
        ///    <li> GrantSave(actor).GetBrokenRules() when UI permissions are irrelevant </li>
        /// </ul>
        /// </p>
        /// </remarks>
        [Remoteable]
        public virtual BusinessRuleCollection GrantSave(IActor actor)
        {
            return SecurityUtil.CheckSavePermission(actor, this, "Customerdemographics_Save").GetBrokenRules();
        }                 			
		/// <summary>
        /// If the Northwind.Customerdemographics instance is new (not yet created in database), inserts it; otherwise, updates the instance. By default performs both data validation and security validation before saving. If the latter fails, <see cref="InvalidActionException" /> is thrown. If the former fails, <see cref="SelfValidationException" /> is thrown.
        /// </summary>
        /// <param name="actionInitiator">The security actor that attempts to save Customerdemographics.</param>
        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl] // Requires transaction in order to function properly!
		[LogTransaction]
		[InvalidatesCache]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
        {
            // Save the object.
            SecurityUtil.EnforceRules(enforceSecurityChecks, delegate(IActor actor) { return this.GrantSave(actor); }, actionInitiator);
            // The DAO decides between insert and update; the permission check above must come
            // first so nothing is written for a denied actor.
            IEntityDAO dao = DAL.GetDao(this, _ConnectionProvider); 
            dao.Save();
        }		
		/// <summary>
        /// Returns the Northwind.Customerdemographics's validation rule information that shows how input data is validated. You can override this method to implement your own validation rules. Make sure to also update the client application that might be showing validation rule information to users.
        /// </summary>
        /// <param name="level">Determines which rules should be included in the result.</param>
		/// <returns>Returned BusinessRuleCollection contains the broken rules.</returns>
        [Remoteable]
        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            BusinessRuleCollection rules = base.Validate(level);
            // Child rules are checked only when the object's own rules pass, so callers see the
            // object's errors before any child errors.
            if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
            {
                // Any level above basic field constraints first checks children with rules that
                // need no database access.
                ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
            }
            // At the highest level the children are checked again with the caller's level, but
            // only if the cheaper pass found nothing.
            if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
            {
                ValidateChildren(rules, level);
            }
            // Only the broken rules are returned; an empty collection means the object is valid.
            return rules.GetBrokenRules();
        }
        protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
        {
		}		
		
		#endregion Save/Update/Delete

		#region Deactivate
        			
		/// <summary>
        /// Returns a collection of broken security rules that prohibit the specified actor from deactivating current Northwind.Customerdemographics instance.
		/// </summary>
        /// <remarks>
        /// The primary purpose of this function is to support UI infrastructure, such as the ability of the EditorGrid to decide whether a specific cell (row within a grid) should be greyed.
        /// A secondary purpose of this function is to protect the Deactivate function from malicious users. In most scenarios this function as well as its Grant...() and HasPermissionTo...() counterpars won't need to be refactored or changed at all. 
        /// <p>
		/// Your code should call one of the following functions: <ul>
        ///    <li> HasPermissionToDeactivate() when business object's <see cref="IBusinessObjectDescriptor.ViewPkPermission" /> applies </li>
        ///    <li> <see cref="BusinessObject.HasPermissionToDelete" /> when UI permissions also apply, or</li>
        ///    <li> GrantDeactivate(actor).GetBrokenRules() when UI permissions are irrelevant </li>
        /// </ul>
        /// </p>
        /// </remarks>
        [Remoteable]
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
        {
            // Deactivation is checked against the delete permission, using the same name the
            // descriptor publishes as DeletePermission.
            return SecurityUtil.CheckDeletePermission(actor, this, "Customerdemographics_Deactivate").GetBrokenRules();
        }
		
		
		/// <summary>
        /// Deactivates current Northwind.Customerdemographics instance. The record is not deleted but is only maked as deleted. By default performs the security validation before deactivating. If the latter fails, <see cref="InvalidActionException" /> is thrown.
        /// </summary>
        /// <param name="actor">The security actor that attempts to deactivate the Customerdemographics instance.</param>
        [Remoteable]
        [TransactionRequired]
        [OptimisticConcurrencyControl]
		[LogTransaction]
		[InvalidatesCache]
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
        {
            // Security is checked before the key test, so a denied actor gets the security error
            // even for an unsaved object.
            SecurityUtil.EnforceRules(enforceSecurityChecks, delegate(IActor a) { return this.GrantDeactivate(a); }, actor);
		
			// Check whether primary key has been set
            if (this.GetPrimaryKeyValue() == null)
                throw new InvalidOperationException("ID is not set.");
				
			// Soft delete: the row stays and only the status column is updated, so other fields
			// changed in memory are not written.
			this._Status = RecordStatus.Deactivated; // Deleted

            // Update the instance.
            DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status); 
        }		
		#endregion Deactivate

		#region Miscellaneous Members
		/// <summary>
        /// The default implementation basically monitors the record's timestamp to see if the database's current version of this object is newer than the current one. You can customize this function thusly, for example, by implementing version-checking by manually invoking stored procedures. Returns true if the copy in the database has not changed since it was loaded into this Northwind.Customerdemographics, or if it is a new instance; false otherwise.
        /// </summary>
        [Remoteable]
        public virtual Boolean IsCurrentVersion()
        {
            // A new instance counts as current, so the optimistic concurrency check never rejects
            // a first insert.
            return LockUtil.IsCurrent(this);
        }
        #endregion
    }
}
