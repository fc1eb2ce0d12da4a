/*
 * Describes the recursive CTE as a table, so the statement classes can render its name, its
 * columns and joins against it like any catalog table. Its columns are a level column followed by
 * copies of the target table's primary key columns. Its table name, alias and level column name
 * switch to fixed unique variants whenever the defaults would collide with names on the target
 * table. A recursive statement builds two instances. One keeps the CTE name as its alias, and the
 * other is aliased for the self-join inside the recursive member.
 */
using System;
using System.Data;

namespace RentaRel.Core.SqlServer
{
    partial class SqlServerRecursiveCteExecutor
    {
        /// <summary>
        /// Table for storing a hierarchical structure
        /// </summary>
        [Serializable]
        private class HierarchyTable : DbTable
        {
            /// <summary>
            /// The default name is used unless the target table's name or alias equals it
            /// case-insensitively; the unique constant is the fallback.
            /// </summary>
            private const string defaultTableName = "hierarchy";
            private const string uniqueTableName = "hierarchy_D8CE1568EF4D439091DB4F188EB169A9";

            private const string defaultSuperriorsAlias = "superriors";
            private const string uniqueSuperriorsAlias = "superriors_D8CE1568EF4D439091DB4F188EB169A9";

            private const string defaultLevelColumnName = "level";
            private const string uniqueLevelColumnName = "level_D8CE1568EF4D439091DB4F188EB169A9";

            /// <summary>
            /// The base constructor runs before this body, so names and columns come from static
            /// helpers. The catalog is copied from the target because Catalog is abstract here.
            /// </summary>
            public HierarchyTable(IDbTable targetTable, bool superriors)
                : base(CreateTableName(targetTable),
                         CreateAlias(targetTable, superriors),
                         CreateColumns(targetTable),
                         CreatePkColNames(targetTable),
                         setPrefixedColumnAliases: false)
            {
                catalog = targetTable.Catalog;
            }

            /// <summary>
            /// Example: a target named "Tasks" gives "hierarchy". A target named or aliased
            /// "Hierarchy" gives the unique name, so the CTE name never equals the target's own
            /// name.
            /// </summary>
            private static string CreateTableName(IDbTable targetTable)
            {
                bool targetHasDefaultName = (
                    (targetTable.TableName.ToLowerInvariant() == defaultTableName) ||
                    (targetTable.Alias.ToLowerInvariant() == defaultTableName)
                    );
                if (!targetHasDefaultName)
                    return defaultTableName;

                return uniqueTableName;
            }

            /// <summary>
            /// Returning null makes DbTable.Init use the table name as alias. The superriors
            /// instance shares the CTE name but gets its own alias, so the recursive member can
            /// join the CTE to the target table.
            /// </summary>
            private static string CreateAlias(IDbTable targetTable, bool superriors)
            {
                if (superriors)
                {
                    bool targetHasDefaultAlias = (
                        (targetTable.TableName.ToLowerInvariant() == defaultSuperriorsAlias) ||
                        (targetTable.Alias.ToLowerInvariant() == defaultSuperriorsAlias)
                        );
                    if (!targetHasDefaultAlias)
                        return defaultSuperriorsAlias;

                    return uniqueSuperriorsAlias;
                }

                return null; // default alias
            }

            /// <summary>
            /// Checks both column name and alias of every target column and stops at the first
            /// match. The level name appears unqualified in the CTE members, so it must not equal
            /// any target column name.
            /// </summary>
            private static string CreateLevelColumnName(IDbTable targetTable)
            {
                bool hasLevelColumn = false;
                foreach (IDbColumn col in targetTable.Columns)
                {
                    if (col.ColumnName.ToLowerInvariant() == defaultLevelColumnName)
                    {
                        hasLevelColumn = true;
                        break;
                    }
                    if (col.Alias.ToLowerInvariant() == defaultLevelColumnName)
                    {
                        hasLevelColumn = true;
                        break;
                    }
                }
                if (!hasLevelColumn)
                    return defaultLevelColumnName;

                return uniqueLevelColumnName;
            }

            /// <summary>
            /// Copies the target key names in the same order, so the base PrimaryKey property
            /// resolves them against the key column copies built in CreateColumns.
            /// </summary>
            private static string[] CreatePkColNames(IDbTable targetTable)
            {
                string[] result = new string[targetTable.PrimaryKey.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = targetTable.PrimaryKey[i].ColumnName;
                }
                return result;
            }

            /// <summary>
            /// The level column is always added first, which the Level property depends on. It is
            /// followed by one copy per target key column, keeping its name, type, nullability and
            /// property name. Each copy gets a null table, which the base constructor then sets to
            /// this instance.
            /// </summary>
            private static DbColumnCollection CreateColumns(IDbTable targetTable)
            {
                DbColumnCollection cols = new DbColumnCollection();
                cols.Add(
                    new DbColumn(
                        CreateLevelColumnName(targetTable),
                        null, // table
                        null, // alias
                        DbType.Int32,
                        typeof(int),
                        false, // isNullable
                        0, // maxLengthIfText
                        false, // autoIncrement
                        null, // defaultValue
                        0, // number of decimal digits
                        false, // isPrimaryKeyPart
                        false, // isForeignKeyPart,
                        false, // isUniqueConstraintPart,
                        "Level", // propertyName
                        int.MinValue, //minValue
                        int.MaxValue, //maxValue
                        false, //isAutoGenerated
                        null //sequenceName
                        )
                    );
                foreach (IDbColumn pk in targetTable.PrimaryKey)
                {
                    cols.Add(
                        new DbColumn(
                            pk.ColumnName, // columnName
                            null, // table
                            null, // alias is columnName
                            pk.DbType,
                            pk.DataType,
                            pk.IsNullable,
                            pk.MaxLengthIfText, // maxLengthIfText
                            pk.AutoIncrement,
                            pk.DefaultValue,
                            0, // number of decimal digits
                            pk.IsPrimaryKeyPart,
                            pk.IsForeignKeyPart,
                            pk.IsUniqueConstraintPart,
                            pk.PropertyName,
                            pk.MinValue,
                            pk.MaxValue,
                            pk.IsAutoGenerated,
                            pk.SequenceName
                            )
                        );
                }

                return cols;
            }

            /// <summary>
            /// Index 0 is the level column because CreateColumns adds it before the key columns.
            /// </summary>
            public IDbColumn Level { get { return this.Columns[0]; } }

            #region DbTable members override

            /// <summary>
            /// The CTE has no foreign keys; leaving the field unset makes ForeignKeys return an
            /// empty array.
            /// </summary>
            protected override void InitForeignKeys()
            {
            }

            private ICatalog catalog;
            public override ICatalog Catalog
            {
                get { return this.catalog; }
            }

            public override IDbTable Clone(string cloneAlias)
            {
                throw new NotImplementedException();
            }

            public override IEntity NewEntity()
            {
                throw new NotImplementedException();
            }

            public override IObjectReader NewEntityReader()
            {
                throw new NotImplementedException();
            }

            #endregion
        }
    }
}
