/*
 * Builds the one shared descriptor for Orders business objects. The static Instance field is set
 * once by CreateInstance, which copies the entity descriptor and then adds permission names, a
 * single child-collection adapter for order details, an empty complex-property list and a
 * pessimistic lock mode. Every OrdersDescriptor built through the public constructor passes that
 * same Instance to the base wrapper, so all of them share one configured descriptor.
 */
using System.Collections.Generic;
using PostSharp;
using PostSharp.Extensibility;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Provides metainformation about business entity class Orders.
    /// </summary>
    [DescriptorWrapper(typeof(OrdersEntityDescriptor))]
    public sealed class OrdersDescriptor: BusinessObjectDescriptorWrapper
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly IBusinessObjectDescriptor Instance = CreateInstance();

        private static IBusinessObjectDescriptor CreateInstance()
        {
            #region Complete descriptor
            BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
            // The copy runs before the assignments below, so those values are set on top of the
            // copied entity metadata.
            descriptor.CopyFrom(OrdersEntityDescriptor.Instance);

            #region Security
            // Each permission is a name string made of "Orders_" plus an action. The delete
            // permission is named "Orders_Deactivate", and the two UI permissions use an
            // "Orders_UI" prefix.
            descriptor.ReadPermission = "Orders_Read";
            descriptor.ReadUnitPermission = "Orders_ReadUnit";
            descriptor.ReadChildUnitPermission = "Orders_ReadChildUnit";
            descriptor.ReadAllPermission = "Orders_ReadAll";
            descriptor.ReadUnassignedPermission = "Orders_ReadUnassigned";
            descriptor.CreatePermission = "Orders_Create";
            descriptor.UpdatePermission = "Orders_Update";
            descriptor.DeletePermission = "Orders_Deactivate";
            descriptor.AssignOwnerPermission = "Orders_AssignOwner";
            descriptor.AssignChildUnitPermission = "Orders_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Orders_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Orders_AssignAnyTeam";
            descriptor.ViewPkPermission = "Orders_UI_ViewPk";
            descriptor.UserInterfacePermission = "Orders_UI"; 
            #endregion

            #region Children
            // The list is given to the descriptor before it is filled. The Add calls below change
            // that same list object, so the descriptor sees the adapter that is added.
            List<IChildrenAdapter> OrdersChildren = new List<IChildrenAdapter>();
            descriptor.Children = OrdersChildren;

            #region OrderDetailsChildren
            // The adapter ties Orders to OrderDetailsEntity through FK_Orderid, which is read from
            // a new OrderDetailsMeta each time that delegate runs. The other delegates forward
            // fetch, ensure, save, validate and new-child calls to the matching Orders methods,
            // and the last argument is null.
            OrdersChildren.Add(new ChildrenAdapter<Orders, OrderDetailsEntity>(
                "OrderDetailsChildren",
                delegate() { return new OrderDetailsMeta().FK_Orderid; },
                delegate(Orders ent) { return ent.OrderDetailsChildren; },
                delegate(Orders ent) { ent.FetchOrderDetailsChildren(); },
                delegate(Orders ent) { ent.EnsureOrderDetailsChildren(); },
                delegate(Orders ent) { ent.EnsureAllParentsForOrderDetailsChildren(); },
                delegate(Orders ent, DbRelation[] relationsToOtherParents) { ent.EnsureParentsForOrderDetailsChildren(relationsToOtherParents); },
                delegate(Orders ent) { ent.SaveOrderDetailsChildren(); },
                delegate(Orders ent, ValidationLevel validationLevel) { return ent.ValidateOrderDetailsChildren(validationLevel); },
                delegate(Orders ent) { return ent.NewOrderDetailsChild(); },
                null
            )); 
            #endregion
            #endregion

            // An empty list is assigned rather than null, because Orders has no complex
            // properties.
            descriptor.ComplexProperties = new List<IComplexPropertyAdapter>();

            descriptor.PessimisticLockMode = LockMode.UseLock;
            #endregion

            return descriptor;
        }

        /// <summary>
        /// Default constructor. Creates unique instance of the current class that corresponds to this business object type.
        /// </summary>
        public OrdersDescriptor()
            : base(Instance)
        {
        }
    }
}
