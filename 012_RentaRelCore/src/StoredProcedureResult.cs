using System;
using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// What a stored procedure returned: its result sets and its output parameters.
    /// </summary>
    [Serializable]
    public sealed class StoredProcedureResult
    {
        /// <summary>
        /// Initializes a result.
        /// </summary>
        /// <param name="resultSets">The result sets, one table each.</param>
        /// <param name="outputParameters">The output parameters with their values, or null when there are none.</param>
        public StoredProcedureResult(DataSet resultSets, DbParameterCollection outputParameters)
        {
            this.ResultSets = resultSets;
            this.OutputParameters = outputParameters ?? new DbParameterCollection();
        }

        /// <summary>The result sets, one table each.</summary>
        public DataSet ResultSets { get; private set; }

        /// <summary>The output parameters with their values.</summary>
        public DbParameterCollection OutputParameters { get; private set; }
    }
}
