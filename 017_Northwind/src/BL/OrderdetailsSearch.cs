/*
 * Builds the full search screen for order details, joining each row to its order and its product.
 * Only Active rows are returned, and the read access filter for the requesting actor is applied to
 * the same engine. The search and display lists carry the same fields in the same order: price,
 * quantity, discount, status, and the primary key when the actor holds OrderDetails_SearchByPk.
 * They also hold the four created/updated audit columns and one column from each parent. A subtype
 * column is appended to the display when the descriptor names one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Northwind.ORM;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.BL
{
    [Serializable]
    public class OrderDetailsSearch : SearchEngineBuilderBase<OrderDetailsMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            // The aliases here must match those passed to the cloned foreign keys below, so that
            // columns read from ordersTable and productsTable refer to the joined rows.
            OrdersMeta ordersTable = new OrdersMeta("parentOrderid", true);
            ProductsMeta productsTable = new ProductsMeta("parentProductid", true);

            SearchEngine engine = new SearchEngine(this.Table);
            engine.Relations.Add(this.Table.FK_Orderid.Clone(null, false, "parentOrderid", true));
            engine.Relations.Add(this.Table.FK_Productid.Clone(null, false, "parentProductid", true));
            // The status condition is added after both joins and before the access filter.
            engine.Filter.And(this.Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(OrderDetailsDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            engine.SearchFields.Add(this.Table.Unitprice, GetFieldCaption(this.Table.Unitprice));
            engine.SearchFields.Add(this.Table.Quantity, GetFieldCaption(this.Table.Quantity));
            engine.SearchFields.Add(this.Table.Discount, GetFieldCaption(this.Table.Discount));
            engine.SearchFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
            // Id is offered only with the OrderDetails_SearchByPk permission; the display list
            // repeats this check.
            if (actorRequestingData.HasPermission("OrderDetails_SearchByPk"))
                engine.SearchFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
            engine.SearchFields.Add(this.Table.Createdby, GetFieldCaption(this.Table.Createdby));
            engine.SearchFields.Add(this.Table.Createdon, GetFieldCaption(this.Table.Createdon));
            engine.SearchFields.Add(this.Table.Updatedby, GetFieldCaption(this.Table.Updatedby));
            engine.SearchFields.Add(this.Table.Updatedon, GetFieldCaption(this.Table.Updatedon));
            // Orders are searched by Shipname and products by Productname. Each has its own lookup
            // for picking a value and is captioned with this table's foreign-key caption.
            engine.SearchFields.Add(new SearchField(ordersTable.Shipname, GetFieldCaption(this.Table.Orderid), new OrdersLookup()));
            engine.SearchFields.Add(new SearchField(productsTable.Productname, GetFieldCaption(this.Table.Productid), new ProductsLookup()));

            engine.DisplayFields.Add(this.Table.Unitprice, GetFieldCaption(this.Table.Unitprice));
            engine.DisplayFields.Add(this.Table.Quantity, GetFieldCaption(this.Table.Quantity));
            engine.DisplayFields.Add(this.Table.Discount, GetFieldCaption(this.Table.Discount));
            engine.DisplayFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
            if (actorRequestingData.HasPermission("OrderDetails_SearchByPk"))
                engine.DisplayFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
            engine.DisplayFields.Add(this.Table.Createdby, GetFieldCaption(this.Table.Createdby));
            engine.DisplayFields.Add(this.Table.Createdon, GetFieldCaption(this.Table.Createdon));
            engine.DisplayFields.Add(this.Table.Updatedby, GetFieldCaption(this.Table.Updatedby));
            engine.DisplayFields.Add(this.Table.Updatedon, GetFieldCaption(this.Table.Updatedon));
            // Shows the order's default property column, or Shipname when the Orders descriptor
            // names none; the product column below does the same with Productname.
            IDbColumn parentOrdersDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)OrdersDescriptor.Instance).Fields.DefaultPropertyName) ? ordersTable.Shipname : ordersTable.Columns.GetByPropertyName(((IDataObjectDescriptor)OrdersDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(parentOrdersDefaultColumn, GetFieldCaption(this.Table.Orderid));
            IDbColumn parentProductsDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)ProductsDescriptor.Instance).Fields.DefaultPropertyName) ? productsTable.Productname : productsTable.Columns.GetByPropertyName(((IDataObjectDescriptor)ProductsDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(parentProductsDefaultColumn, GetFieldCaption(this.Table.Productid));

            // The subtype column is added only when the descriptor names a subtype property; it
            // goes in with a null caption and the true flag.
            if (((IDataObjectDescriptor)OrderDetailsDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn subtypeColumn = this.Table.Columns.GetByPropertyName(((IDataObjectDescriptor)OrderDetailsDescriptor.Instance).Fields.SubtypeIdPropertyName);
                engine.DisplayFields.Add(subtypeColumn, null, true);
            }

            return engine;
        }
    }

}
