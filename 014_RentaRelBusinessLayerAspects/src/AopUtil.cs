/*
 * Finds values in PostSharp advice arguments for the aspects: the first argument implementing
 * IActor, and the table name of the advised instance. GetTableName tries IEntity first, then a
 * readable public "Table" property without index parameters whose value is an IDbTable; otherwise
 * it returns null.
 */
using System.Linq;
using System.Reflection;
using PostSharp.Aspects;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace RentaRel.BusinessLayer.Aspects
{
  internal static class AopUtil
  {
    public static IActor GetActor(MethodExecutionArgs eventArgs)
    {
      var arguments = (object[])(eventArgs.Arguments.ToArray()) ?? new object[0];

      // The first matching argument wins, so when two arguments implement IActor, only the earlier
      // parameter is returned.
      foreach (var item in arguments)
      {
        if (item is IActor)
        {
          return item as IActor;
        }
      }

      return null;
    }

    public static string GetTableName(AdviceArgs postsharpEventArgs)
    {
      if (postsharpEventArgs.Instance == null)
      {
        return null;
      }

      var entity = postsharpEventArgs.Instance as IEntity;

      if (entity != null)
      {
        return entity.Table.TableName;
      }

      // Reflection fallback for instances that expose a table without implementing IEntity.
      PropertyInfo tableProperty = postsharpEventArgs.Instance.GetType().GetProperty("Table");
      if (tableProperty != null && tableProperty.CanRead)
      {
        ParameterInfo[] indexParameters = tableProperty.GetIndexParameters();
        if (ArrayUtil.IsNullOrEmpty(indexParameters))
        {
          IDbTable table = tableProperty.GetValue(postsharpEventArgs.Instance, null) as IDbTable;
          if (table != null)
          {
            return table.TableName;
          }
        }
      }

      return null;
    }
  }
}
