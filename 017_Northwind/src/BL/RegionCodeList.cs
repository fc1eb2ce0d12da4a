/*
 * Fetches a list of region codes keyed by Regionid and limited to active rows; the method carries
 * the Cached and Remoteable aspect attributes.
 */
using System;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable]
	public class RegionCodeList : ICodeListProvider
	{
		[Cached, Remoteable]
		public virtual ICodeList FetchCodeList(IActor actorRequestingData) 
		{
			RegionMeta table = new RegionMeta();
			RentaRel.Core.SearchCondition statusCondition = new RentaRel.Core.SearchCondition(table.Status, RecordStatus.Active);
			// The same rule picks the column for both text arguments: Regiondescription when the
			// descriptor has no default property name, otherwise the column mapped to that name.
			return OrmUtil.FetchCodeList(null, 
				table.Regionid,
				string.IsNullOrEmpty(RegionDescriptor.Instance.Fields.DefaultPropertyName)? table.Regiondescription : table.Columns.GetByPropertyName(RegionDescriptor.Instance.Fields.DefaultPropertyName), 
				statusCondition,
				string.IsNullOrEmpty(RegionDescriptor.Instance.Fields.DefaultPropertyName)? table.Regiondescription : table.Columns.GetByPropertyName(RegionDescriptor.Instance.Fields.DefaultPropertyName));
		}
	}
}
