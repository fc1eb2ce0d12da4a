using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using System;
using RentaRel.BusinessLayer;
using System.Globalization;
using System.Data;

namespace Northwind.ORM
{
  [Serializable]
  public class ProductsEntity: DataObjectBase
  {
    private static readonly Type DbTableClass = typeof(global::Northwind.ORM.ProductsMeta);
    private 
    System.Nullable<int> productid;
        
    private string productname;
        
    private 
    System.Nullable<int> supplierid;
        
    private 
    System.Nullable<int> categoryid;
        
    private string quantityperunit;
        
    private 
    System.Nullable<decimal> unitprice;
        
    private 
    System.Nullable<int> unitsinstock;
        
    private 
    System.Nullable<int> unitsonorder;
        
    private 
    System.Nullable<int> reorderlevel;
        
    private 
    System.Nullable<bool> discontinued;
        
    private 
    System.Nullable<short> status;
        
    private global::Northwind.ORM.CategoriesEntity categoriesParent;
        
    private global::Northwind.ORM.SuppliersEntity suppliersParent;
        
    protected 
    System.Nullable<int> _Productid
    {
      get
      {
        return productid;
      }
      set
      {
        // Only an Unchanged entity is promoted to Modified; entities already New, Modified or in
        // another state keep that state, and the value is stored either way.
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !productid.HasValue || value.HasValue && (value.Value != productid.Value))
            EntityState = EntityState.Modified;
        productid = value;
      }
    }
    
    protected string _Productname
    {
      get
      {
        return productname;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(value != productname)
            EntityState = EntityState.Modified;
        productname = value;
      }
    }
    
    protected string _Quantityperunit
    {
      get
      {
        return quantityperunit;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(value != quantityperunit)
            EntityState = EntityState.Modified;
        quantityperunit = value;
      }
    }
    
