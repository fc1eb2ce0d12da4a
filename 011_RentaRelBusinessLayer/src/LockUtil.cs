using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RentaRel.Core;
using System.Globalization;

namespace RentaRel.BusinessLayer {

	/// <summary>
	/// Provides methods and constants related to pessimistic locking and optimistic concurrency control.
	/// </summary>
	public static class LockUtil {

		#region Fields

		/// <summary>
		/// Name of <see cref="BusinessRule"/> to be added by <see cref="CheckWriteLock"/> when a user lacks exclusive lock.
		/// </summary>
		public const string EntityIsExclusivelyLockedRuleKey = "_LockUtil_EntityIsExclusivelyLocked";

		/// <summary>
		/// Name of <see cref="BusinessRule"/> which indicates that a user lacks shared lock.
		/// </summary>
		public const string EntityIsLockedRuleKey = "_LockUtil_EntityIsLocked";

		/// <summary>
		/// Name of <see cref="BusinessRule"/> to be added by <see cref="CheckConcurrency"/> when an entity cannot be safely saved because another user changed it in the meantime.
		/// </summary>
		public const string EntityIsNotCurrentRuleKey = "_LockUtil_EntityIsNotCurrent";

		#endregion

		#region Members

		/// <summary>
		/// Tries to acquire a lock on a given object.
		/// Returns true when the lock has been acquired.
		/// </summary>
		public static bool AcquireLock(IActor owner, string objectType, params Object[] objectId) {
			// The manager is chosen per object type, so different types may be served by different
			// lock managers. The same objectType must be passed to every call for one object so
			// that they reach the same manager.
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			return manager.AcquireLock(owner, objectType, objectId);
		}

		/// <summary>
		/// Tries to acquire a lock on a given object.
		/// Returns true when the lock has been acquired.
		/// </summary>
		public static bool AcquireLock(IActor owner, LockMode mode, TimeSpan? timeout, string objectType, params Object[] objectId) {
			// Mode and timeout are passed through unchanged. A null timeout leaves the waiting
			// behaviour to the manager.
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			return manager.AcquireLock(owner, mode, timeout, objectType, objectId);
		}

		/// <summary>
		/// Checks whether a given object is readable for the give user.
		/// </summary>
		public static bool CanRead(IActor reader, string objectType, params Object[] objectId) {
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			return manager.CanRead(reader, objectType, objectId);
		}

		/// <summary>
		/// Checks whether a given object is writeable for the give user.
		/// </summary>
		public static bool CanWrite(IActor owner, string objectType, params Object[] objectId) {
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			return manager.CanWrite(owner, objectType, objectId);
		}

		/// <summary>
		/// Forcibly releases a lock on given object.
		/// Use it, when the user did not properly release the lock, e.g. due to an unexpected termination of an application.
		/// </summary>
		public static void KillLock(string objectType, params Object[] objectId) {
			// No owner is passed, so the lock is released whoever holds it.
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			manager.KillLock(objectType, objectId);
		}

		/// <summary>
		/// Releases given lock.
		/// </summary>
		public static void ReleaseLock(IActor owner, string objectType, params Object[] objectId) {
			ILockManager manager = LockManagerFactory.GetManager(objectType);
			// The owner is passed so the manager can tell whose lock is being released.
			manager.ReleaseLock(owner, objectType, objectId);
		}

