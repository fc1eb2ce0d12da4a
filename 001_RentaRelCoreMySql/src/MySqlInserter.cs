/*
 * Renders and runs MySQL INSERT statements, leaving every auto-increment column out of both the
 * column list and the values. Execute renders the text and parameters through RenderInsert. It
 * then runs a plain non-query, or, when the target table has an auto-increment column, runs the
 * insert followed by SELECT last_insert_id() to fetch the generated key. Timing for the command is
 * captured in a CommandExecutionStatistics that is handed back to the caller.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	internal sealed class MySqlInserter : IInserter
	{
		public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
		{
			// The count excludes every auto-increment column, as the loops below skip them all, so
			// the separators below are placed correctly.
			int commandPartsCount = GetTotalNumberOfFieldsToRender(insert);

			AppendInsertIntoTableName(insert, dbms, output);
			// With no fields to render, the statement becomes INSERT INTO table () VALUES (), which MySQL reads as all defaults.
			if (commandPartsCount > 0)
			{
				AppendBracketsWithAllFieldsExceptAutoId(insert, dbms, output, commandPartsCount);
				AppendValuesForAllFieldsExceptAutoId(insert, dbms, output, parameters, commandPartsCount);
			}
			else
			{
				AppendDefaultValuesExpression(output);
			}

			// Always returns null; any generated key is obtained by Execute after the statement
			// has run.
			return null;
		}

		private static bool IsAutoIdFieldInColumnValueList(InsertStatement insert)
		{
			foreach (InsertExpression columnAndValue in insert.ColumnsAndValues)
			{
				if (columnAndValue.Column.AutoIncrement) return true;
			}

			return false;
		}

		private static int GetTotalNumberOfFieldsToRender(InsertStatement insert)
		{
			int numberOfFields = insert.ColumnsAndValues.Count(columnAndValue => !columnAndValue.Column.AutoIncrement);
			return numberOfFields;
		}

		private static bool HasAutoIdField(IDbTable table)
		{
			foreach (IDbColumn column in table.Columns)
			{
				if (column.AutoIncrement) return true;
			}

			return false;
		}

		private static void AppendInsertIntoTableName(InsertStatement insert, DbmsType dbms, StringBuilder output)
		{
            output.Append("INSERT INTO ");
            insert.Table.RenderTableName(dbms, output);
		}

		private static void AppendDefaultValuesExpression(StringBuilder output)
		{
            output.Append(" () VALUES ()");
		}

		private static void AppendBracketsWithAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, int numberOfFieldsToRender)
		{
			output.Append(" (");
			int count = 0;
			foreach (InsertExpression insertExpression in insert.ColumnsAndValues)
			{
				if (insertExpression.Column.AutoIncrement) continue;
                insertExpression.Column.RenderColumnName(dbms, output);
				count++;
				// Count holds the number of columns written so far, so a comma follows every
				// column but the last: with columns a, id (auto-increment) and b, the count is 2
				// and the output is (a, b).
				if (count < numberOfFieldsToRender)
				{
					output.Append(", ");
				}
			}

			output.Append(")");
		}

		private static void AppendValuesForAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, DbParameterCollection parameters, int numberOfFieldsToRender)
		{
            output.Append(" VALUES (");
			int count = 0;
			foreach (InsertExpression insertExpression in insert.ColumnsAndValues)
			{
				// Skipping here must match the column list exactly so that each value lines up
				// with its column by position.
				if (insertExpression.Column.AutoIncrement) continue;

				insertExpression.ValueExpression.Render(dbms, output, parameters);

				count++;
				if (count < numberOfFieldsToRender)
				{
					output.Append(", ");
				}
			}

			output.Append(")");
		}

		public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
		{
			StringBuilder output = new StringBuilder();
			DbParameterCollection parameters = new DbParameterCollection();

			RenderInsert(insert, null, dbms, output, parameters);
			string command = output.ToString();

			lastExecutedCommandInfo = new CommandExecutionStatistics(command);
			object autoId = null;

			// The check looks at the table's columns, not the insert list, so a table with an
			// auto-increment column takes the key-fetching path even when that column is not being
			// inserted.
			if (HasAutoIdField(insert.Table))
			{
				autoId = InsertAndSelectAutoNumber(conn, command, parameters);
			}
			else
			{
                Insert(conn, command, parameters);
			}
			lastExecutedCommandInfo.StopTime();

			return autoId;
		}

		private static void Insert(IConnectionProvider conn, string command, DbParameterCollection parameters)
		{
			DbUtil.ExecuteNonQuery(conn, command, parameters, CommandType.Text);
		}

		private static object InsertAndSelectAutoNumber(IConnectionProvider conn, string command, DbParameterCollection parameters)
		{
			// last_insert_id() reports the key for the connection that ran the insert, so both
			// commands need the same open connection, and it is opened here if it is closed.
			bool connClosed = !conn.IsOpen;
			if (connClosed)
			{
				conn.OpenConnection();
			}

			try
			{
				DbUtil.ExecuteNonQuery(conn, command, parameters, CommandType.Text);
                DataTable table = DbUtil.ExecuteQuery(conn, "SELECT last_insert_id()", new DbParameterCollection(), CommandType.Text, null);
				object autoId = table.Rows[0][0];
				if (autoId == DBNull.Value) autoId = null;
				return autoId;
			}
			finally
			{
				// Only a connection this method opened is closed, so a connection the caller
				// already had open stays as it was.
				if (connClosed)
				{
					conn.CloseConnection();
				}
			}
		}
	}
}
