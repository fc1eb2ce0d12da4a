using System;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer.Aspects.Tests
{
    /// <summary>
    /// Test data: a remoter that implements remoting and serves each instance call in-process as 008's
    /// WsMethodReceiver does on a server (deserialize, invoke by name, serialize back), with remoting off while it
    /// serves, as a server has no remoter of its own. It records the names of the methods handed to it.
    /// </summary>
    public sealed class TestRemoter : IMethodRemoter
    {
        private bool serving;

        public readonly List<string> Calls = new List<string>();

        public bool ImplementsRemoting
        {
            get { return !serving; }
        }

        public byte[] InvokeMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
        {
            Calls.Add(methodName);
            object businessObject = Serializer.DeserializeWithBinaryFormater(serializedBusinessObject);
            object[] methodParams = Serializer.DeserializeWithBinaryFormater(serializedMethodParameters);
            serving = true;
            object result;
            try { result = ReflectionUtil.InvokeMethod(businessObject, methodName, methodParams); }
            finally { serving = false; }
            serializedBusinessObject = Serializer.SerializeWithBinaryFormater(businessObject);
            return Serializer.SerializeWithBinaryFormater(result);
        }

        public byte[] InvokeStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
        {
            throw new NotSupportedException();
        }

        public byte[] InvokeGenericMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
        {
            throw new NotSupportedException();
        }

        public byte[] InvokeGenericStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
        {
            throw new NotSupportedException();
        }
    }
}