		/// <summary>
		/// Checks whether a user can read some object using pessimistic locking. <br/>
		/// Use API Reference to see what exact exceptions may be thrown by the method.
		/// </summary>
		public static BusinessRuleCollection CheckReadLock(IActor user, IBusinessObject entityWithPK) {
			BusinessRuleCollection brokenRules = new BusinessRuleCollection();
			// Pessimistic locking makes no sense when an object is new.
			if (entityWithPK.IsNew && ArrayUtil.IsNullOrEmpty(entityWithPK.GetPrimaryKeyValue())) {
				return brokenRules;
			}
			// Check if pessimistic locking is ON.
			if (entityWithPK.GetDescriptor().PessimisticLockMode != null) {
				// Check pessimistic lock.
				if (!CanRead(user, entityWithPK.Table.TableName, entityWithPK.GetPrimaryKeyValue())) {
					string message = entityWithPK.MessageSource.GetString(EntityIsLockedRuleKey) ?? Messages.LockUtil_EntityIsLocked;
					brokenRules.Add(new BusinessRule(EntityIsLockedRuleKey, false, message));
				}
			}
			// Only broken rules are returned, so an empty collection means the user may proceed.
			return brokenRules.GetBrokenRules();
		}

		/// <summary>
		/// Checks whether a user can save some object using pessimistic locking. <br/>
		/// Use API Reference to see what exact exceptions may be thrown by the method.
		/// </summary>
		public static BusinessRuleCollection CheckWriteLock(IActor user, IBusinessObject entity) {
			BusinessRuleCollection brokenRules = new BusinessRuleCollection();
			// Pessimistic locking makes no sense when an object is new.
			if (entity.IsNew && ArrayUtil.IsNullOrEmpty(entity.GetPrimaryKeyValue())) {
				return brokenRules;
			}
			// Check if pessimistic locking is ON.
			if (entity.GetDescriptor().PessimisticLockMode != null) {
				// Check pessimistic lock.
				if (!CanWrite(user, entity.Table.TableName, entity.GetPrimaryKeyValue())) {
					string message = entity.MessageSource.GetString(EntityIsExclusivelyLockedRuleKey) ?? Messages.LockUtil_EntityIsExclusivelyLocked;
					brokenRules.Add(new BusinessRule(EntityIsExclusivelyLockedRuleKey, false, message));
				}
			}
			return brokenRules.GetBrokenRules();
		}

		/// <summary>
		/// Assigns current values of all change tracking properties to the <see cref="IBusinessObject.ChangeTrackingPropertyValues"/> dictionary.
		/// </summary>
		public static void SetChangeTrackingPropertiesValues(IDataObject bizObject) {
			// Verify if this object supports change tracking using change tracking properties.
			String[] changeTrackingPropertyNames = bizObject.GetDataObjectDescriptor().Fields.ChangeTrackingPropertyNames;
			if (ArrayUtil.IsNullOrEmpty(changeTrackingPropertyNames)) {
				return;
			}
			// Clearing first keeps entries from an earlier snapshot from outliving a change in the
			// tracked names.
			bizObject.ChangeTrackingPropertyValues.Clear();
			foreach (var tpName in changeTrackingPropertyNames) {
				var column = bizObject.Table.Columns.GetByPropertyName(tpName);
				// The key is the column's PropertyName rather than tpName, matching the key used
				// when the current values are fetched.
				bizObject.ChangeTrackingPropertyValues[column.PropertyName] = bizObject.GetField(column);
			}
		}

		/// <summary>
		/// Checks if the values stored in <see cref="IBusinessObject.ChangeTrackingPropertyValues"/> of <paramref name="bizObject"/> still match the values currently stored in the database.
		/// </summary>
		/// <remarks>
		/// Each <see cref="IBusinessObjectDescriptor"/> has <see cref="FieldDescriptionCollection.ChangeTrackingPropertyNames"/> property, which defined if this entity is involved in optimistic concurrency control.
		/// This means, that <see cref="IBusinessObject.SaveChanges()"/> method will be blocked when the object has been changed by another user while on hold by the current user.
		/// This occurences means that current edition of the object is out-of-date and should be replaced with new one that is currently stored in the database.
		/// </remarks>
		public static bool IsCurrent(IDataObject bizObject) {
			// An object whose snapshot was never taken, or is empty, is always reported current,
			// and no database fetch is made.
			if (ArrayUtil.IsNullOrEmpty(bizObject.ChangeTrackingPropertyValues)) {
				// Without change tracking property values, the object is treated as current.
				return true;
			}
			// Each call issues one database fetch for this object.
			IDictionary<string, object> currentTrackingProperties = FetchCurrentTrackingPropertyValues(bizObject);
			return CompareChangeTrackingProperties(bizObject, currentTrackingProperties);
		}

