/*
 * Builds and runs one SQL Server statement that consists of a recursive CTE followed by an outer
 * SELECT or UPDATE that refers to it. Render writes the WITH declaration with the hierarchy
 * columns. Next it writes the anchor member, which selects the root entity's key at level 0. The
 * recursive member then joins each target row to its parent already in the CTE and adds one to the
 * level. The outer statement comes last. Callers set Select or Update before calling an Execute
 * method, and both Execute methods render the text afresh and time its execution.
 */
using System;
using System.Text;
using System.Data;
using System.Globalization;

namespace RentaRel.Core.SqlServer
{
    partial class SqlServerRecursiveCteExecutor
    {
        /// <summary>
        /// Hierarchical query Common Table Expression (CTE) for SQL Server.
        /// </summary>
        [Serializable]
        private class RecursiveStatement : SqlStatementBase
        {
            /// <summary>
            /// The root entity's table becomes the target table; the relation is not checked here,
            /// because the executor verifies beforehand that it is recursive.
            /// </summary>
            public RecursiveStatement(IEntity rootEntity, DbRelation recursiveRelation)
                : base(rootEntity.Table)
            {
                this.rootEntity = rootEntity;
                this.relation = recursiveRelation;
            }

            /// <summary>
            /// Both hierarchy descriptions are rebuilt lazily from TargetTable, so they are not
            /// serialized.
            /// </summary>
            [NonSerialized]
            private HierarchyTable hierarchy;
            [NonSerialized]
            private HierarchyTable superriors;

            /// <summary>
            /// Only one outer statement is rendered; when both are set, Select takes precedence in
            /// Render.
            /// </summary>
            private SelectStatement selectTree;
            private UpdateStatement updateTree;

            private IEntity rootEntity;
            private DbRelation relation;

            private IEntity RootEntity { get { return this.rootEntity; } }
            private DbRelation Relation { get { return this.relation; } }

            #region Tables

            public HierarchyTable Hierarchy // table with aliased pks and self-joined child rows and with level column
            {
                get
                {
                    // Built with superriors false, so its alias equals the CTE name that the outer
                    // statement and the WITH declaration use.
                    if (this.hierarchy == null)
                        this.hierarchy = new HierarchyTable(this.TargetTable, false);
                    return this.hierarchy;
                }
            }
            private HierarchyTable Superriors // table with aliased pks for self-joined children in the hierarchy table
            {
                get
                {
                    if (this.superriors == null)
                        this.superriors = new HierarchyTable(this.TargetTable, true);
                    return this.superriors;
                }
            }

            #endregion

            #region Select/Update property

            public SelectStatement Select
            {
                get { return this.selectTree; }
                set { this.selectTree = value; }
            }

            public UpdateStatement Update
            {
                get { return this.updateTree; }
                set { this.updateTree = value; }
            }

            #endregion

            #region Rendering

            /// <summary>
            /// The order is fixed: WITH declaration, opening parenthesis, anchor, UNION ALL,
            /// recursive member, closing parenthesis, then the outer statement. All parts append to
            /// the same output and parameter collection.
            /// </summary>
            public override void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
            {
                SqlStatementBase statement;
                if (this.Select != null)
                    statement = this.Select;
                else if (this.Update != null)
                    statement = this.Update;
                else
                    throw new InvalidOperationException(Messages.RecursiveCteExecutor_StatementWichUsesCteIsNotYetSet);

                RenderWithDeclaration(dbms, output);

                output.Append("( ");
                // anchor:
                SelectStatement anchor = CreateAnchorMember();
                anchor.Render(dbms, output, parameters);
                // SQL Server combines the anchor and recursive members of a recursive CTE with
                // UNION ALL.
                output.Append(" UNION ALL ");

                // recursive:
                SelectStatement recursive = CreateRecursiveMember();
                recursive.Render(dbms, output, parameters);

                output.Append(" ) ");

                // The outer statement follows the CTE directly, so its WHERE EXISTS subquery can
                // name the hierarchy CTE.
                statement.Render(dbms, output, parameters);
            }

            /// <summary>
            /// Example for a level column and one key column Id: WITH hierarchy(level, Id) AS.
            /// Quoting of the names is left to the table and column render methods.
            /// </summary>
            private void RenderWithDeclaration(DbmsType dbms, StringBuilder output)
            {
                output.Append("WITH ");

                this.Hierarchy.RenderTableName(dbms, output);

                output.Append("(");
                for (int i = 0; i < this.Hierarchy.Columns.Count; i++)
                {
                    this.Hierarchy.Columns[i].RenderColumnName(dbms, output);
                    // close bracket and add "AS" for last item
                    bool addComma = (i != this.Hierarchy.Columns.Count - 1);
                    if (!addComma)
                        output.Append(") AS ");
                    else
                        output.Append(", ");
                }
            }

            /// <summary>
            /// {0} is the hierarchy level column name; the second template uses it for both the
            /// operand and the result alias.
            /// </summary>
            private const string zeroAsLevel = "0 AS {0}";
            private const string levelPlusOneAsLevel = "({0} + 1) AS {1}";

            /// <summary>
            /// The anchor yields exactly the root row at level 0. Example: root Id 12 gives SELECT
            /// 0 AS level, Id FROM Tasks WHERE Id = 12, with the key values taken from RootEntity.
            /// </summary>
            private SelectStatement CreateAnchorMember()
            {
                SelectStatement cte = new SelectStatement(this.TargetTable);
                cte.SelectList.Add(new SelectItem(String.Format(CultureInfo.InvariantCulture, zeroAsLevel, this.Hierarchy.Level.ColumnName)));
                foreach (IDbColumn pk in this.TargetTable.PrimaryKey)
                    cte.SelectList.Add(pk);
                foreach (IDbColumn pk in this.TargetTable.PrimaryKey)
                    cte.Where.Add(pk, RootEntity.GetField(pk));
                return cte;
            }

