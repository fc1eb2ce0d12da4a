/*
 * Wraps the order entity as a business object that adds permission-checked fetch, save and
 * deactivation, validation and handling of its order-detail children. Fetch loads the row through
 * a data access object and, if the detail level asks, the children. Save writes the row and then
 * the children, passing the child IDs remembered at the last fetch or save so that children no
 * longer in the list can get Deactivated status. Children load lazily, and one connection provider
 * is cached in a field that is not serialized and is rebuilt when it is missing or disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using RentaRel.Core;
using RentaRel.BusinessLayer;

using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;

using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable]
	public class Orders: OrdersEntity, IBusinessObject
	{
		/// <summary>
		/// Not serialized, so after deserialization this is null and _ConnectionProvider creates a
		/// new provider on first use.
		/// </summary>
		[NonSerialized]
		private IConnectionProvider conn = null;

		protected internal Orders(): base()
		{
			// A new order starts Active; the Deactivate method is the only code here that changes
			// this status.
			_Status = RecordStatus.Active;
		}


		protected internal Orders(System.Globalization.CultureInfo messageSourceCulture): this()
		{
			// A null culture leaves the shared MessageSource culture as it was.
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}


		/// <summary>
		/// Builds from an existing entity through the base constructor. It does not chain to
		/// this(), so _Status is not set to Active here.
		/// </summary>
		protected internal Orders(OrdersEntity entity,
			System.Globalization.CultureInfo messageSourceCulture): base(entity)
		{
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}

		public virtual IBusinessObjectDescriptor GetDescriptor()
		{
			return OrdersDescriptor.Instance;
		}


		IEntity IBusinessObject.GetSavedVersion()
		{
			return OrmUtil.FetchEntity<OrdersEntity>(Orderid);
		}

		// ----------------- Implementation of IBusinessObject ----------------- 

		#region Database connection provider
		
		protected virtual IConnectionProvider _ConnectionProvider
		{
			get
			{
				// A provider is created on first access and again after disposal, so callers
				// always receive one that is not disposed.
				if (conn == null || conn.IsDisposed) conn = ((IDbTable)Table).Catalog.CreateConnectionProvider();
				return conn;
			}
		}

		#endregion

		#region Permission assignment methods

		[Remoteable]
		public virtual BusinessRuleCollection GrantFetch(IActor actor)
		{
			return SecurityUtil.CheckReadPermission(actor, this, "Orders_Read").GetBrokenRules();
		}

		#endregion


		#region Self fetch

		[Remoteable]
		public virtual bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks)
		{
			// When enforceSecurityChecks is set, the broken rules returned by GrantFetch for the
			// actor are enforced before any database read.
			SecurityUtil.EnforceRules(enforceSecurityChecks, new Function<BusinessRuleCollection, IActor>(GrantFetch), actionInitiator);

			var parentDefaults = detailLevel.PartialParentsSpecified ? OrmUtil.GetDefaultFieldsForAllParents(this): null;
			
			// SelectOne reports whether the row was found and loads parent rows too when the
			// detail level includes parents.
			bool fetchResult = DAL.GetDao(this, _ConnectionProvider).SelectOne(detailLevel.IncludesParents);

			if (fetchResult)
			{
				// Children are fetched only when the order row itself was found.
				if (detailLevel.IncludesChildren)
				{
					FetchChildren();
				}
			}

			return fetchResult;
		}

		#endregion


		#region Children fetch methods/properties

		protected virtual void FetchChildren()
		{
			FetchOrderDetailsChildren();
		}


		#endregion


		#region Ensuring of parents

		public virtual void EnsureParents(params DbRelation[] parentsToFetch)
		{
			// An empty argument list is a no-op rather than a call into OrmUtil.
			if (parentsToFetch.Length > 0) OrmUtil.EnsureParents(this, parentsToFetch);
		}

		/// <summary>
		/// Ensures that all parents of this table are loaded.
		/// </summary>
		public virtual void EnsureAllParents()
		{
			OrmUtil.EnsureParents(this, Table.ForeignKeys);
		}

		#endregion



		#region Self save
		
		[Remoteable]
		public virtual BusinessRuleCollection GrantSave(IActor actor)
		{
			return SecurityUtil.CheckSavePermission(actor, this, "Orders_Save").GetBrokenRules();
		}

		
		[Remoteable, TransactionRequired, OptimisticConcurrencyControl, LogTransaction]
		public virtual void Save(IActor actionInitiator, bool enforceSecurityChecks)
		{
			// The order matters: the permission check runs first, then the order row is saved,
			// then its children, all under the attributes' transaction.
			SecurityUtil.EnforceRules(enforceSecurityChecks, new Function<BusinessRuleCollection, IActor>(GrantSave), actionInitiator);
			var dao = DAL.GetDao(this, _ConnectionProvider);
			dao.Save();
			SaveOrderDetailsChildren();
		}
	

		#endregion


		#region Rule management methods


		[Remoteable]
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			BusinessRuleCollection rules = base.Validate(level);
			
			// The first pass checks children only with rules that need no database access, and
			// only when the order's own fields passed.
			if (rules.AllRulesAreObeyed && level > ValidationLevel.BasicFieldConstraints)
			{
				//--- Constraints on primitive fields were OK, now check more complex business rules on related objects
				ValidateChildren(rules, ValidationLevel.RulesThatDontRequireDatabaseAccess);
			}

			// The full-level child check runs only if every earlier rule held, which avoids
			// database work on data already known to be invalid.
			if (rules.AllRulesAreObeyed && level >= ValidationLevel.AllBusinessRules)
			{
				ValidateChildren(rules, level);
			}

			return rules.GetBrokenRules();
		}

		protected virtual void ValidateChildren(BusinessRuleCollection rules, ValidationLevel level)
		{
			rules.Add(ValidateOrderDetailsChildren(level));
		}

		#endregion

		[Remoteable]
		public virtual BusinessRuleCollection GrantDeactivate(IActor actor)
		{
			return SecurityUtil.CheckDeletePermission(actor, this, "Orders_Deactivate").GetBrokenRules();
		}

		[Remoteable, TransactionRequired, OptimisticConcurrencyControl, LogTransaction]
		public virtual void Deactivate(IActor actor, bool enforceSecurityChecks)
		{

			SecurityUtil.EnforceRules(enforceSecurityChecks, new Function<BusinessRuleCollection, IActor>(GrantDeactivate), actor);

			// Deactivation is a soft delete. Only the status column is written, so an order that
			// was never saved is refused.
			if (GetPrimaryKeyValue() == null) throw new InvalidOperationException("ID is not set.");

			_Status = RecordStatus.Deactivated;
			DAL.GetDao(this, _ConnectionProvider).UpdateOne(Table.Status);
		}

		[Remoteable]
		public virtual bool IsCurrentVersion()
		{
			bool result = LockUtil.IsCurrent(this);
			return result;
		}

		#region Lazy fetch of children entities

		List<OrderDetailsEntity> orderDetailsChildren = new List<OrderDetailsEntity>();
		
		public List<OrderDetailsEntity> OrderDetailsChildren
		{
			get { return orderDetailsChildren; }
			private set { orderDetailsChildren = value; }			
		}


		bool isOrderDetailsChildrenFetched = false;

		public virtual bool IsOrderDetailsChildrenFetched()
		{
			return isOrderDetailsChildrenFetched;
		}

		/// <summary>
		/// Starts empty, so saving a new order passes no old child IDs.
		/// </summary>
		int[] oldOrderDetailsChildrenIDs = new int[0];

		protected virtual void SetOldOrderDetailsChildrenIDs()
		{
			// Takes a snapshot of the current child IDs. SaveOrderDetailsChildren compares against
			// it later.
			oldOrderDetailsChildrenIDs = ArrayUtil.ToArray<int, OrderDetailsEntity>(OrderDetailsChildren, child => child.Id);
		}

		[Remoteable]
		public virtual void FetchOrderDetailsChildren()
		{
			var dao = DAL.GetDao(this, _ConnectionProvider);
			var orderByDbColumn = OrderDetailsMeta.Instance.Columns.GetByPropertyName(OrderDetailsEntityDescriptor.Instance.Fields.OrderByPropertyName);
			// Every foreign key of the detail table except the one to this order, so the
			// children's other parents load in the same query.
			var relationsToOtherParents = ArrayUtil.Except<DbRelation>(OrderDetailsMeta.Instance.ForeignKeys,
				OrderDetailsMeta.Instance.FK_Orderid);

			// Loads only Active children, sorted by the column mapped from the descriptor's
			// order-by property. The whole list is replaced, so any unsaved edits in it are lost.
			OrderDetailsChildren = dao.FetchChildrenWithParents<List<OrderDetailsEntity>>(OrderDetailsMeta.Instance.FK_Orderid, orderByDbColumn, 
				OrderDetailsMeta.Instance.Status, RecordStatus.Active, relationsToOtherParents);

			OrderDetailsChildren.SetParents(OrderDetailsMeta.Instance.FK_Orderid, this, true);

			SetOldOrderDetailsChildrenIDs();
			// The flag is set only after the list and the ID snapshot are in place.
			isOrderDetailsChildrenFetched = true;
		}

		#endregion



		#region Ensuring of children


		public void EnsureOrderDetailsChildren()
		{	
			// New orders have no stored children, so nothing is fetched. A fetched list is never
			// reloaded here.
			if (IsNew == false && IsOrderDetailsChildrenFetched() == false) FetchOrderDetailsChildren();

		}

		#endregion



		#region Ensuring of all parents for children

		/// <summary>
		/// Ensures that all parents for children of this table are loaded.
		/// </summary>
		public virtual void EnsureAllParentsForOrderDetailsChildren()
		{
			// Keeps the relations whose first child column is not Orderid, which excludes the link
			// back to this order.
			var relationsToOtherParents = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(OrderDetailsMeta.Instance.ForeignKeys,
				fk => fk.ChildForeignKey[0].PropertyName != OrderDetailsMeta.Instance.Orderid.PropertyName);

			EnsureParentsForOrderDetailsChildren(relationsToOtherParents.ToArray());
		}

		/// <summary>
		/// Ensures that parents for children are loaded.
		/// </summary>
		public virtual void EnsureParentsForOrderDetailsChildren(params DbRelation[] relationsToOtherParents)
		{
			if(relationsToOtherParents.Length > 0) OrmUtil.EnsureParentsForCollection(OrderDetailsChildren, relationsToOtherParents);
		}


		#endregion

		#region Override saving

		[Remoteable, TransactionRequired]
		public virtual void SaveOrderDetailsChildren()
		{
			OrderDetailsChildren.SetParents(OrderDetailsMeta.Instance.FK_Orderid, this, true);//ustawia ojca na wszystkich dzieciach dla zapisu
			var dao = DAL.GetDao<OrderDetailsEntity>(_ConnectionProvider);
			
			dao.SaveCollection(OrderDetailsChildren);

			// Children whose IDs are in the snapshot but are no longer in the list are passed here
			// with Deactivated status. For example, with a snapshot of 1, 2, 3 and a list holding
			// 1 and 3, child 2 is updated.
			dao.UpdateEntitiesRemovedFromCollection(OrderDetailsChildren, oldOrderDetailsChildrenIDs, OrderDetailsMeta.Instance.Status, RecordStatus.Deactivated);

			SetOldOrderDetailsChildrenIDs();//keeps track of deleted children
		}

		#endregion


		#region Children validation methods

		[Remoteable]
		public virtual BusinessRuleCollection ValidateOrderDetailsChildren(ValidationLevel level)
		{
			BusinessRuleCollection result = new BusinessRuleCollection();

			// Every child must implement ISelfValidatingObject, or the cast throws.
			foreach(IDataObject child in OrderDetailsChildren) result.Add(((ISelfValidatingObject)child).Validate(level));

			return result.GetBrokenRules();
		}

		#endregion
		#region Methods for creation and assignment of new children

		public virtual OrderDetailsEntity NewOrderDetailsChild()
		{
			OrderDetailsEntity child = new OrderDetailsEntity(MessageSource.CurrentCulture);
			// Null checks are off, so the child can be built field by field without failing.
			child.NullCheckEnabled = false;
			child.Status = RecordStatus.Active;
			// The ID is negative and is derived from the current children's IDs, which keeps
			// unsaved children apart from stored ones.
			child.Id = ArrayUtil.NextNegativeId<OrderDetailsEntity>(OrderDetailsChildren, item => item.Id);

			// The child is linked to this order but not added to OrderDetailsChildren; the caller
			// must add it, or Save will not store it.
			child.SetParent(child.Table.FK_Orderid, this);
			return child;
		}

		#endregion



	}
}
