using System;
using System.Collections;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Footer extender that writes the sum of a numeric field over the grid's rows into the footer; rows whose value
    /// is null count for nothing, and no rows give 0.
    /// </summary>
    [Serializable]
    public class GridFoooterSum : GridFoooterNumericAggregateBase
    {
        public GridFoooterSum(string valueFieldName, Type valueDataType)
            : base(valueFieldName, valueDataType)
        {
        }

        public GridFoooterSum(string valueFieldName, Type valueDataType, string resultFormat)
            : base(valueFieldName, valueDataType, resultFormat)
        {
        }

        public GridFoooterSum(string valueFieldName, Type valueDataType, string resultFormat, IMessageFormatter formatter, string placementColumn)
            : base(valueFieldName, valueDataType, resultFormat, formatter, placementColumn)
        {
        }

        protected override long ComputeIntegralAggregate(IEnumerable numericValues)
        {
            long sum = 0;
            foreach (long value in numericValues)
                sum += value;
            return sum;
        }

        protected override decimal ComputeFloatingPointAggregate(IEnumerable numericValues)
        {
            decimal sum = 0;
            foreach (decimal value in numericValues)
                sum += value;
            return sum;
        }
    }
}