            /// <summary>
            /// Each pass adds the target rows whose foreign key matches a key already in the CTE.
            /// Example: the root is level 0, its children are level 1 and its grandchildren are
            /// level 2.
            /// </summary>
            private SelectStatement CreateRecursiveMember()
            {
                SelectStatement cte = new SelectStatement(this.TargetTable);
                // The level name is unqualified here and resolves to the superriors column,
                // because HierarchyTable picked a name that no target column uses.
                cte.SelectList.Add(new SelectItem(String.Format(CultureInfo.InvariantCulture, levelPlusOneAsLevel, this.Hierarchy.Level.ColumnName, this.Hierarchy.Level.ColumnName)));
                foreach (IDbColumn pk in this.TargetTable.PrimaryKey)
                    cte.SelectList.Add(pk);
                // Joins the superriors copy of the parent key to the target's foreign key as an
                // inner join, so rows without a parent in the CTE are not added.
                DbRelation relFromParentPkToChildFk = new DbRelation(this.Superriors, this.GetSuperriorsPK(), this.TargetTable, this.GetTargetFK(), null /*properyName*/);
                cte.Relations.Add(relFromParentPkToChildFk, false /*outerJoin*/, false /*childIsOptional*/);
                return cte;
            }

            #endregion

            #region Execution

            /// <summary>
            /// Renders into a new parameter collection on every call, so repeated executions never
            /// reuse parameters from an earlier rendering.
            /// </summary>
            public DataTable ExecuteSelect()
            {
                if (this.Select == null)
                    throw new InvalidOperationException(Messages.RecursiveCteExecutor_StatementWichUsesCteIsNotYetSet);

                DbParameterCollection parameters = new DbParameterCollection();
                StringBuilder output = new StringBuilder();
                this.Render(this.ConnectionProvider.DBMS, output, parameters);

                string sql = output.ToString();
                // Statistics are created with the SQL before the query runs and stopped after it
                // returns, so the timing covers execution only.
                this.LastExecutedCommandInfo = new CommandExecutionStatistics(sql);

                // The returned DataTable is named after the target table's alias.
                DataTable result = DbUtil.ExecuteQuery(this.ConnectionProvider, sql, parameters, CommandType.Text, this.TargetTable.Alias);
                this.LastExecutedCommandInfo.StopTime();

                return result;
            }

            /// <summary>
            /// The given provider is stored on this statement and stays in use for later calls.
            /// </summary>
            public DataTable ExecuteSelect(IConnectionProvider conn)
            {
                this.ConnectionProvider = conn;
                return this.ExecuteSelect();
            }

            /// <summary>
            /// Returns the affected row count reported by ExecuteNonQuery for the outer UPDATE.
            /// </summary>
            public int ExecuteUpdate()
            {
                if (this.Update == null)
                    throw new InvalidOperationException(Messages.RecursiveCteExecutor_UpdateStatementWichUsesCteIsNotYetSet);

                DbParameterCollection parameters = new DbParameterCollection();
                StringBuilder output = new StringBuilder();
                this.Render(this.ConnectionProvider.DBMS, output, parameters);

                string sql = output.ToString();
                this.LastExecutedCommandInfo = new CommandExecutionStatistics(sql);

                int rowCount = DbUtil.ExecuteNonQuery(this.ConnectionProvider, sql, parameters, CommandType.Text);
                this.LastExecutedCommandInfo.StopTime();

                return rowCount;
            }

            public int ExecuteUpdate(IConnectionProvider conn)
            {
                this.ConnectionProvider = conn;
                return this.ExecuteUpdate();
            }

            #endregion

            /// <summary>
            /// Maps the relation's parent key names onto the superriors copies; this works because
            /// the relation is recursive, so parent key names are the target key names copied into
            /// the CTE.
            /// </summary>
            private IDbColumn[] GetSuperriorsPK()
            {
                IDbColumn[] pk = new IDbColumn[Relation.ParentPrimaryKey.Length];
                for (int i = 0; i < pk.Length; i++)
                {
                    string parentPkColumnName = Relation.ParentPrimaryKey[i].ColumnName;
                    pk[i] = this.Superriors.Columns.GetByColumnName(parentPkColumnName);
                }
                return pk;
            }

            /// <summary>
            /// Re-resolves the child key columns by name on TargetTable, so the join uses this
            /// statement's table instance and its alias.
            /// </summary>
            private IDbColumn[] GetTargetFK()
            {
                IDbColumn[] fk = new IDbColumn[Relation.ChildForeignKey.Length];
                for (int i = 0; i < fk.Length; i++)
                {
                    string childFkColumnName = Relation.ChildForeignKey[i].ColumnName;
                    fk[i] = this.TargetTable.Columns.GetByColumnName(childFkColumnName);
                }
                return fk;
            }

            /// <summary>
            /// Same mapping against the hierarchy instance; the executor uses it as the select list
            /// of its EXISTS subquery.
            /// </summary>
            public IDbColumn[] GetHierarchyPK()
            {
                IDbColumn[] pk = new IDbColumn[Relation.ParentPrimaryKey.Length];
                for (int i = 0; i < pk.Length; i++)
                {
                    string parentPkColumnName = Relation.ParentPrimaryKey[i].ColumnName;
                    pk[i] = this.Hierarchy.Columns.GetByColumnName(parentPkColumnName);
                }
                return pk;
            }
        }
    }
}
