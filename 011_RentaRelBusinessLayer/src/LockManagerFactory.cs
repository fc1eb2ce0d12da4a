/*******************************************************************************
 * DefaultLockManager.cs
 *
 * Contains the logics for lock manangement.
 ******************************************************************************/
using System;
using System.Threading;
using System.Configuration;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region LockManagerFactory
	/// <summary>
	/// Chooses the ILockManager for an object type: a manager registered for that type wins,
	/// otherwise the shared default is used. The static constructor first builds the default from
	/// the assembly and class named in appSettings, and then, if that fails, from the built-in
	/// DefaultLockManager type.
	/// </summary>
	public static class LockManagerFactory
	{
		private const string defaultManagerAssembly = "RentaRel.BusinessLayer";
		private const string defaultManagerClass = "RentaRel.BusinessLayer.DefaultLockManager";

		private static ILockManager defaultManager = null;
        private static System.Collections.Generic.Dictionary<string, ILockManager> customManagers = new System.Collections.Generic.Dictionary<string, ILockManager>();

        static LockManagerFactory()
		{
            string defaultManagerAssemblyFromConfig = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.LockManagerFactory.DefaultManagerAssembly"];
            string defaultManagerClassFromConfig = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.LockManagerFactory.DefaultManagerClass"];
            defaultManager = ReflectionUtil.TryCreateInstance(defaultManagerAssemblyFromConfig, defaultManagerClassFromConfig) as ILockManager;
			// The as cast also yields null when the created object is not an ILockManager, which
			// sends control to this fallback.
			if (defaultManager == null) defaultManager = ReflectionUtil.TryCreateInstance(defaultManagerAssembly, defaultManagerClass) as ILockManager;
			// This exception escapes the static constructor, so every use of the factory then
			// fails with TypeInitializationException.
			if (defaultManager == null) throw new System.InvalidProgramException("Cannot create default ILockManager instance.");
		}

        public static ILockManager DefaultManager
        {
			get { return defaultManager; }
		}

		public static ILockManager GetManager(string objectType)
		{
			ILockManager result;
			// A null objectType makes TryGetValue throw ArgumentNullException.
			bool found = customManagers.TryGetValue(objectType, out result);
			if (!found) result = defaultManager;
			return result;
		}

		public static void RegisterManager(string objectType, ILockManager manager)
		{
			// An empty string is rejected the same way as null.
			if (objectType == null || objectType.Length == 0) throw new ArgumentNullException("objectType", "Object type must be specified.");
			if (manager == null) throw new ArgumentNullException("manager", "Lock manager must be specifed.");

			// The first manager registered for a type is kept; later registrations for that type
			// are ignored without error.
			if (!customManagers.ContainsKey(objectType)) lock (customManagers) customManagers.Add(objectType, manager);
        }

		public static bool HasCustomManager(string objectType)
		{
			return customManagers.ContainsKey(objectType);
		}
	}
	#endregion
}
