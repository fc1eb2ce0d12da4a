using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;

namespace RentaRel.Services
{
  /// <summary>
  /// What the services take from a caller. The binder lets the binary formatter build only the application's own
  /// types (those of RentaRel.Core, RentaRel.BusinessLayer and the assemblies built on them), log entries, and plain
  /// framework values and collections of them. <see cref="MayRun"/> lets a call reach only a method that a client
  /// sends: one marked [Remoteable] or [RemoteCallable].
  /// </summary>
  internal sealed class RemoteCallBinder : SerializationBinder
  {
    public static readonly RemoteCallBinder Instance = new RemoteCallBinder();

    private static readonly string[] FrameworkTypes = { "System.Object", "System.String", "System.Decimal", "System.DateTime", "System.TimeSpan", "System.Guid",
      "System.DBNull", "System.UnitySerializationHolder", "System.Nullable`1", "System.Collections.Hashtable", "System.Collections.ArrayList",
      "System.Collections.Generic.List`1", "System.Collections.Generic.HashSet`1", "System.Collections.Generic.Dictionary`2", "System.Collections.Generic.KeyValuePair`2",
      "System.Collections.Generic.GenericEqualityComparer`1", "System.Collections.Generic.ObjectEqualityComparer`1" };

    private static readonly string[] ApplicationAssemblies = { "RentaRel.Core", "RentaRel.BusinessLayer" };

    public override Type BindToType(string assemblyName, string typeName)
    {
      Type type = Type.GetType(typeName + ", " + assemblyName);
      if (type == null || !IsAllowed(type))
        throw new SerializationException("The services do not take objects of the type " + typeName + ".");
      return type;
    }

    private static bool IsAllowed(Type type)
    {
      if (type.IsArray)
        return IsAllowed(type.GetElementType());
      if (type.IsGenericType && !type.IsGenericTypeDefinition)
        return IsAllowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAllowed);
      return type.IsPrimitive || type.IsEnum || FrameworkTypes.Contains(type.FullName) || type == typeof(LogEntry)
        || ApplicationAssemblies.Contains(type.Assembly.GetName().Name)
        || type.Assembly.GetReferencedAssemblies().Any(reference => ApplicationAssemblies.Contains(reference.Name));
    }

    public static bool MayRun(MethodInfo method)
    {
      return method.IsDefined(typeof(RemoteableAttribute), true) || method.IsDefined(typeof(RemoteCallableAttribute), true);
    }
  }
}
