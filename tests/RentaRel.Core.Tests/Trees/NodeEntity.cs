/*
 * Holds one NodeMeta row as an array of four values indexed like the table's columns, plus one
 * parent entity. Arrays are cloned on the way in and out, so callers never share the internal
 * array.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Trees
{
    /// <summary>
    /// Test data: entity of one row of <see cref="NodeMeta"/>, its fields kept in column order.
    /// </summary>
    [Serializable]
    public sealed class NodeEntity : EntityModelBase
    {
        private object[] values = new object[4];

        private NodeEntity parent;

        public NodeEntity(NodeMeta table)
            : base(table)
        {
        }

        /// <summary>A node with only its key set, as callers name the root of a tree.</summary>
        public NodeEntity(NodeMeta table, int id)
            : base(table)
        {
            // Only the key is set and the other three values stay null, so GetPrimaryKeyValue
            // returns { id }.
            this.values[0] = id;
        }

        public override object[] GetPrimaryKeyValue()
        {
            return (this.values[0] == null) ? null : new object[] { this.values[0] };
        }

        public override void FromDataRow(DataRow row)
        {
            FromDataRow(row, this._Table);
        }

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            object[] rowValues = new object[this.values.Length];
            for (int i = 0; i < rowValues.Length; i++)
            {
                // Values are read through fieldMetaData's columns by index, and DBNull becomes
                // null, so fieldMetaData needs at least four columns.
                object value = AdoNetUtil.GetColumnValue(row, fieldMetaData.Columns[i]);
                rowValues[i] = (value == DBNull.Value) ? null : value;
            }
            FromObjectArray(rowValues);
        }

        public override object[] ToObjectArray()
        {
            return (object[])this.values.Clone();
        }

        public override void FromObjectArray(object[] entityValues)
        {
            this.values = (object[])entityValues.Clone();
        }

        public override IEntity GetParent(DbRelation foreignKey)
        {
            return this.parent;
        }

        /// <summary>
        /// One parent slot serves any relation; a non-node entity fails the cast, while null is
        /// stored as is.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            this.parent = (NodeEntity)entity;
        }
    }
}
