using System;
using System.Data;
using System.Linq;
using System.Text;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SQLite
{
	/// <summary>
	/// Provides SQLite specific functionality for inserting rows in database.
	/// </summary>
	internal sealed class SQLiteInserter : IInserter
	{
		#region IInsert impl

		/// <summary>
		/// Renders insert statement.
		/// </summary>
		/// <param name="insert">Statement to render.</param>
		/// <param name="nextSequence">An out-parameter is not supported by SQLite.</param>
		/// <param name="dbms">Dbms type.</param>
		/// <param name="output">Ouput.</param>
		/// <param name="parameters">Parameters.</param>
		public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, 
			DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
		{
			int totalFieldsNum = GetTotalNumberOfFieldsToRender(insert);

			AppendInsertIntoTableName(insert, dbms, output);
			if (totalFieldsNum > 0)
			{
				// The count of non-auto-increment fields decides where commas go, so the column
				// list and the value list must skip the same expressions in the same order.
				AppendBracketsWithAllFieldsExceptAutoId(insert, dbms, output, totalFieldsNum);
				AppendValuesForAllFieldsExceptAutoId(insert, dbms, output, parameters, totalFieldsNum);
			}
			else
			{
				// When every supplied column is auto-increment, or none are supplied, the
				// statement becomes INSERT INTO table DEFAULT VALUES.
				AppendDefaultValuesExpression(output);
			}

			// No out-parameter is created for the next sequence, so callers always receive null.
			return null;
		}

		static bool IsAutoIdFieldInColumnValueList(InsertStatement insert)
		{
			foreach (InsertExpression expression in insert.ColumnsAndValues)
			{
				if (expression.Column.AutoIncrement)
				{
					return true;
				}
			}
 
			return false;
		}

		static int GetTotalNumberOfFieldsToRender(InsertStatement insert)
		{
			// Every auto-increment column is left out; for example, 4 expressions with one
			// auto-increment column give 3 rendered fields.
			int totalNumOfFields = insert.ColumnsAndValues.Count(expression => !expression.Column.AutoIncrement);
			return totalNumOfFields;
		}

		static bool HasAutoIdField(IDbTable table)
		{
			foreach (IDbColumn column in table.Columns)
			{
				if (column.AutoIncrement)
				{
					return true;
				}
			}
			return false;
		}

		static void AppendInsertIntoTableName(InsertStatement insert, DbmsType dbms, StringBuilder output)
		{
			output.Append("INSERT INTO ");
			insert.Table.RenderTableName(dbms, output);
		}

		static void AppendDefaultValuesExpression(StringBuilder output)
		{
			output.Append(" DEFAULT VALUES");
		}

		static void AppendBracketsWithAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, int numberOfFieldsToRender)
		{
			output.Append(" (");
			int processedNum = 0;
			foreach (InsertExpression expression in insert.ColumnsAndValues)
			{
				if (!expression.Column.AutoIncrement)
				{
					expression.Column.RenderColumnName(dbms, output);
					processedNum++;
					if (processedNum < numberOfFieldsToRender)
					{
						output.Append(", ");
					}
				}
			}
			output.Append(")");
		}

		static void AppendValuesForAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, DbParameterCollection parameters, int numberOfFieldsToRender)
		{
			output.Append(" VALUES (");
			int processedNum = 0;
			foreach (InsertExpression expression in insert.ColumnsAndValues)
			{
				if (!expression.Column.AutoIncrement)
				{
					IRenderSql renderable = expression.ValueExpression;
					renderable.Render(dbms, output, parameters);
					processedNum++;
					if (processedNum < numberOfFieldsToRender)
					{
						output.Append(", ");
					}
				}
			}
			output.Append(")");
		}

		public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
		{
			// render statement
			StringBuilder output = new StringBuilder();
			DbParameterCollection parameters = new DbParameterCollection();
			RenderInsert(insert, null, dbms, output, parameters);
			string command = output.ToString();
			lastExecutedCommandInfo = new CommandExecutionStatistics(command);

			// execute statement
			object newId = null;
			// This checks the table's columns, not the insert list, so a new id is selected even
			// when the auto-increment column was left out of the statement.
			bool hasIdField = HasAutoIdField(insert.Table);
			if (hasIdField)
			{
				newId = InsertAndSelectAutoNumber(conn, command, parameters);
			}
			else
			{
				Insert(conn, command, parameters);
			}
			lastExecutedCommandInfo.StopTime();
			return newId;
		}

		static void Insert(IConnectionProvider conn, string command, DbParameterCollection parameters)
		{
			DbUtil.ExecuteNonQuery(conn, command, parameters, CommandType.Text);
		}

		static object InsertAndSelectAutoNumber(IConnectionProvider conn, string command, DbParameterCollection parameters)
		{
			// The connection is opened here only if the caller left it closed, so the insert and
			// last_insert_rowid() run on the same open connection; SQLite reports the rowid per
			// connection, so closing between the two calls could lose the new id.
			bool shouldClose = !conn.IsOpen;
			if (shouldClose)
			{
				conn.OpenConnection();
			}
			try
			{
				DbUtil.ExecuteNonQuery(conn, command, parameters, CommandType.Text); // insert the row don't close connection since there is a possibility of transaction management
				DataTable dtTmp = DbUtil.ExecuteQuery(conn, "SELECT last_insert_rowid()", new DbParameterCollection(), CommandType.Text, null);
				object returnValue = dtTmp.Rows[0][0];
				// A DBNull result is returned as null, the same value returned for tables without
				// an auto-increment column.
				if (returnValue == DBNull.Value)
				{
					returnValue = null;
				}
				return returnValue;
			}
			finally
			{
				if (shouldClose)
				{
					// Closes only a connection this method opened, leaving a caller's open
					// connection and any pending transaction untouched.
					conn.CloseConnection();
				}
			}
		}

		#endregion
	}
}
