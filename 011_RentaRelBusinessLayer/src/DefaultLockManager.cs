using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Keeps pessimistic locks in the Lock table: one row per locked object, with its owner, mode and
	/// expiry. A row whose expiry has passed counts as no lock.
	/// </summary>
	public sealed class DefaultLockManager : ILockManager
	{
		private const string DefaultTimeoutKey = "RentaRel.BusinessLayer.DefaultLockManager.DefaultTimeoutInMinutes";
		private const int DefaultTimeoutInMinutes = 20;

		/// <summary>
		/// Separates the values of a composite object id in the ObjectId column.
		/// </summary>
		private const string IdDelimiter = "#";

		private readonly TimeSpan defaultTimeout;

		public DefaultLockManager()
		{
			string minutes = ConfigurationManager.AppSettings[DefaultTimeoutKey];
			this.defaultTimeout = TimeSpan.FromMinutes((minutes != null) ? int.Parse(minutes, CultureInfo.InvariantCulture) : DefaultTimeoutInMinutes);
		}

		public bool AcquireLock(IActor owner, string objectType, params Object[] objectId)
		{
			return AcquireLock(owner, LockMode.UseLock, null, objectType, objectId);
		}

		/// <summary>
		/// Stores the lock unless another actor holds a live one. The owner's own lock, or an expired
		/// lock of anyone, is overwritten with the new mode and expiry.
		/// </summary>
		/// <exception cref="InvalidOperationException">Another actor holds the lock and the mode is
		/// <see cref="LockMode.ExceptionOnLockFailure"/>.</exception>
		public bool AcquireLock(IActor owner, LockMode mode, TimeSpan? timeout, string objectType, params Object[] objectId)
		{
			DateTime now = Time.Now;
			string ownerId = GetOwnerId(owner);
			LockEntity entity = FetchLock(objectType, objectId);
			if (entity != null && entity.ExpiresOn > now && entity.OwnerId != ownerId)
			{
				if (mode == LockMode.ExceptionOnLockFailure)
					throw new InvalidOperationException(string.Format("{0} {1} is locked by another actor.", objectType, JoinId(objectId)));
				return false;
			}

			if (entity == null)
			{
				entity = new LockEntity();
				entity.ObjectType = objectType;
				entity.ObjectId = JoinId(objectId);
			}
			entity.OwnerId = ownerId;
			entity.Mode = (int)mode;
			entity.ExpiresOn = now + (timeout ?? this.defaultTimeout);
			new EntityDAO(entity).Save();
			return true;
		}

		public bool CanRead(IActor reader, string objectType, params Object[] objectId)
		{
			return IsFreeFor(reader, objectType, objectId);
		}

		public bool CanWrite(IActor owner, string objectType, params Object[] objectId)
		{
			return IsFreeFor(owner, objectType, objectId);
		}

		public void KillLock(string objectType, params Object[] objectId)
		{
			LockMeta meta = new LockMeta();
			DeleteStatement delete = new DeleteStatement(meta);
			delete.Where.And(meta.ObjectType, objectType);
			delete.Where.And(meta.ObjectId, JoinId(objectId));
			delete.Execute(new LockManagerCatalog().CreateConnectionProvider());
		}

		public void ReleaseLock(IActor owner, string objectType, params Object[] objectId)
		{
			LockMeta meta = new LockMeta();
			DeleteStatement delete = new DeleteStatement(meta);
			delete.Where.And(meta.ObjectType, objectType);
			delete.Where.And(meta.ObjectId, JoinId(objectId));
			delete.Where.And(meta.OwnerId, GetOwnerId(owner));
			delete.Execute(new LockManagerCatalog().CreateConnectionProvider());
		}

		/// <summary>
		/// True when no live lock exists or the actor holds it.
		/// </summary>
		private static bool IsFreeFor(IActor actor, string objectType, Object[] objectId)
		{
			LockEntity entity = FetchLock(objectType, objectId);
			return entity == null || entity.ExpiresOn <= Time.Now || entity.OwnerId == GetOwnerId(actor);
		}

		/// <summary>
		/// Returns the object's lock row, expired or not; null when there is none.
		/// </summary>
		private static LockEntity FetchLock(string objectType, Object[] objectId)
		{
			LockMeta meta = new LockMeta();
			SelectStatement select = new SelectStatement(meta, meta.Columns);
			select.Where.And(meta.ObjectType, objectType);
			select.Where.And(meta.ObjectId, JoinId(objectId));
			List<LockEntity> locks = new List<LockEntity>();
			select.FillCollection(locks, meta.NewEntityReader());
			return (locks.Count > 0) ? locks[0] : null;
		}

		private static string GetOwnerId(IActor owner)
		{
			return Convert.ToString(owner.Id, CultureInfo.InvariantCulture);
		}

		private static string JoinId(Object[] objectId)
		{
			string[] parts = new string[objectId.Length];
			for (int i = 0; i < objectId.Length; i++)
				parts[i] = Convert.ToString(objectId[i], CultureInfo.InvariantCulture);
			return string.Join(IdDelimiter, parts);
		}
	}
}
