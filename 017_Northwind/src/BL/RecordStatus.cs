#pragma warning disable 1591

using RentaRel.BusinessLayer;

namespace Northwind.BL
{
    /// <summary>
    /// Defines well-known record status values so that they can be referred to in code by name.
    /// </summary>
    internal static class RecordStatus
	{
		/// <summary>
		/// Deactivated is 0 and Active is 1.
		/// </summary>
		public const int Deactivated = 0;
		public const int Active = 1;
	}

}
#pragma warning restore 1591
