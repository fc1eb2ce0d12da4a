/*
 * Builds the search engine behind the Orders filter box and search page. It joins Customers,
 * Employees and Shippers under fixed aliases, keeps only active rows, and applies the read access
 * filter for the requesting actor. It then registers search fields and display fields in the same
 * order. The order id appears in both lists only for actors holding the Orders_SearchByPk
 * permission. Each joined table adds one search field backed by its lookup builder and one display
 * column chosen from its descriptor.
 */
using System;

using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace Northwind.BL {
    [Serializable]
    // Used as a filter box and a search page to search the Orders entity.
    public class OrdersSearch : SearchEngineBuilderBase<OrdersMeta> {
        public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
        
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Each joined meta is created under the same alias as its cloned relation below, for
            // example parentCustomersid. The joined columns used later for search and display are
            // taken from these instances.
            CustomersMeta joinedCustomers = new CustomersMeta( "parentCustomersid", true );
            EmployeesMeta joinedEmployees1 = new EmployeesMeta( "parentEmployeeid", true );
            ShippersMeta joinedShippers = new ShippersMeta( "parentShipvia", true );

            // Defined by Business Layer Blueprint's Catalog (pseudo):
            SearchEngine se = new SearchEngine( Table );
            // Each foreign key is cloned under its alias rather than added directly; the three
            // calls differ only in the key and the alias string.
            se.Relations.Add( Table.FK_Customersid.Clone( null, false, "parentCustomersid", true ) );
            se.Relations.Add( Table.FK_Employeeid.Clone( null, false, "parentEmployeeid", true ) );
            se.Relations.Add( Table.FK_Shipvia.Clone( null, false, "parentShipvia", true ) );
            // Base condition: only records whose Status is Active.
            se.Filter.And( Table.Status, RecordStatus.Active );
            // Adds the row-level read restriction for actorRequestingData, using the class's
            // shared default RowLevelSecurityOptions.
            SecurityUtil.ApplyAccessFilterToSearchEngine( OrdersDescriptor.Instance, Table, actorRequestingData, se, AccessMode.Read, RowLevelSecurityOptions );
            // End of Business Layer Blueprint's Catalog
            
            // Use module specific application permission ("Orders_SearchByPk") to add field "Orderid" to search fields
            if( actorRequestingData.HasPermission( "Orders_SearchByPk" ) )
                se.SearchFields.Add( Table.Orderid, GetFieldCaption( Table.Orderid ) );
            // When the permission check above passes, Orderid precedes these plain Orders columns;
            // otherwise the list starts with Orderdate.
            se.SearchFields.Add( Table.Orderdate, GetFieldCaption( Table.Orderdate ) );
            se.SearchFields.Add( Table.Requireddate, GetFieldCaption( Table.Requireddate ) );
            se.SearchFields.Add( Table.Shippeddate, GetFieldCaption( Table.Shippeddate ) );
            se.SearchFields.Add( Table.Freight, GetFieldCaption( Table.Freight ) );
            se.SearchFields.Add( Table.Shipname, GetFieldCaption( Table.Shipname ) );
            se.SearchFields.Add( Table.Shipaddress, GetFieldCaption( Table.Shipaddress ) );
            se.SearchFields.Add( Table.Shipcity, GetFieldCaption( Table.Shipcity ) );
            se.SearchFields.Add( Table.Shipregion, GetFieldCaption( Table.Shipregion ) );
            se.SearchFields.Add( Table.Shippostalcode, GetFieldCaption( Table.Shippostalcode ) );
            se.SearchFields.Add( Table.Shipcountry, GetFieldCaption( Table.Shipcountry ) );
            se.SearchFields.Add( Table.Status, GetFieldCaption( Table.Status ) );
            se.SearchFields.Add( Table.Userid, GetFieldCaption( Table.Userid ) );
            se.SearchFields.Add( Table.Businessunitid, GetFieldCaption( Table.Businessunitid ) );
            se.SearchFields.Add( Table.Teamid, GetFieldCaption( Table.Teamid ) );
            se.SearchFields.Add( Table.Createdby, GetFieldCaption( Table.Createdby ) );
            se.SearchFields.Add( Table.Createdon, GetFieldCaption( Table.Createdon ) );
            se.SearchFields.Add( Table.Updatedby, GetFieldCaption( Table.Updatedby ) );
            se.SearchFields.Add( Table.Updatedon, GetFieldCaption( Table.Updatedon ) );
            // Foreign keys are searched through readable columns of the joined tables (company
            // name, last name) instead of the raw ids. Each is captioned with the foreign-key
            // field's caption and paired with the matching lookup builder.
            se.SearchFields.Add( new SearchField( joinedCustomers.Companyname, GetFieldCaption( Table.Customersid ), new CustomersLookup() ) );
            se.SearchFields.Add( new SearchField( joinedEmployees1.Lastname, GetFieldCaption( Table.Employeeid ), new EmployeesLookup() ) );
            se.SearchFields.Add( new SearchField( joinedShippers.Companyname, GetFieldCaption( Table.Shipvia ), new ShippersLookup() ) );

            // Use module specific application permission ("Orders_SearchByPk") to add field "Orderid" to display fields
            if( actorRequestingData.HasPermission( "Orders_SearchByPk" ) )
                se.DisplayFields.Add( Table.Orderid, GetFieldCaption( Table.Orderid ) );
            // Display fields repeat the search field list in the same order, with the same
            // permission rule for Orderid.
            se.DisplayFields.Add( Table.Orderdate, GetFieldCaption( Table.Orderdate ) );
            se.DisplayFields.Add( Table.Requireddate, GetFieldCaption( Table.Requireddate ) );
            se.DisplayFields.Add( Table.Shippeddate, GetFieldCaption( Table.Shippeddate ) );
            se.DisplayFields.Add( Table.Freight, GetFieldCaption( Table.Freight ) );
            se.DisplayFields.Add( Table.Shipname, GetFieldCaption( Table.Shipname ) );
            se.DisplayFields.Add( Table.Shipaddress, GetFieldCaption( Table.Shipaddress ) );
            se.DisplayFields.Add( Table.Shipcity, GetFieldCaption( Table.Shipcity ) );
            se.DisplayFields.Add( Table.Shipregion, GetFieldCaption( Table.Shipregion ) );
            se.DisplayFields.Add( Table.Shippostalcode, GetFieldCaption( Table.Shippostalcode ) );
            se.DisplayFields.Add( Table.Shipcountry, GetFieldCaption( Table.Shipcountry ) );
            se.DisplayFields.Add( Table.Status, GetFieldCaption( Table.Status ) );
            se.DisplayFields.Add( Table.Userid, GetFieldCaption( Table.Userid ) );
            se.DisplayFields.Add( Table.Businessunitid, GetFieldCaption( Table.Businessunitid ) );
            se.DisplayFields.Add( Table.Teamid, GetFieldCaption( Table.Teamid ) );
            se.DisplayFields.Add( Table.Createdby, GetFieldCaption( Table.Createdby ) );
            se.DisplayFields.Add( Table.Createdon, GetFieldCaption( Table.Createdon ) );
            se.DisplayFields.Add( Table.Updatedby, GetFieldCaption( Table.Updatedby ) );
            se.DisplayFields.Add( Table.Updatedon, GetFieldCaption( Table.Updatedon ) );
            // Each joined display column comes from that entity's descriptor. If its
            // DefaultPropertyName is null or empty, the hard-coded fallback is used (Companyname,
            // Lastname, Companyname); otherwise the column with that property name on the joined
            // alias is used. In both cases the caption is the foreign-key caption.
            IDbColumn column1 = string.IsNullOrEmpty( CustomersDescriptor.Instance.Fields.DefaultPropertyName ) ? joinedCustomers.Companyname : joinedCustomers.Columns.GetByPropertyName( CustomersDescriptor.Instance.Fields.DefaultPropertyName );
            se.DisplayFields.Add( column1, GetFieldCaption( Table.Customersid ) );
            IDbColumn column2 = string.IsNullOrEmpty( EmployeesDescriptor.Instance.Fields.DefaultPropertyName ) ? joinedEmployees1.Lastname : joinedEmployees1.Columns.GetByPropertyName( EmployeesDescriptor.Instance.Fields.DefaultPropertyName );
            se.DisplayFields.Add( column2, GetFieldCaption( Table.Employeeid ) );
            IDbColumn column3 = string.IsNullOrEmpty( ShippersDescriptor.Instance.Fields.DefaultPropertyName ) ? joinedShippers.Companyname : joinedShippers.Columns.GetByPropertyName( ShippersDescriptor.Instance.Fields.DefaultPropertyName );
            se.DisplayFields.Add( column3, GetFieldCaption( Table.Shipvia ) );

            // A subtype column is displayed only when the Orders descriptor names one; it is added
            // with no caption and with the extra true flag.
            if( OrdersDescriptor.Instance.Fields.SubtypeIdPropertyName != null ) {
                IDbColumn subtypeField = Table.Columns.GetByPropertyName( OrdersDescriptor.Instance.Fields.SubtypeIdPropertyName );
                se.DisplayFields.Add( subtypeField, null, true );
            }

            // A new engine is built on every call, holding the joins, base filter, access filter
            // and both field lists.
            return se;
        }

        /// <summary>
        /// Provides localized strings.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource {
            get { return MessageHelper.EnsureInstance; }
        }
    }
} // namespace
