using System;
using System.Diagnostics;
using RentaRel.BusinessLayer.Aspects;

namespace RentaRel.Services.Tests
{
    /// <summary>
    /// Test data: a serializable class whose [Remoteable] methods run where RpcHelper's remoter sends them; each notes
    /// the process it ran in.
    /// </summary>
    [Serializable]
    public sealed class RemoteCounter
    {
        public int Count;
        public int LastProcessId;

        [Remoteable]
        public int Add(int amount)
        {
            Count += amount;
            LastProcessId = Process.GetCurrentProcess().Id;
            return Count;
        }

        [Remoteable]
        public static int CurrentProcessId()
        {
            return Process.GetCurrentProcess().Id;
        }

        [Remoteable]
        public static string Describe(object value)
        {
            return Convert.ToString(value);
        }

        [Remoteable]
        public static void Fail(string message)
        {
            throw new InvalidOperationException(message);
        }
    }
}
