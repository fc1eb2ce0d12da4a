/*
 * Provides component-type identifiers for stored procedures and database objects, plus predicate
 * methods that classify a template input component by its wrapped object. Each predicate casts the
 * component's Instance to a stored-procedure parameter or stored procedure and tests a single
 * property, so it works only on components that wrap that kind of object. The identifiers come
 * from Guid.NewGuid when each class is initialized, so they differ between process runs.
 */
using System;
using RentaRel.Generator.DbMetaData;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.OrmComponents {

	// stored procedure component type
	public static class SpComponentType {
		/// <summary>
		/// Each value is unique only within one process run, so compare these identifiers in memory
		/// but do not persist them.
		/// </summary>
		public static readonly ComponentType SpArray = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType SP = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType SpParameter = new ComponentType(Guid.NewGuid());
	}

	// stored procedure parameter criteria
	public static class SpParameterCriteria {

		// direction input
		public static bool IsInput(ITemplateInputComponent spParameter)
		{
			// An Instance of another type makes this cast throw InvalidCastException, and a null
			// Instance passes the cast but throws NullReferenceException on the next line; every
			// predicate here shares this rule.
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			return param.Direction == System.Data.ParameterDirection.Input;
		}

		// direction output
		public static bool IsOutput(ITemplateInputComponent spParameter)
		{
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			return param.Direction == System.Data.ParameterDirection.Output;
		}

		// direction input/output
		public static bool IsInputOutput(ITemplateInputComponent spParameter)
		{
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			return param.Direction == System.Data.ParameterDirection.InputOutput;
		}

		// direction return value
		public static bool IsReturnValue(ITemplateInputComponent spParameter)
		{
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			return param.Direction == System.Data.ParameterDirection.ReturnValue;
		}

		// not DataTable filled by data adapter
		public static bool IsNotDataTableFilledByAdapter(ITemplateInputComponent spParameter)
		{
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			// This is true for every pass mode except DataTableValueFilledByDataAdapter.
			return param.PassMode != RentaRel.Core.SpArgumentPassMode.DataTableValueFilledByDataAdapter;
		}

		// is ref or out
		public static bool IsRefOrOut(ITemplateInputComponent spParameter)
		{
			IStoredProcedureParameter param = (IStoredProcedureParameter)spParameter.Instance;
			// A null keyword and an empty keyword both give false, so either marks a by-value
			// parameter.
			return !String.IsNullOrEmpty(param.MethodParameterKeyword);
		}
	}

	// stored procedure instance criteria
	public static class SpCriteria {

		// generate return value
		public static bool ShouldGenerateReturnValue(ITemplateInputComponent sp)
		{
			StoredProcedure spInstance = (StoredProcedure)sp.Instance;
			// This returns the stored procedure's own flag unchanged and needs the component to
			// wrap a StoredProcedure.
			return spInstance.ShouldGenerateReturnValue;
		}
	}

	
	// database component type
	public static class DbComponentType {
		/// <summary>
		/// These identifiers are regenerated each run, like the stored-procedure types above.
		/// </summary>
		public static readonly ComponentType Table = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType Field = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType FK = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType FkColumnName = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType ChildTable = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType ChildRelation = new ComponentType(Guid.NewGuid());
		public static readonly ComponentType TableArray = new ComponentType(Guid.NewGuid());
	}
}
