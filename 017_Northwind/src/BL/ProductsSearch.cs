/*
 * Builds the search engine used to find active product rows that the requesting actor may read.
 * Category and supplier tables are joined under the aliases "parentCategoryid" and
 * "parentSupplierid", so their name columns can be searched and shown in place of the raw
 * foreign-key values. The product key column is offered only to actors holding
 * "Products_SearchByPk", while the other product columns are always searchable and displayed. When
 * the descriptor defines a subtype property, that column is added to the query as well.
 */
using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// ProductsMeta search.
    /// </summary>
    [Serializable]
    public class ProductsSearch: SearchEngineBuilderBase<ProductsMeta>
    {
        /// <summary>
        /// AccessFilterOptions used to control access to search data.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region MessageSource
        /// <summary>
        /// Specifies a method of getting a text source.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource
        {
            // Each read of this property returns a new initializer that wraps
            // MessageHelper.EnsureInstance.
            get { return new TextSourceInitializer(MessageHelper.EnsureInstance); }
        }
        #endregion

        /// <summary>
        /// Initializes the search engine.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            #region Search definition
            // The alias strings here must equal the aliases given to the relation clones below;
            // otherwise the parent columns used later would name tables that the search does not
            // join.
            CategoriesMeta parentCategoryTable = new CategoriesMeta("parentCategoryid", true);
            SuppliersMeta parentSupplierTable = new SuppliersMeta("parentSupplierid", true);
            
            SearchEngine searchEngine = new SearchEngine(Table);
            // The foreign-key relations are cloned with the same aliases and the same true flag as
            // the parent meta instances above. This is what links parentCategoryTable and
            // parentSupplierTable to the product table in this search.
            searchEngine.Relations.Add(Table.FK_Categoryid.Clone(null, false, "parentCategoryid", true));
            searchEngine.Relations.Add(Table.FK_Supplierid.Clone(null, false, "parentSupplierid", true));
            
            //Base table must meet the following criterium:
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            // The access filter is added after the Active-status filter, for Read mode, with
            // RowLevelSecurityOptions set to None.
            SecurityUtil.ApplyAccessFilterToSearchEngine(ProductsDescriptor.Instance, Table, actorRequestingData, searchEngine, AccessMode.Read, RowLevelSecurityOptions);

            //Mark searchEngine's search fields (they can be used in filtering).
            if (actorRequestingData.HasPermission("Products_SearchByPk")) searchEngine.SearchFields.Add(Table.Productid, GetFieldCaption(Table.Productid));
            searchEngine.SearchFields.Add(Table.Productname, GetFieldCaption(Table.Productname));
            searchEngine.SearchFields.Add(Table.Quantityperunit, GetFieldCaption(Table.Quantityperunit));
            searchEngine.SearchFields.Add(Table.Unitprice, GetFieldCaption(Table.Unitprice));
            searchEngine.SearchFields.Add(Table.Unitsinstock, GetFieldCaption(Table.Unitsinstock));
            searchEngine.SearchFields.Add(Table.Unitsonorder, GetFieldCaption(Table.Unitsonorder));
            searchEngine.SearchFields.Add(Table.Reorderlevel, GetFieldCaption(Table.Reorderlevel));
            searchEngine.SearchFields.Add(Table.Discontinued, GetFieldCaption(Table.Discontinued));
            searchEngine.SearchFields.Add(Table.Status, GetFieldCaption(Table.Status));
            
            // The category name is searched, but it is labeled with the caption of the product's
            // Categoryid column. A CategoriesLookup is attached to the field.
            searchEngine.SearchFields.Add(
                new SearchField(
                    parentCategoryTable.Categoryname,
                    GetFieldCaption(Table.Categoryid),
                    new CategoriesLookup()
                )
            );
            // This mirrors the category field: the supplier's Companyname is searched under the
            // Supplierid caption, with a SuppliersLookup attached.
            searchEngine.SearchFields.Add(
                new SearchField(
                    parentSupplierTable.Companyname,
                    GetFieldCaption(Table.Supplierid),
                    new SuppliersLookup()
                )
            );

            //Mark searchEngine's display fields (they can be shown in results, and are always included in query).
            if (actorRequestingData.HasPermission("Products_SearchByPk")) searchEngine.DisplayFields.Add(Table.Productid, GetFieldCaption(Table.Productid));
            // The display fields repeat the product columns of the search fields in the same
            // order.
            searchEngine.DisplayFields.Add(Table.Productname, GetFieldCaption(Table.Productname));
            searchEngine.DisplayFields.Add(Table.Quantityperunit, GetFieldCaption(Table.Quantityperunit));
            searchEngine.DisplayFields.Add(Table.Unitprice, GetFieldCaption(Table.Unitprice));
            searchEngine.DisplayFields.Add(Table.Unitsinstock, GetFieldCaption(Table.Unitsinstock));
            searchEngine.DisplayFields.Add(Table.Unitsonorder, GetFieldCaption(Table.Unitsonorder));
            searchEngine.DisplayFields.Add(Table.Reorderlevel, GetFieldCaption(Table.Reorderlevel));
            searchEngine.DisplayFields.Add(Table.Discontinued, GetFieldCaption(Table.Discontinued));
            searchEngine.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
            
            // The displayed category column is the Categories descriptor's default property when
            // one is set. When DefaultPropertyName is null or empty, Categoryname is used instead.
            IDbColumn searchColumnForParentCategoryTable = (string.IsNullOrEmpty(CategoriesDescriptor.Instance.Fields.DefaultPropertyName) ? parentCategoryTable.Categoryname : parentCategoryTable.Columns.GetByPropertyName(CategoriesDescriptor.Instance.Fields.DefaultPropertyName));
            searchEngine.DisplayFields.Add(searchColumnForParentCategoryTable, GetFieldCaption(Table.Categoryid));
            // This follows the same rule for suppliers: the default property when set, otherwise
            // Companyname. The result is shown under the Supplierid caption.
            IDbColumn searchColumnForParentSupplierTable = (string.IsNullOrEmpty(SuppliersDescriptor.Instance.Fields.DefaultPropertyName) ? parentSupplierTable.Companyname : parentSupplierTable.Columns.GetByPropertyName(SuppliersDescriptor.Instance.Fields.DefaultPropertyName));
            searchEngine.DisplayFields.Add(searchColumnForParentSupplierTable, GetFieldCaption(Table.Supplierid));

            //Make sure type of instance is included in query.
            if (ProductsDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
            {
                // This lookup runs only when a subtype property name exists, because the null
                // check above skips it otherwise.
                IDbColumn typeColumn = Table.Columns.GetByPropertyName(ProductsDescriptor.Instance.Fields.SubtypeIdPropertyName);
                // The type column is added with a null caption and a true flag.
                searchEngine.DisplayFields.Add(typeColumn , null, true);
            }
            #endregion

            // A new engine is built on every call, so each caller receives its own instance.
            return searchEngine;
            
            
        }

    }
}
