using System;
using System.Data;
using RentaRel;
using RentaRel.Core;

namespace Northwind.ORM
{
	#region Stored Procedures

	/// <summary>Provides strongly typed access to stores procedures in the database.</summary>
	static class SP
	{
		/// <summary>
		/// Oracle returns a procedure's rows through the REF CURSOR argument CV_1; the other DBMSs
		/// return them as the result of the call and take no such argument.
		/// </summary>
		private static bool ReturnsRowsThroughCursor(IConnectionProvider conn)
		{
			return conn.DBMS.ToString().StartsWith("Oracle", StringComparison.Ordinal);
		}

		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult Custordersdetail(System.Int32? vOrderid)
		{
			// The connection provider is created per call and disposed when the call returns, so
			// the result must be fully materialized before this method exits.
			using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
				return SP.Custordersdetail(conn, vOrderid);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult Custordersdetail(IConnectionProvider conn, System.Int32? vOrderid)
		{
			DbParameterCollection inputParams = new DbParameterCollection();
			// A null order id is sent as DBNull so the procedure receives SQL NULL; the parameter
			// is declared as Decimal with size 22 even though the argument is an Int32.
			inputParams.Add(new DbParameter("V_ORDERID", DbType.Decimal, 22, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, (!vOrderid.HasValue) ? DBNull.Value : (object)vOrderid.Value));
			// CV_1 is the output cursor that carries the result set; SpArgumentPassMode.Result
			// marks it as the source of the returned rows rather than a value to read back.
			if (ReturnsRowsThroughCursor(conn))
				inputParams.Add(new DbParameter("CV_1", DbType.Object, 0, ParameterDirection.Output, true, 0, 0, null, DataRowVersion.Proposed, null, SpArgumentPassMode.Result));

			// Every result set the procedure opens becomes one table in the DataSet; output
			// parameter values are not copied into it.
			DataSet result = DbUtil.ExecuteMultiQuery(conn, "CUSTORDERSDETAIL", inputParams,CommandType.StoredProcedure);
			// No output parameter values are passed on, so callers get only the tables.
			return new StoredProcedureResult(result, null);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult EmployeeSalesByCountry(System.DateTime? vBeginningDate, System.DateTime? vEndingDate)
		{
			// Same ownership rule as the other parameterless overloads: the connection lives only
			// for this one call.
			using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
				return SP.EmployeeSalesByCountry(conn, vBeginningDate, vEndingDate);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult EmployeeSalesByCountry(IConnectionProvider conn, System.DateTime? vBeginningDate, System.DateTime? vEndingDate)
		{
			DbParameterCollection inputParams = new DbParameterCollection();
			// Each missing date bound is sent as DBNull; how the procedure treats a NULL bound is
			// decided in the database.
			inputParams.Add(new DbParameter("V_BEGINNING_DATE", DbType.DateTime, 0, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, !vBeginningDate.HasValue ? DBNull.Value : (object)vBeginningDate.Value));
			inputParams.Add(new DbParameter("V_ENDING_DATE", DbType.DateTime, 0, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, !vEndingDate.HasValue ? DBNull.Value : (object)vEndingDate.Value));
			if (ReturnsRowsThroughCursor(conn))
				inputParams.Add(new DbParameter("CV_1", DbType.Object, 0, ParameterDirection.Output, true, 0, 0, null, DataRowVersion.Proposed, null, SpArgumentPassMode.Result));

			// The procedure name must match the database object exactly, including underscores,
			// since it is passed as CommandType.StoredProcedure.
			DataSet result = DbUtil.ExecuteMultiQuery(conn, "EMPLOYEE_SALES_BY_COUNTRY", inputParams,CommandType.StoredProcedure);
			return new StoredProcedureResult(result, null);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult SalesByYear(System.DateTime? vBeginningDate, System.DateTime? vEndingDate)
		{
			using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
				return SP.SalesByYear(conn, vBeginningDate, vEndingDate);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult SalesByYear(IConnectionProvider conn, System.DateTime? vBeginningDate, System.DateTime? vEndingDate)
		{
			DbParameterCollection inputParams = new DbParameterCollection();
			// Parameter names must match the procedure's declared argument names; renaming one
			// here breaks binding at run time.
			inputParams.Add(new DbParameter("V_BEGINNING_DATE", DbType.DateTime, 0, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, !vBeginningDate.HasValue ? DBNull.Value : (object)vBeginningDate.Value));
			inputParams.Add(new DbParameter("V_ENDING_DATE", DbType.DateTime, 0, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, !vEndingDate.HasValue ? DBNull.Value : (object)vEndingDate.Value));
			if (ReturnsRowsThroughCursor(conn))
				inputParams.Add(new DbParameter("CV_1", DbType.Object, 0, ParameterDirection.Output, true, 0, 0, null, DataRowVersion.Proposed, null, SpArgumentPassMode.Result));

			DataSet result = DbUtil.ExecuteMultiQuery(conn, "SALES_BY_YEAR", inputParams,CommandType.StoredProcedure);
			return new StoredProcedureResult(result, null);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult Salesbycategory(System.String vCategoryname, System.String ivOrdyear)
		{
			using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
				return SP.Salesbycategory(conn, vCategoryname, ivOrdyear);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult Salesbycategory(IConnectionProvider conn, System.String vCategoryname, System.String ivOrdyear)
		{
			DbParameterCollection inputParams = new DbParameterCollection();
			// Both string arguments use size 1073741823 so the value is never truncated on the
			// client; null becomes DBNull.
			inputParams.Add(new DbParameter("V_CATEGORYNAME", DbType.String, 1073741823, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, vCategoryname != null ? (object)vCategoryname : DBNull.Value));
			// The order year is passed as text rather than a number, so callers must format it the
			// way the procedure expects.
			inputParams.Add(new DbParameter("IV_ORDYEAR", DbType.String, 1073741823, ParameterDirection.Input,true, 0, 0, null, DataRowVersion.Proposed, ivOrdyear != null ? (object)ivOrdyear : DBNull.Value));
			if (ReturnsRowsThroughCursor(conn))
				inputParams.Add(new DbParameter("CV_1", DbType.Object, 0, ParameterDirection.Output, true, 0, 0, null, DataRowVersion.Proposed, null, SpArgumentPassMode.Result));

			DataSet result = DbUtil.ExecuteMultiQuery(conn, "SALESBYCATEGORY", inputParams,CommandType.StoredProcedure);
			return new StoredProcedureResult(result, null);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult TenMostExpensiveProducts()
		{
			using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
				return SP.TenMostExpensiveProducts(conn);
		}
		
		/// <remarks>
		/// The returned DataSet will contain one table if SP returns only one result set.
		/// If SP returns multiple result sets, the returned DataSet will contain multiple tables.
		/// The stored procedure output parameters are not included in the returned DataSet.
		/// </remarks>
		public static StoredProcedureResult TenMostExpensiveProducts(IConnectionProvider conn)
		{
			DbParameterCollection inputParams = new DbParameterCollection();
			// This procedure takes no inputs; on Oracle the cursor parameter is still required to
			// receive the rows.
			if (ReturnsRowsThroughCursor(conn))
				inputParams.Add(new DbParameter("CV_1", DbType.Object, 0, ParameterDirection.Output, true, 0, 0, null, DataRowVersion.Proposed, null, SpArgumentPassMode.Result));

			DataSet result = DbUtil.ExecuteMultiQuery(conn, "TEN_MOST_EXPENSIVE_PRODUCTS", inputParams,CommandType.StoredProcedure);
			return new StoredProcedureResult(result, null);
		}
	}
	#endregion
}