		/// <summary>
		/// Checks if <paramref name="bizObject"/> has not been altered incosequentially after fetching to objects context. <br/>
		/// When <paramref name="checkAllChildEntites"/> is specified, attribute verifies if every child object is current.
		/// </summary>
		/// <remarks>
		/// Each <see cref="IBusinessObjectDescriptor"/> has <see cref="FieldDescriptionCollection.ChangeTrackingPropertyNames"/> property, which defined if this entity is involved in optimistic concurrency control.
		/// This means, that <see cref="IBusinessObject.SaveChanges()"/> method will be blocked when the object has been changed by another user while on hold by the current user.
		/// This occurences means that current edition of the object is out-of-date and should be replaced with new one that is currently stored in the database.
		/// </remarks>
		public static bool IsCurrent(IBusinessObject bizObject, bool checkAllChildEntites) {
			if (checkAllChildEntites) {
				return IsEntireObjectTreeCurrent(bizObject);
			} else {
				return IsCurrent((IDataObject)bizObject);
			}
		}

		/// <summary>
		/// Checks if a given businessobject is current and returns a broken rule if not.
		/// </summary>
		public static BusinessRuleCollection CheckConcurrency(IBusinessObject bizObject) {
			BusinessRuleCollection brokenRules = new BusinessRuleCollection();
			// Staleness is decided by the object's own IsCurrentVersion, not by calling IsCurrent
			// here directly.
			if (!bizObject.IsCurrentVersion()) {
				// A message from the entity's MessageSource takes precedence, and the built-in
				// text is used only when that lookup returns null.
				string message = bizObject.MessageSource.GetString(EntityIsNotCurrentRuleKey) ?? Messages.LockUtil_EntityIsNotCurrent;
				brokenRules.Add(new BusinessRule(EntityIsNotCurrentRuleKey, false, message));
			}
			// The collection holds at most this one rule, and it is empty when the object is
			// current.
			return brokenRules;
		}

		/// <summary>
		/// Throws a BrokenRuleException if a given businessObject is not current in a sense of optimistic concurrency control scenario.
		/// </summary>
		public static void EnforceConcurrencyControl(IBusinessObject bizObject) {
			BusinessRuleCollection brokenRules = CheckConcurrency(bizObject);
			// The exception is thrown only when the concurrency rule is broken. A current object
			// returns silently.
			if (brokenRules.HasBrokenRules) {
				throw new BrokenRuleException(brokenRules);
			}
		}
		#endregion

		#region Private Members