    protected 
    System.Nullable<decimal> _Unitprice
    {
      get
      {
        return unitprice;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !unitprice.HasValue || value.HasValue && (value.Value != unitprice.Value))
            EntityState = EntityState.Modified;
        unitprice = value;
      }
    }
    
    protected 
    System.Nullable<int> _Unitsinstock
    {
      get
      {
        return unitsinstock;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !unitsinstock.HasValue || value.HasValue && (value.Value != unitsinstock.Value))
            EntityState = EntityState.Modified;
        unitsinstock = value;
      }
    }
    
    protected 
    System.Nullable<int> _Unitsonorder
    {
      get
      {
        return unitsonorder;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !unitsonorder.HasValue || value.HasValue && (value.Value != unitsonorder.Value))
            EntityState = EntityState.Modified;
        unitsonorder = value;
      }
    }
    
    protected 
    System.Nullable<int> _Reorderlevel
    {
      get
      {
        return reorderlevel;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !reorderlevel.HasValue || value.HasValue && (value.Value != reorderlevel.Value))
            EntityState = EntityState.Modified;
        reorderlevel = value;
      }
    }
    
    protected 
    System.Nullable<bool> _Discontinued
    {
      get
      {
        return discontinued;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !discontinued.HasValue || value.HasValue && (value.Value != discontinued.Value))
            EntityState = EntityState.Modified;
        discontinued = value;
      }
    }
    
    protected 
    System.Nullable<short> _Status
    {
      get
      {
        return status;
      }
      set
      {
        if(EntityState == RentaRel.Core.EntityState.Unchanged)
          if(!value.HasValue != !status.HasValue || value.HasValue && (value.Value != status.Value))
            EntityState = EntityState.Modified;
        status = value;
      }
    }
    
    protected 
    System.Nullable<int> _Supplierid
    {
      get
      {
        return supplierid;
      }
      set
      {
        // Compared through the _Supplierid getter, not the field, so a subclass that overrides
        // nothing still sees the stored value; an equal value (5 -> 5, or null -> null) leaves
        // both the state and the cached parent untouched.
        bool changed = !value.HasValue != !_Supplierid.HasValue || value.HasValue && !(value.Value == _Supplierid.Value);
        if(changed)
        {
          if(changed && EntityState == RentaRel.Core.EntityState.Unchanged)
            EntityState = EntityState.Modified;
          
          supplierid = value;
          // Dropping the cached SuppliersParent keeps the object link from pointing at a supplier
          // whose key no longer matches the id; the next reader sees null until a parent is set
          // again.
          suppliersParent = null;
        }
      }
    }
    
    protected 
    System.Nullable<int> _Categoryid
    {
      get
      {
        return categoryid;
      }
      set
      {
        // Same rule as Supplierid: null -> 3 or 3 -> 4 counts as a change, 3 -> 3 does not, so
        // reassigning the same key keeps the loaded CategoriesParent.
        bool changed = !value.HasValue != !_Categoryid.HasValue || value.HasValue && !(value.Value == _Categoryid.Value);
        if(changed)
        {
          if(changed && EntityState == RentaRel.Core.EntityState.Unchanged)
            EntityState = EntityState.Modified;
          
          categoryid = value;
          // Clearing the cached parent here is what keeps CategoriesParent and Categoryid from
          // disagreeing after the key is edited directly.
          categoriesParent = null;
        }
      }
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    public ProductsEntity(): base(new ProductsMeta())
    {
      // With the null check off, the non-nullable getters (Productid, Discontinued, Status) return
      // 0 or false for unset fields instead of throwing.
      NullCheckEnabled = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    public ProductsEntity(CultureInfo messageSourceCulture): this()
    {
      // A null culture keeps whatever culture the message source already uses.
      if(messageSourceCulture != null)
        MessageSource.CurrentCulture = messageSourceCulture;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    protected internal ProductsEntity(ProductsMeta dbTable): base(dbTable)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    public ProductsEntity(CultureInfo messageSourceCulture, int productid): this()
    {
      // Assigning through the tracking setter, so a fresh entity built with a key behaves like any
      // other edit rather than writing the field silently.
      this._Productid = productid;
      if(messageSourceCulture != null)
        MessageSource.CurrentCulture = messageSourceCulture;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    protected internal ProductsEntity(ProductsMeta dbTable, int productid): base(dbTable)
    {
      this._Productid = productid;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    protected internal ProductsEntity(DataRow row): base(new ProductsMeta())
    {
      // A little trick to skip validation: Base constructor (above) first sets all fields to empty/initial values,
      // which are not null and can be used to skip full validation. Then virtual FromDataRow() method copies the row
      // data into those fields. Cloning values in another new object instance would be another option here.
      FromDataRow(row);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    protected internal ProductsEntity(ProductsMeta dbTable, DataRow row): base(dbTable)
    {
      // A little trick to skip validation: Base constructor (above) first sets all fields to empty/initial values,
      // which are not null and can be used to skip full validation. Then virtual FromDataRow() method copies the row
      // data into those fields. Cloning values in another new object instance would be another option here.
      FromDataRow(row);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class by copying existing one.
    /// </summary>
    /// <param name="existing">An existing instance of <see cref="ProductsEntity"/> this object should be copied from.</param>
    /// <remarks>This constructor may be useful when you need to create strongly typed entity instances inside an event
    /// handler triggered by a LINQ query providing other (iterated) entity type. One such event is Validate().</remarks>
    protected internal ProductsEntity(ProductsEntity existing): base(existing.Table)
    {
      FromExistingEntity(existing);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductsEntity"/> class.
    /// </summary>
    private ProductsEntity(IDbTable table, EntityState entityState, 
        System.Nullable<int> productid, 
        string productname, 
        System.Nullable<int> supplierid, 
        System.Nullable<int> categoryid, 
        string quantityperunit, 
        System.Nullable<decimal> unitprice, 
        System.Nullable<int> unitsinstock, 
        System.Nullable<int> unitsonorder, 
        System.Nullable<int> reorderlevel, 
        System.Nullable<bool> discontinued, 
        System.Nullable<short> status): base(table, DbTableClass, entityState)
    { 
      // Fields are written directly, bypassing the tracking setters, so the entityState passed to
      // the base constructor is kept exactly as given.
      this.productid = productid;
      this.productname = productname;
      this.supplierid = supplierid;
      this.categoryid = categoryid;
      this.quantityperunit = quantityperunit;
      this.unitprice = unitprice;
      this.unitsinstock = unitsinstock;
      this.unitsonorder = unitsonorder;
      this.reorderlevel = reorderlevel;
      this.discontinued = discontinued;
      this.status = status;
    }

    /// <summary>
    /// Returns an array containing values of all fields in the primary key, in the same order as they appear in a primary key.
    /// </summary>
    /// <returns>An array containing values of all fields in the primary key, in the same order as they appear in a primary key.</returns>
    /// <remarks>This method is typically used in the default implementation of <see cref="IEntity.GetHashCode()"/>, so
    /// if you override this method, you don't need to override <see cref="IEntity.GetHashCode()"/> as well.</remarks>
    public override object[] GetPrimaryKeyValue()
    {
      // Returns null, not an empty array, while the key is unset, so a new unsaved product has no
      // key value to hash or match on.
      if(_Productid.HasValue)
        return new object[] {_Productid.Value};
      else
        return null;
    }

    /// <summary>
    /// Copies field values from a provided <see cref="DataRow"/> and converts them to .NET types. This object instance
    /// becomes detached after calling this method, i.e. <see cref="IEntity.EntityState"/> property switches to <see cref="RentaRel.Core.EntityState.Unchanged"/>.
    /// </summary>
    /// <param name="row">A <see cref="DataRow"/> that contains data to copy from.</param>
    /// <remarks>If the row is unchanged, this method also detaches the new entity instance (EntityState is set to <see cref="RentaRel.Core.EntityState.Unchanged"/>)
    /// which means that data in the new entity instance has not been changed.</remarks>
    public override void FromDataRow(System.Data.DataRow row)
    {
      // A column missing from the row is read as a null field value here, so a row with only some
      // columns still loads.
      object val = AdoNetUtil.TryGetColumnValue(row, Table.Productid.PropertyName);
      _Productid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Productname.PropertyName);
      // DBNull becomes a null string; any other value, including an empty string, is kept as
      // converted.
      _Productname = val == DBNull.Value ? null : Convert.ToString(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Supplierid.PropertyName);
      _Supplierid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Categoryid.PropertyName);
      _Categoryid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Quantityperunit.PropertyName);
      _Quantityperunit = val == DBNull.Value ? null : Convert.ToString(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Unitprice.PropertyName);
      _Unitprice = val == DBNull.Value ? (decimal?) null : Convert.ToDecimal(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Unitsinstock.PropertyName);
      _Unitsinstock = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Unitsonorder.PropertyName);
      _Unitsonorder = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Reorderlevel.PropertyName);
      _Reorderlevel = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Discontinued.PropertyName);
      _Discontinued = val == DBNull.Value ? (bool?) null : Convert.ToBoolean(val);
      
      val = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
      _Status = val == DBNull.Value ? (short?) null : Convert.ToInt16(val);
      
      // The setters above may have marked the entity Modified; an Unchanged row resets it, while
      // Added or Modified rows leave the setter-driven state in place.
      bool unchanged = row.RowState == DataRowState.Unchanged;
      if(unchanged)
        EntityState = EntityState.Unchanged;
    }

    /// <summary>
    /// Copies field values from a provided <see cref="DataRow"/> and converts them to .NET types. This object instance
    /// becomes detached after calling this method, i.e. <see cref="IEntity.EntityState"/> property switches to <see cref="RentaRel.Core.EntityState.Unchanged"/>.
    /// </summary>
    /// <param name="row">A <see cref="DataRow"/> that contains data to copy from.</param>
    /// <param name="fieldMetaData">Meta-data for fields whose values are copied.</param>
    /// <remarks>If the row is unchanged, this method also detaches the new entity instance (EntityState is set to <see cref="RentaRel.Core.EntityState.Unchanged"/>)
    /// which means that data in the new entity instance has not been changed.</remarks>
    public override void FromDataRow(System.Data.DataRow row, IDbTable fieldMetaData)
    {
      // Columns are looked up by property name in the supplied meta-data, so a column absent from
      // fieldMetaData yields DBNull and the field is set to null.
      IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Productid.PropertyName);
      object val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Productid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Productname.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Productname = val == DBNull.Value ? null : Convert.ToString(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Supplierid.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Supplierid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Categoryid.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Categoryid = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Quantityperunit.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Quantityperunit = val == DBNull.Value ? null : Convert.ToString(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Unitprice.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Unitprice = val == DBNull.Value ? (decimal?) null : Convert.ToDecimal(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Unitsinstock.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Unitsinstock = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Unitsonorder.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Unitsonorder = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Reorderlevel.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Reorderlevel = val == DBNull.Value ? (int?) null : Convert.ToInt32(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Discontinued.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Discontinued = val == DBNull.Value ? (bool?) null : Convert.ToBoolean(val);
      
      column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
      val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value; 
      _Status = val == DBNull.Value ? (short?) null : Convert.ToInt16(val);
      
      // Same rule as the single-argument overload: only an Unchanged source row makes the entity
      // Unchanged.
      bool unchanged = row.RowState == DataRowState.Unchanged;
      if(unchanged)
        EntityState = EntityState.Unchanged;
    }
    
    /// <summary>
    /// Defines an explicit conversion of DataRow to IEntity instance.
    /// </summary>
    public static explicit operator ProductsEntity(System.Data.DataRow row)
    {
        return new ProductsEntity(row);
    }
    
    /// <summary>
    /// Returns an object array containing all field values, in the same order they appear in the table.
    /// </summary>
    /// <returns>An object array containing all field values as .NET types, in the same order they appear in the table.</returns>
    public override object[] ToObjectArray()
    {
      // Order here is the contract shared with FromObjectArray: 0 Productid, 1 Productname, 2
      // Supplierid, 3 Categoryid, 4 Quantityperunit, 5 Unitprice, 6 Unitsinstock, 7 Unitsonorder,
      // 8 Reorderlevel, 9 Discontinued, 10 Status. Unset fields appear as null, never as DBNull.
      return new object[] {
        
        _Productid.HasValue ? (int?) _Productid.Value : (int?) null,
        _Productname != null ? (string) _Productname : null,
        
        _Supplierid.HasValue ? (int?) _Supplierid.Value : (int?) null,
        
        _Categoryid.HasValue ? (int?) _Categoryid.Value : (int?) null,
        _Quantityperunit != null ? (string) _Quantityperunit : null,
        _Unitprice.HasValue ? (decimal?) _Unitprice.Value : (decimal?) null,
        
        _Unitsinstock.HasValue ? (int?) _Unitsinstock.Value : (int?) null,
        
        _Unitsonorder.HasValue ? (int?) _Unitsonorder.Value : (int?) null,
        
        _Reorderlevel.HasValue ? (int?) _Reorderlevel.Value : (int?) null,
        _Discontinued.HasValue ? (bool?) _Discontinued.Value : (bool?) null,
        _Status.HasValue ? (short?) _Status.Value : (short?) null,
      };
    }

    /// <summary>
    /// Fills all field values from the provided object array. Number and order of values in the array must match
    /// those used by ToObjectArray() method.
    /// </summary>
    /// <param name="entityValues">An object array containing all field values as .NET types, in the same order they appear in the table.</param>
    public override void FromObjectArray(object[] entityValues)
    {
      // Expects at least 11 elements in ToObjectArray order; a shorter array throws
      // IndexOutOfRangeException. Only null maps to an unset field, so a DBNull element would
      // reach Convert and throw.
      _Productid = entityValues[0] == null ? (int?) null : Convert.ToInt32(entityValues[0]);
      _Productname = entityValues[1] == null ? null : Convert.ToString(entityValues[1]);
      _Supplierid = entityValues[2] == null ? (int?) null : Convert.ToInt32(entityValues[2]);
      _Categoryid = entityValues[3] == null ? (int?) null : Convert.ToInt32(entityValues[3]);
      _Quantityperunit = entityValues[4] == null ? null : Convert.ToString(entityValues[4]);
      _Unitprice = entityValues[5] == null ? (decimal?) null : Convert.ToDecimal(entityValues[5]);
      _Unitsinstock = entityValues[6] == null ? (int?) null : Convert.ToInt32(entityValues[6]);
      _Unitsonorder = entityValues[7] == null ? (int?) null : Convert.ToInt32(entityValues[7]);
      // Values go through the tracking setters, so filling an Unchanged entity with differing
      // values marks it Modified.
      _Reorderlevel = entityValues[8] == null ? (int?) null : Convert.ToInt32(entityValues[8]);
      _Discontinued = entityValues[9] == null ? (bool?) null : Convert.ToBoolean(entityValues[9]);
      _Status = entityValues[10] == null ? (short?) null : Convert.ToInt16(entityValues[10]);
    }

    /// <summary>
    /// Gets an entity that's the parent of this object, as defines by provided foreign key.
    /// </summary>
    /// <param name="foreignKey">Foreign key that defines the parent entity.</param>
    /// <returns>Parent entity.</returns>
    public override IEntity GetParent(DbRelation foreignKey)
    {
      IEntity result;
      // Matching is by foreign key fields rather than by reference, so an equivalent relation
      // object built elsewhere still resolves.
      if(foreignKey.HasEqualForeignKeyFieldsAs((DbRelation) Table.FK_Categoryid))
        result = CategoriesParent;
      else if(foreignKey.HasEqualForeignKeyFieldsAs((DbRelation) Table.FK_Supplierid))
        result = SuppliersParent;
      else
        throw new Exception("Provided FK doesn't match any FK defined in the ProductsMeta class.");
      return result;
    }

    /// <summary>
    /// Sets an entity that's the parent of this object, as defines by provided foreign key.
    /// </summary>
    /// <param name="foreignKey">Foreign key that defines the parent entity.</param>
    /// <param name="entity">Parent entity to set.</param>
    public override void SetParent(DbRelation foreignKey, IEntity entity)
    {
      if(foreignKey.HasEqualForeignKeyFieldsAs((DbRelation) Table.FK_Categoryid))
        CategoriesParent = (CategoriesEntity) entity;
      else if(foreignKey.HasEqualForeignKeyFieldsAs((DbRelation) Table.FK_Supplierid))
        SuppliersParent = (SuppliersEntity) entity;
      else
        throw new Exception("Provided FK doesn't match any FK defined in the ProductsMeta class.");
      
    }
    
    /// <summary>
    /// Gets meta-data that describes the database table which stores data for ProductsEntity instances.
    /// </summary>
    public new ProductsMeta Table
    {
      get
      {
         // Assumes the base table is always a ProductsMeta, which holds for every constructor
         // taking a ProductsMeta but not necessarily for the IDbTable overloads.
         return (ProductsMeta)this._Table; 
      }
    }
    
    #region Declaration and implementation of properties and parent properties
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual int Productid
    {
      get
      {
        // An unset key reads as 0 when the null check is off, which cannot be told apart from a
        // real key of 0.
        if(!this._Productid.HasValue)
        {
          if(NullCheckEnabled)
            throw new NoNullAllowedException("ProductsEntity.get_Productid: Productid is not set yet.");
          return 0;
        }
        else
          return this._Productid.Value;
      }
      set
      {
        this._Productid = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual string Productname
    {
      get
      {
        return this._Productname;
      }
      set
      {
        this._Productname = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<int> Supplierid
    {
      get
      {
        return this._Supplierid;
      }
      set
      {
        this._Supplierid = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<int> Categoryid
    {
      get
      {
        return this._Categoryid;
      }
      set
      {
        this._Categoryid = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual string Quantityperunit
    {
      get
      {
        return this._Quantityperunit;
      }
      set
      {
        this._Quantityperunit = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<decimal> Unitprice
    {
      get
      {
        return this._Unitprice;
      }
      set
      {
        this._Unitprice = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<int> Unitsinstock
    {
      get
      {
        return this._Unitsinstock;
      }
      set
      {
        this._Unitsinstock = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<int> Unitsonorder
    {
      get
      {
        return this._Unitsonorder;
      }
      set
      {
        this._Unitsonorder = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual System.Nullable<int> Reorderlevel
    {
      get
      {
        return this._Reorderlevel;
      }
      set
      {
        this._Reorderlevel = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual bool Discontinued
    {
      get
      {
        if(!this._Discontinued.HasValue)
        {
          if(NullCheckEnabled)
            throw new NoNullAllowedException("ProductsEntity.get_Discontinued: Discontinued is not set yet.");
          return false;
        }
        else
          return this._Discontinued.Value;
      }
      set
      {
        this._Discontinued = value;
      }
    }
    
    /// <summary>
    /// Gets or sets field value. Use RentaRel.Core.IDbColumn properties to get the column definition.
    /// </summary>
    public virtual short Status
    {
      get
      {
        if(!this._Status.HasValue)
        {
          if(NullCheckEnabled)
            throw new NoNullAllowedException("ProductsEntity.get_Status: Status is not set yet.");
          return 0;
        }
        else
          return this._Status.Value;
      }
      set
      {
        this._Status = value;
      }
    }
    
    /// <summary>
    /// Gets or sets the parent object for 1:0..M relation, defined by the master-detail relationship between this
    /// entity and the one provided by this property.
    /// </summary>
    public virtual CategoriesEntity CategoriesParent
    {
      get
      {
        return categoriesParent;
      }
      set
      {
        if(value != null)
        {
          // The key is written first, which clears the cached parent in the setter; the parent is
          // then stored below so the pair ends up consistent.
          _Categoryid = value.Categoryid;
        }
        else
        {
          // A null parent also sets the key to null, detaching the product from any category.
          _Categoryid = null;
        }
        
        // Must come after the key assignment; otherwise the key setter would wipe the parent just
        // stored.
        categoriesParent = value;
      }
    }
    
    /// <summary>
    /// Gets or sets the parent object for 0..1:0..M relation, defined by the master-detail relationship between this
    /// entity and the one provided by this property.
    /// </summary>
    public virtual SuppliersEntity SuppliersParent
    {
      get
      {
        return suppliersParent;
      }
      set
      {
        if(value != null)
        {
          // Same order as CategoriesParent: setting the key clears the cache, then the new parent
          // is stored.
          _Supplierid = value.Supplierid;
        }
        else
        {
          _Supplierid = null;
        }
        
        // Kept after the key assignment for the same reason as categoriesParent.
        suppliersParent = value;
      }
    }
    
    #endregion

    #region Code called by ORM class library internally
    /// <summary>
    /// A factory method that returns a new instance of this class.
    /// </summary>
    public static ProductsEntity NewEntity(IDbTable table, RentaRel.Core.EntityState entityState, object[] values)
    {
      // Direct casts at indexes 0, 1, 9 and 10 require non-null values of exactly int, string,
      // bool and short; a boxed value of another numeric type or DBNull throws
      // InvalidCastException. The other columns are nullable-tolerant.
      return new ProductsEntity(table, entityState, 
        (int) values[0],
        (string) values[1],
        TypeUtil.CastTo<int>(values[2]),
        TypeUtil.CastTo<int>(values[3]),
        (string) TypeUtil.ReplaceDbNull(values[4]),
        TypeUtil.CastTo<decimal>(values[5]),
        TypeUtil.CastTo<int>(values[6]),
        TypeUtil.CastTo<int>(values[7]),
        TypeUtil.CastTo<int>(values[8]),
        (bool) values[9],
        (short) values[10]);
    }

    /// <summary>
    /// A factory method that returns a new instance of this class, that contains only a subset of all properties.
    /// </summary>
    public static ProductsEntity NewPartialEntity(IDbTable table, RentaRel.Core.EntityState entityState, object[] values)
    {
      // Unlike NewEntity every slot is converted leniently, so a partial select may leave any
      // column, including the key, unset.
      return new ProductsEntity(table, entityState,
        TypeUtil.CastTo<int>(values[0]),
        (string) TypeUtil.ReplaceDbNull(values[1]),
        TypeUtil.CastTo<int>(values[2]),
        TypeUtil.CastTo<int>(values[3]),
        (string) TypeUtil.ReplaceDbNull(values[4]),
        TypeUtil.CastTo<decimal>(values[5]),
        TypeUtil.CastTo<int>(values[6]),
        TypeUtil.CastTo<int>(values[7]),
        TypeUtil.CastTo<int>(values[8]),
        TypeUtil.CastTo<bool>(values[9]),
        TypeUtil.CastTo<short>(values[10]));
    }
    #endregion

    #region Run-time functionality
    /// <summary>
    /// Gets an instance of a class that provides all the message strings this entity raises when raising run-time exceptions.
    /// This property also ensures that texts were read from an appropriate resource file so this property should be accessed
    /// instead of calling catalog directly.
    /// </summary>
    protected override TextSourceInitializer EnsureMessageSource
    {
      get
      {
        return Catalog.GetTextSourceInitializer();
      }
    }

    /// <summary>
    /// Gets an instance of a class that provides all the information about this class in a form that was not
    /// practical to include directly into this entity class. For example, descriptor instance provides actual types
    /// of objects and collections, which you can use even if you replace any of the generated objects or collection
    /// with your own class implementations.
    /// </summary>
    /// <returns>An instance of a class that provides all the information about this class in a form that was not practical to include directly into this entity class.</returns>
    public override IDataObjectDescriptor GetDataObjectDescriptor()
    {
      return ProductsEntityDescriptor.Instance;
    }

    /// <summary>
    /// Validates field values by checking them against required database constraints and returns the broken rules.
    /// </summary>
    public override BusinessRuleCollection Validate(ValidationLevel level)
    {
      // Only database field constraints are checked; the level argument does not change what is
      // validated.
      BusinessRuleCollection brc = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
      
      // Only broken rules are returned, so an empty collection means the entity passed.
      return brc.GetBrokenRules();
    }

    /// <summary>
    /// Sets the actor of current action in the globalization context.
    /// </summary>
    public override void SetModifiedBy(IActor actionInitiator)
    {
      base.SetModifiedBy(actionInitiator);
    }
    #endregion
  }
}
