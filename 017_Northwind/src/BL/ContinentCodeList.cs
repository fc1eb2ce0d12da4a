/*
 * Builds a code list of active continents for remote callers, keyed by the id column. The second
 * column comes from the descriptor's default property name, or is the id column itself when that
 * name is null or empty.
 */
using System; 
using RentaRel.BusinessLayer; 
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM; 
using RentaRel.Core;

namespace Northwind.BL
{
    [Serializable]
	public class ContinentCodeList: ICodeListProvider {

		[Remoteable]
        public virtual ICodeList FetchCodeList(IActor actorRequestingData) {
			ContinentMeta table = new ContinentMeta();
			SearchCondition searchCondition = new SearchCondition(table.Status, RecordStatus.Active);
            IDbColumn col = String.IsNullOrEmpty( ContinentDescriptor.Instance.Fields.DefaultPropertyName ) ? table.Id : 
                table.Columns.GetByPropertyName( ContinentDescriptor.Instance.Fields.DefaultPropertyName );
			return OrmUtil.FetchCodeList( null, table.Id, col, searchCondition, col );
		}
	}
}
