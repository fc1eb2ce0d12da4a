/*
 * Territories is a business object built on the generated Territories entity, adding security
 * checks, loading, saving, validation and soft deletion. Fetch, Save and Deactivate each first
 * hand their matching Grant method to SecurityUtil.EnforceRules, then work through a DAO that DAL
 * builds from this object and the shared connection provider. The connection provider is created
 * lazily and cached in a non-serialized field, so a deserialized object builds a new one on first
 * use. Validation runs in stages: base field checks first, then child checks, each stage only
 * while no rule is broken.
 */
using System;
using System.Collections.Generic;

using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.BusinessLayer.Aspects;
using PostSharp.Aspects;

namespace Northwind.BL
{
    [Serializable]
	public class Territories : Northwind.ORM.TerritoriesEntity, IBusinessObject {
		/// <summary>
		/// Left out of serialization, so it is null after deserialization until _ConnectionProvider
		/// recreates it.
		/// </summary>
		[NonSerialized]
		IConnectionProvider conn;
		/// <summary>
		/// New objects start as Active; Deactivate later switches them to Deactivated.
		/// </summary>
		protected internal Territories() {
			_Status = RecordStatus.Active;
		}
		/// <summary>
		/// A null culture leaves MessageSource.CurrentCulture as it was.
		/// </summary>
		protected internal Territories(System.Globalization.CultureInfo messageSourceCulture): this() {
			if (messageSourceCulture != null)
            		MessageSource.CurrentCulture = messageSourceCulture;
        }
        /// <summary>
        /// This constructor copies an existing entity through base(entity) and does not chain to
        /// this(), so it does not set the status to Active itself.
        /// </summary>
        protected internal Territories(Northwind.ORM.TerritoriesEntity entity, System.Globalization.CultureInfo messageSourceCulture): base(entity) {
			if (messageSourceCulture != null)
            		MessageSource.CurrentCulture = messageSourceCulture;
		}
		//User interface permissions are specfied in descriptor's UserInterfacePermission property
		public virtual IBusinessObjectDescriptor GetDescriptor() {
			return TerritoriesDescriptor.Instance;
		}
        /// <summary>
        /// Loads the stored row again by Id into a separate entity, which gives the saved state
        /// apart from any unsaved changes on this object.
        /// </summary>
        IEntity IBusinessObject.GetSavedVersion() {
            return OrmUtil.FetchEntity<Northwind.ORM.TerritoriesEntity>(Id);
        }
        /// <summary>
        /// Builds a provider from the table's catalog when none exists or the cached one has been
        /// disposed, and otherwise reuses it.
        /// </summary>
        protected virtual IConnectionProvider _ConnectionProvider {
            get {
                if(conn == null || conn.IsDisposed)
                    conn=((IDbTable)Table).Catalog.CreateConnectionProvider();
                return conn;
            }
        }
        
        //
        //Fetch
        //
        
        [Remoteable]        
		public virtual BusinessRuleCollection GrantFetch(IActor actor) {
            // Only broken rules are returned, so an empty collection means the read permission
            // check passed.
            BusinessRuleCollection rules=SecurityUtil.CheckReadPermission(actor, this, "Territories_Read");
			return rules.GetBrokenRules();
		}

        [Remoteable]
        public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks) {

            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantFetch, actionInitiator);
            
            IEnumerable<IDbColumn> preFetchedParents=detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this) : null;
            
            // SelectOne fills this object from its row, joining parents when the detail level
            // includes them; its result is what Fetch returns.
            bool ret=DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);
            if(ret){
                // Children load only after a successful select, and FetchChildren is empty here,
                // so subclasses supply the actual loading.
                if(detailLevel.IncludesChildren){
					FetchChildren();
				}
            }
            return ret;
        }
        protected virtual void FetchChildren() {
        }

        public virtual void EnsureParents(params DbRelation[] parentsToFetch) {
            // An empty argument list skips the call entirely.
            if(parentsToFetch.Length>0)
                OrmUtil.EnsureParents(this, parentsToFetch);
        }
        public virtual void EnsureAllParents() {
            // Uses every foreign key on the table as a parent relation to load.
            OrmUtil.EnsureParents(this, Table.ForeignKeys);
        }

        //
        //Save
        //
        
        [Remoteable]        
		public virtual BusinessRuleCollection GrantSave(IActor actor) {
            // Works like GrantFetch, but checks the Territories_Save permission.
            BusinessRuleCollection rules=SecurityUtil.CheckSavePermission(actor, this, "Territories_Save");
			return rules.GetBrokenRules();
		}

		[Remoteable]	//For basic information about concurrency control see https://code.google.com/p/businelements/wiki/Concurrency
		[OptimisticConcurrencyControl] //This attribute fetches object's saved version and compares it to the original version before saving changes. Concurrency issue occurs if it's changed
		[LogTransaction] //Save changes to log. Specify locking modes to avoid long transactions
		[TransactionRequired] //Starts new transaction or joins ongoing transaction. Specify locking modes to avoid long transactions
        public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks) {
            
            // The permission check runs before the DAO is obtained, the same order as in Fetch and
            // Deactivate.
            SecurityUtil.EnforceRules(enforceSecurityChecks, GrantSave, actionInitiator);

            IEntityDAO dao=DAL.GetDao(this, _ConnectionProvider);
            dao.Save();
        }

        //
        //Validate
        //
        [Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level) {
			// For example, at AllBusinessRules with valid fields, ValidateChildren runs twice:
			// first with RulesThatDontRequireDatabaseAccess, then with the full level, and the
			// second run is skipped if the first broke a rule. At BasicFieldConstraints only the
			// base checks run.
			BusinessRuleCollection rules=base.Validate(level);
			if(rules.AllRulesAreObeyed && level>ValidationLevel.BasicFieldConstraints) {
				ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}
			if(rules.AllRulesAreObeyed && level>=ValidationLevel.AllBusinessRules) {
				ValidateChildren(rules, level);
			}
			return rules.GetBrokenRules();
		}
        /// <summary>
        /// Empty hook that subclasses override to add child rules to the shared collection.
        /// </summary>
        protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level) {
        }

        //
        //Deactivate
        //
        
        [Remoteable]        
        public virtual BusinessRuleCollection GrantDeactivate(IActor actor) {
        	//Sets permissions + calls functions specified in descriptor's AllowDelete property
			BusinessRuleCollection rules=SecurityUtil.CheckDeletePermission(actor, this, "Territories_Deactivate");
			return rules.GetBrokenRules();
		}

        [Remoteable]
		[OptimisticConcurrencyControl]
		[LogTransaction] 
		[TransactionRequired] 
        public virtual void Deactivate(IActor actor, bool enforceSecurityChecks) {

			SecurityUtil.EnforceRules(enforceSecurityChecks, GrantDeactivate, actor);

			// Throws InvalidOperationException when there is no primary key value, since the
			// update below targets one row by its key.
			if(GetPrimaryKeyValue()==null)
				throw new System.InvalidOperationException("ID is not set.");
			// A soft delete: the row stays and only the status column is written.
			_Status=RecordStatus.Deactivated;
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
        }
        
        
        [Remoteable]
        public virtual bool IsCurrentVersion() {
            // LockUtil.IsCurrent performs the version comparison.
            return LockUtil.IsCurrent(this);
        }

    }
}
