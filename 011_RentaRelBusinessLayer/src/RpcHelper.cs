using System;
using System.Reflection;
using System.Runtime.Serialization;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Runs a method either in-process or, while <see cref="MethodRemoter"/> implements remoting,
    /// in another application domain through that remoter.
    /// </summary>
    /// <remarks>
    /// A remote call sends the method by its name and its declaring type (static methods) or target
    /// object (instance methods), so the method may be private but must not be an anonymous
    /// method. The target object, the arguments and the return value must be serializable.
    /// </remarks>
    public static class RpcHelper
    {
        /// <summary>
        /// Gets or sets the remoter that calls are handed to: the class named by the app settings
        /// RentaRel.BusinessLayer.RpcHelper.MethodRemoterAssembly and ...MethodRemoterClass, such as
        /// RentaRel.Services.WsMethodRemoter. Without them the default remoter, which does not implement
        /// remoting, lets calls run in-process until another remoter is set.
        /// </summary>
        public static IMethodRemoter MethodRemoter { get; set; }

        static RpcHelper()
        {
            MethodRemoter = ReflectionUtil.TryCreateInstanceFromAppSettings("RentaRel.BusinessLayer.RpcHelper.MethodRemoterAssembly", "RentaRel.BusinessLayer.RpcHelper.MethodRemoterClass") as IMethodRemoter;
            if (MethodRemoter == null)
                MethodRemoter = new InProcessMethodRemoter();
        }

        private static bool IsRemoting
        {
            get { return MethodRemoter != null && MethodRemoter.ImplementsRemoting; }
        }

        #region -- Calls through delegates --

        /// <summary>Runs the static method with two arguments.</summary>
        public static TResult InvokeStaticMethod<TResult, T1, T2>(Function<TResult, T1, T2> method, T1 arg1, T2 arg2)
        {
            if (!IsRemoting)
                return method(arg1, arg2);

            return (TResult)InvokeStaticMethod(method.Method.DeclaringType, method.Method.Name, new object[] { arg1, arg2 });
        }

        /// <summary>Runs the static method with three arguments.</summary>
        public static TResult InvokeStaticMethod<TResult, T1, T2, T3>(Function<TResult, T1, T2, T3> method, T1 arg1, T2 arg2, T3 arg3)
        {
            if (!IsRemoting)
                return method(arg1, arg2, arg3);

            return (TResult)InvokeStaticMethod(method.Method.DeclaringType, method.Method.Name, new object[] { arg1, arg2, arg3 });
        }

        /// <summary>Runs the instance method of the target with three arguments.</summary>
        /// <param name="target">The object the method belongs to, i.e. the delegate's target.</param>
        public static TResult InvokeMethod<TResult, T1, T2, T3>(object target, Function<TResult, T1, T2, T3> method, T1 arg1, T2 arg2, T3 arg3)
        {
            if (!IsRemoting)
                return method(arg1, arg2, arg3);

            return (TResult)InvokeMethod(target, method.Method.Name, new object[] { arg1, arg2, arg3 });
        }

        #endregion -- Calls through delegates --

        #region -- Calls by method name --

        /// <summary>Runs the named static method, public or not, of the type.</summary>
        /// <returns>The method's return value; null for a void method.</returns>
        public static object InvokeStaticMethod(Type type, string methodName, object[] args)
        {
            if (!IsRemoting)
                return ReflectionUtil.InvokeStaticMethod(type, methodName, args);

            byte[] result = MethodRemoter.InvokeStaticMethod(Serializer.SerializeWithBinaryFormater(type), methodName, SerializeEach(args));
            return Serializer.DeserializeWithBinaryFormater(result);
        }

        /// <summary>Runs the named generic static method, public or not, of the type; its type arguments follow from the arguments.</summary>
        /// <returns>The method's return value; null for a void method.</returns>
        public static object InvokeGenericStaticMethod(Type type, string methodName, object[] args)
        {
            if (!IsRemoting)
                return ReflectionUtil.InvokeGenericStaticMethod(type, methodName, args);

            byte[] result = MethodRemoter.InvokeGenericStaticMethod(Serializer.SerializeWithBinaryFormater(type), methodName, SerializeEach(args));
            return Serializer.DeserializeWithBinaryFormater(result);
        }

        /// <summary>
        /// Runs the named instance method, public or not, of the object. After a remote call the
        /// object takes the state that the method left the remote copy in.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        public static object InvokeMethod(object obj, string methodName, object[] args)
        {
            if (!IsRemoting)
                return ReflectionUtil.InvokeMethod(obj, methodName, args);

            byte[] serializedObject = Serializer.SerializeWithBinaryFormater(obj);
            byte[] result = MethodRemoter.InvokeMethod(ref serializedObject, methodName, SerializeEach(args));
            CopyState(Serializer.DeserializeWithBinaryFormater(serializedObject), obj);
            return Serializer.DeserializeWithBinaryFormater(result);
        }

        /// <summary>
        /// Runs the named generic instance method, public or not, of the object; its type arguments
        /// follow from the arguments. After a remote call the object takes the state that the method
        /// left the remote copy in.
        /// </summary>
        /// <returns>The method's return value; null for a void method.</returns>
        public static object InvokeGenericMethod(object obj, string methodName, object[] args)
        {
            if (!IsRemoting)
                return ReflectionUtil.InvokeGenericMethod(obj, methodName, args);

            byte[] serializedObject = Serializer.SerializeWithBinaryFormater(obj);
            byte[] result = MethodRemoter.InvokeGenericMethod(ref serializedObject, methodName, SerializeEach(args));
            CopyState(Serializer.DeserializeWithBinaryFormater(serializedObject), obj);
            return Serializer.DeserializeWithBinaryFormater(result);
        }

        #endregion -- Calls by method name --

        private static byte[][] SerializeEach(object[] args)
        {
            byte[][] result = new byte[args.Length][];
            for (int i = 0; i < args.Length; i++)
                result[i] = Serializer.SerializeWithBinaryFormater(args[i]);
            return result;
        }

        /// <summary>
        /// Copies the serializable fields of the remote copy into the caller's object, so the caller
        /// sees the changes made by a remote instance method.
        /// </summary>
        private static void CopyState(object source, object target)
        {
            MemberInfo[] fields = FormatterServices.GetSerializableMembers(target.GetType());
            FormatterServices.PopulateObjectMembers(target, fields, FormatterServices.GetObjectData(source, fields));
        }

        /// <summary>
        /// The default remoter: it does not implement remoting, so every call runs in-process.
        /// </summary>
        private sealed class InProcessMethodRemoter : IMethodRemoter
        {
            public bool ImplementsRemoting
            {
                get { return false; }
            }

            public byte[] InvokeMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
            {
                throw new NotSupportedException(NotRemotingMessage);
            }

            public byte[] InvokeStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
            {
                throw new NotSupportedException(NotRemotingMessage);
            }

            public byte[] InvokeGenericMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
            {
                throw new NotSupportedException(NotRemotingMessage);
            }

            public byte[] InvokeGenericStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
            {
                throw new NotSupportedException(NotRemotingMessage);
            }

            private const string NotRemotingMessage = "No method remoter is set: calls run in-process.";
        }
    }
}
