using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Marks a method that <see cref="RpcHelper"/> hands to a method remoter by its name. The remote end runs no
    /// method without this mark or the aspects' [Remoteable].
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RemoteCallableAttribute : Attribute
    {
    }
}
