using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Hands method calls on to another application domain, such as an application server, and
    /// returns their results. <see cref="RpcHelper"/> uses it while <see cref="ImplementsRemoting"/> is true.
    /// </summary>
    /// <remarks>
    /// The methods have the shape of the web methods of RentaRel.Services.WsMethodReceiver, so a SOAP
    /// client of that service can implement this interface. Every object travels serialized with
    /// <see cref="Serializer.SerializeWithBinaryFormater"/>: the target object or the type, each
    /// argument on its own, and the return value.
    /// </remarks>
    public interface IMethodRemoter
    {
        /// <summary>Gets whether calls are handed on. When false, RpcHelper runs them in-process.</summary>
        bool ImplementsRemoting { get; }

        /// <summary>Invokes an instance method on the deserialized object.</summary>
        /// <param name="serializedBusinessObject">The target object; on return, the object as the method left it.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="serializedMethodParameters">The arguments, each serialized on its own.</param>
        /// <returns>The serialized return value.</returns>
        byte[] InvokeMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters);

        /// <summary>Invokes a static method of the deserialized type.</summary>
        /// <param name="serializedType">The type that declares the method.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="serializedMethodParameters">The arguments, each serialized on its own.</param>
        /// <returns>The serialized return value.</returns>
        byte[] InvokeStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters);

        /// <summary>Invokes a generic instance method, whose type arguments follow from the arguments, on the deserialized object.</summary>
        /// <param name="serializedBusinessObject">The target object; on return, the object as the method left it.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="serializedMethodParameters">The arguments, each serialized on its own.</param>
        /// <returns>The serialized return value.</returns>
        byte[] InvokeGenericMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters);

        /// <summary>Invokes a generic static method, whose type arguments follow from the arguments, of the deserialized type.</summary>
        /// <param name="serializedType">The type that declares the method.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="serializedMethodParameters">The arguments, each serialized on its own.</param>
        /// <returns>The serialized return value.</returns>
        byte[] InvokeGenericStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters);
    }
}