		/// <summary>
		/// Validates if the entire object tree is current.
		/// By entire tree we mean <paramref name="bizObject"/> and all children objects, including dependents.
		/// </summary>
		private static bool IsEntireObjectTreeCurrent(IBusinessObject bizObject) {
			// The parent is checked first and the walk stops at the first stale object. A tree of
			// N objects can cost up to N fetches, but a stale parent costs only one.
			bool isCurrent = IsCurrent((IDataObject)bizObject);
			if (!isCurrent) {
				return false;
			}

			// Validate children.
			IBusinessObjectDescriptor objectDescriptor = bizObject.GetDescriptor();
			foreach (IChildrenAdapter children in objectDescriptor.Children) {
				foreach (IDataObject childObject in children.GetChildren(bizObject)) {
					// Only the child objects themselves are checked, not their own children or
					// dependents, so the check goes one level deep.
					bool childIsCurrent = IsCurrent(childObject);
					if (!childIsCurrent) {
						return false;
					}
				}
			}

			// More. Validate dependent objects.
			foreach (IComplexPropertyAdapter adapter in objectDescriptor.ComplexProperties) {
				IDataObject dependentObject = adapter.GetChild(bizObject);
				// A null dependent is skipped and does not count as stale.
				if (dependentObject != null) {
					bool dependentIsCurrent = IsCurrent(dependentObject);
					if (!dependentIsCurrent) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Compares a business object with a current version of itself.
		/// This way, we supervise current operation against possible optimistic concurrency control problems.
		/// </summary>
		/// <param name="bizObject">An object which contains values to be compared against the retrieved current version.
		/// This is current edition of the object hold by the caller, that may or may not be current.
		/// Current version means the same object as it is in a database.</param>
		private static bool CompareChangeTrackingProperties(IDataObject bizObject, IDictionary<string, object> currentTrackingProperties) {
			// A size mismatch between the snapshot and the freshly fetched values throws instead
			// of returning false. This happens, for example, when the descriptor's tracking names
			// change after the snapshot was taken.
			if (currentTrackingProperties.Count != bizObject.ChangeTrackingPropertyValues.Count)
				throw new InvalidOperationException("Tracking properties count is not equal in fetched version and bizObject.ChangeTrackingPropertyValues dictionary.");

			foreach (var original in bizObject.ChangeTrackingPropertyValues) {
				string columnName = original.Key;
				// Both dictionaries are keyed by column.PropertyName, as set in
				// SetChangeTrackingPropertiesValues and GetChangeTrackingPropertyValue. A snapshot
				// key missing from the fetched values makes the indexer throw
				// KeyNotFoundException.
				object currentValue = currentTrackingProperties[columnName];
				// Values are compared as invariant-culture strings, so values of different boxed
				// types with the same text (an int 5 and a long 5) count as equal, and formatting
				// does not depend on the thread culture. Convert.ToString turns null into an empty
				// string, so a null snapshot value and an empty-string current value also count as
				// equal.
				bool result = Convert.ToString(original.Value, CultureInfo.InvariantCulture) == Convert.ToString(currentValue, CultureInfo.InvariantCulture);
				if (!result) {
					// Each change tracking property value must be checked.
					// When any of them is incorrect, we return false.
					return false;
				}
			}
			return true;
		}

		private static IDictionary<string, object> FetchCurrentTrackingPropertyValues(IDataObject bizObject) {
			// Recconstruct database entity from businessobject.
			String[] changeTrackingPropertyNames = bizObject.GetDataObjectDescriptor().Fields.ChangeTrackingPropertyNames;
			// With no tracking names this returns an empty dictionary. If the snapshot is not
			// empty, the count check in CompareChangeTrackingProperties then throws.
			if (ArrayUtil.IsNullOrEmpty(changeTrackingPropertyNames)) {
				return new Dictionary<string, object>();
			}

			// The probe entity carries only the primary key values, so the fetch reads the stored
			// row by key and ignores the caller's unsaved edits.
			IEntity e = bizObject.Table.NewEntity();
			foreach (IDbColumn pk in bizObject.Table.PrimaryKey) {
				e.SetField(pk, bizObject.GetField(pk));
			}

			// Fetch actual current version.
			IEntity current = OrmUtil.FetchEntity(e);
			// Values are read with the same property-name lookup used when the snapshot was taken,
			// so the keys line up for comparison.
			var trackingPropertyValues = GetChangeTrackingPropertyValue(current, changeTrackingPropertyNames);
			return trackingPropertyValues;
		}

		private static IDictionary<string, object> GetChangeTrackingPropertyValue(IEntity entity, string[] changeTrackingPropertyNames) {
			var values = new Dictionary<string, object>();
			foreach (var tpName in changeTrackingPropertyNames) {
				var column = entity.Table.Columns.GetByPropertyName(tpName);
				values[column.PropertyName] = entity.GetField(column);
			}
			return values;
		}

		#endregion
	}
}
