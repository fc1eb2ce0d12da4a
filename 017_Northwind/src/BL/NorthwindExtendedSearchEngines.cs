using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;
using Northwind.BL;

namespace Northwind.BL
{
/// <summary>
/// Search engine that can be used for displaying data in lookup fields.
/// </summary>
[Serializable]
public class ShippersLookup: SearchEngineBuilderBase<ShippersMeta>
{
	/// <summary>
	/// This is the public, static, readonly options object handed to the access filter. Callers can
	/// read it to learn how shippers are filtered.
	/// </summary>
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	/// <summary>
	/// Captions from GetFieldCaption depend on MessageHelper.EnsureInstance being supplied as the
	/// text source. Each builder repeats this so that captions resolve for its own meta type.
	/// </summary>
	protected override SearchEngineBuilderBase<ShippersMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<ShippersMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		SearchEngine cr = new SearchEngine(Table);
		// Only rows with status 1 are offered. Row-level access rules are combined with this
		// filter, so the result is active rows that the actor may read.
		cr.Filter.And(Table.Status, RecordStatus.Active);
		// Row-level access is applied for reading with the class's RowLevelSecurityOptions.
		// Changing that public field changes which shippers every caller of this lookup can see.
		SecurityUtil.ApplyAccessFilterToSearchEngine(ShippersDescriptor.Instance, Table, actorRequestingData, cr, AccessMode.Read, RowLevelSecurityOptions);
		// Lookups show and search a single column: the entity's configured default property if one
		// is set, otherwise the company name. A non-empty name that matches no column is passed on
		// as whatever GetByPropertyName returns.
		IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(ShippersEntityDescriptor.Instance.Fields.DefaultPropertyName)
				? Table.Companyname : Table.Columns.GetByPropertyName(ShippersEntityDescriptor.Instance.Fields.DefaultPropertyName);
		cr.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		cr.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for searching data.
/// </summary>
[Serializable]
public class ShippersSearch: SearchEngineBuilderBase<ShippersMeta>
{
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<ShippersMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<ShippersMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		SearchEngine cr = new SearchEngine(Table);
		cr.Filter.And(Table.Status, RecordStatus.Active);
		SecurityUtil.ApplyAccessFilterToSearchEngine(ShippersDescriptor.Instance, Table, actorRequestingData, cr, AccessMode.Read, RowLevelSecurityOptions);
		cr.SearchFields.Add(Table.Companyname, GetFieldCaption(Table.Companyname));
		cr.SearchFields.Add(Table.Phone, GetFieldCaption(Table.Phone));
		// The shipper id column is shown only to actors holding the "Shippers_SearchByPk"
		// permission. Everyone else can still search by company name and phone, but never sees the
		// key.
		if (actorRequestingData.HasPermission("Shippers_SearchByPk"))
			cr.DisplayFields.Add(Table.Shipperid, GetFieldCaption(Table.Shipperid));
		cr.DisplayFields.Add(Table.Companyname, GetFieldCaption(Table.Companyname));
		cr.DisplayFields.Add(Table.Phone, GetFieldCaption(Table.Phone));
		cr.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
		// A subtype id column is added only when the descriptor declares a subtype property. With
		// a null name, nothing is added.
		if ((ShippersDescriptor.Instance as IDataObjectDescriptor).Fields.SubtypeIdPropertyName != null)
		{
			IDbColumn subtypeIdColumn = Table.Columns.GetByPropertyName((ShippersDescriptor.Instance as IDataObjectDescriptor).Fields.SubtypeIdPropertyName);
			// The subtype column is added with no caption and a true flag, unlike the captioned
			// columns above.
			cr.DisplayFields.Add(subtypeIdColumn, null, true);
		}
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for displaying data in lookup fields.
/// </summary>
[Serializable]
public class OrderSubtotalsLookup: SearchEngineBuilderBase<OrderSubtotalsMeta>
{
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<OrderSubtotalsMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<OrderSubtotalsMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		// Order subtotals have no status filter and no row-level access filter, so every row is
		// searchable here.
		SearchEngine cr = new SearchEngine(Table);
		IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(OrderSubtotalsEntityDescriptor.Instance.Fields.DefaultPropertyName)
				? Table.Orderid : Table.Columns.GetByPropertyName(OrderSubtotalsEntityDescriptor.Instance.Fields.DefaultPropertyName);
		cr.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		cr.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for searching data.
/// </summary>
[Serializable]
public class OrderSubtotalsSearch: SearchEngineBuilderBase<OrderSubtotalsMeta>
{
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<OrderSubtotalsMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<OrderSubtotalsMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		// No search fields are added, so this engine only lists order id and subtotal, with no
		// text criteria. It also has no status or access filter.
		SearchEngine cr = new SearchEngine(Table);
		cr.DisplayFields.Add(Table.Orderid, GetFieldCaption(Table.Orderid));
		cr.DisplayFields.Add(Table.Subtotal, GetFieldCaption(Table.Subtotal));
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for displaying data in lookup fields.
/// </summary>
[Serializable]
public class AlphabeticalListOfProductsLookup: SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>
{
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		SearchEngine cr = new SearchEngine(Table);
		// Products are limited to status 1, but no row-level access filter is applied to them.
		cr.Filter.And(Table.Status, RecordStatus.Active);
		// If no default property name is configured, the product id is used as the column that is
		// searched and shown.
		IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(AlphabeticalListOfProductsEntityDescriptor.Instance.Fields.DefaultPropertyName)
				? Table.Productid : Table.Columns.GetByPropertyName(AlphabeticalListOfProductsEntityDescriptor.Instance.Fields.DefaultPropertyName);
		cr.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		cr.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for searching data.
/// </summary>
[Serializable]
public class AlphabeticalListOfProductsSearch: SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>
{
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<AlphabeticalListOfProductsMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		// Products can be searched by name, quantity per unit and category name. Ids, prices and
		// stock levels are display-only.
		SearchEngine cr = new SearchEngine(Table);
		cr.Filter.And(Table.Status, RecordStatus.Active);
		cr.SearchFields.Add(Table.Productname, GetFieldCaption(Table.Productname));
		cr.SearchFields.Add(Table.Quantityperunit, GetFieldCaption(Table.Quantityperunit));
		cr.SearchFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
		cr.DisplayFields.Add(Table.Productid, GetFieldCaption(Table.Productid));
		cr.DisplayFields.Add(Table.Productname, GetFieldCaption(Table.Productname));
		cr.DisplayFields.Add(Table.Supplierid, GetFieldCaption(Table.Supplierid));
		cr.DisplayFields.Add(Table.Categoryid, GetFieldCaption(Table.Categoryid));
		cr.DisplayFields.Add(Table.Quantityperunit, GetFieldCaption(Table.Quantityperunit));
		cr.DisplayFields.Add(Table.Unitprice, GetFieldCaption(Table.Unitprice));
		cr.DisplayFields.Add(Table.Unitsinstock, GetFieldCaption(Table.Unitsinstock));
		cr.DisplayFields.Add(Table.Unitsonorder, GetFieldCaption(Table.Unitsonorder));
		cr.DisplayFields.Add(Table.Reorderlevel, GetFieldCaption(Table.Reorderlevel));
		cr.DisplayFields.Add(Table.Discontinued, GetFieldCaption(Table.Discontinued));
		cr.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
		cr.DisplayFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
		return cr;
	}
}

/// <summary>
/// Search engine that can be used for displaying data in lookup fields.
/// </summary>
[Serializable]
public class SuppliersLookup: SearchEngineBuilderBase<SuppliersMeta>
{
	/// <summary>
	/// No row-level options are set; the access mode passed below is Read, as in the other
	/// builders.
	/// </summary>
	public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	protected override SearchEngineBuilderBase<SuppliersMeta>.TextSourceInitializer EnsureMessageSource { get { return new SearchEngineBuilderBase<SuppliersMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); } }
	/// <summary>
	/// Creates a new instance of SearchEngine containing search engine definition.
	/// </summary>
	public override RentaRel.BusinessLayer.ISearchEngine CreateSearchEngine(IActor actorRequestingData)
	{
		SearchEngine cr = new SearchEngine(Table);
		cr.Filter.And(Table.Status, RecordStatus.Active);
		// Suppliers pass the same two filters as shippers: status 1 first, then the access rules
		// built with the options above.
		SecurityUtil.ApplyAccessFilterToSearchEngine(SuppliersDescriptor.Instance, Table, actorRequestingData, cr, AccessMode.Read, RowLevelSecurityOptions);
		IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(SuppliersEntityDescriptor.Instance.Fields.DefaultPropertyName)
				? Table.Companyname : Table.Columns.GetByPropertyName(SuppliersEntityDescriptor.Instance.Fields.DefaultPropertyName);
		cr.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		cr.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
		return cr;
	}
}

}
