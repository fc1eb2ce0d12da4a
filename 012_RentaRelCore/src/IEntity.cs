namespace RentaRel.Core
{
    /// <summary>
    /// An object that holds one row of a table: its field values and its parents.
    /// </summary>
    public interface IEntity
    {
        /// <summary>The table whose row the entity holds.</summary>
        IDbTable Table { get; }

        /// <summary>Returns the value of the field mapped to the given column.</summary>
        object GetField(IDbColumn column);

        /// <summary>Sets the value of the field mapped to the given column.</summary>
        void SetField(IDbColumn column, object value);

        /// <summary>Whether the field mapped to the given column is null.</summary>
        bool IsNull(IDbColumn column);

        /// <summary>Returns the primary key values, in key order.</summary>
        object[] GetPrimaryKeyValue();

        /// <summary>Returns all field values, in column order.</summary>
        object[] ToObjectArray();

        /// <summary>Returns the parent entity of the given foreign key, or null.</summary>
        IEntity GetParent(DbRelation foreignKey);

        /// <summary>Sets the parent entity of the given foreign key.</summary>
        void SetParent(DbRelation foreignKey, IEntity entity);

        /// <summary>Whether all fields of the given foreign key are set.</summary>
        bool IsForeignKeySet(DbRelation foreignKey);

        /// <summary>The state of the entity compared to its row in the database.</summary>
        EntityState EntityState { get; set; }

        /// <summary>Checks every field against its column's constraints; returns one error per column, in column order, <see cref="FieldErrorCode.None"/> for a valid field.</summary>
        FieldError[] ValidateAllFields();
    }
}
