/*
 * Static helpers that sit between business objects and the ORM data layer, with no state of their
 * own. Collection edits are synchronised by comparing serialized primary keys or id arrays saved
 * earlier with the collection's current content, then deleting, updating or inserting only the
 * difference. Parent, entity and tree lookups go through RpcHelper.InvokeStaticMethod, which is
 * handed a private [RemoteCallable] Db* method that builds a DAO and queries the database. Field
 * validation runs IEntity.ValidateAllFields, optionally adds foreign-key checks chosen by
 * CheckFieldConstraintsFlags, and turns the errors into business rules. The remaining helpers
 * detect changed fields, run code-list selects, set properties by name and pair transaction begin
 * and commit calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using RentaRel.Core;

using ConstraintsType=RentaRel.BusinessLayer.OrmUtil.CheckFieldConstraintsFlags;

namespace RentaRel.BusinessLayer
{
	public static class OrmUtil
	{
		/// <summary>
		/// The entity itself is handed to EntityDaoFactory, so the DAO works on that instance and
		/// its field values.
		/// </summary>
		internal static IEntityDAO GetDao(IEntity entity, IConnectionProvider conn)
		{
			return EntityDaoFactory.GetEntityDAO(entity, conn);
		}

		/// <summary>
		/// The factory needs an entity, so a blank one is created from the table when only the
		/// table is known.
		/// </summary>
		internal static IEntityDAO GetDao(IDbTable table, IConnectionProvider conn)
		{
			return EntityDaoFactory.GetEntityDAO(table.NewEntity(), conn);
		}

		/// <summary>
		/// Builds an AND filter over every column flagged IsPrimaryKeyPart. Unlike
		/// CreatePrimaryKeyFilter it walks all Columns and does not reject null key values.
		/// </summary>
		private static SearchCondition CreatePkFilter(IEntity entity)
		{
			SearchCondition pageFilter = new SearchCondition();
			foreach(IDbColumn col in entity.Table.Columns)
			{
				if (col.IsPrimaryKeyPart) pageFilter.And(col, entity.GetField(col));
			}
			return pageFilter;
		}

		/// <summary>
		/// Used by the integer overload of DbIsSubNode. Only a single Int32 key column is accepted,
		/// so id 7 yields a blank entity whose only set field is that key, 7.
		/// </summary>
		private static IEntity NewEntity(IDbTable table, int id)
		{
			DbColumnCollection pk = table.PrimaryKey;

			if(pk.Count != 1 || pk[0].DataType != typeof(Int32))
				throw new InvalidOperationException("PK must be constructed of exactly one 32bit integer field.");

			IEntity entity = table.NewEntity();
			entity.SetField(pk[0], id);

			return entity;
		}

		/// <summary>
		/// Values are matched by position: element i of each ToObjectArray result is reported as
		/// Columns[i] of the old version. Only table names are compared, so both entities must
		/// expose the same columns in the same order.
		/// </summary>
		public static IEnumerable<IDbColumn> GetChangedFields(IEntity oldVersion, IEntity newVersion)
		{
			if (oldVersion.Table.TableName != newVersion.Table.TableName)
				throw new InvalidOperationException("Entities must belong to the same table.");

			List<IDbColumn> changedFields = new List<IDbColumn>();

			object[] oldValues = oldVersion.ToObjectArray();
			object[] newValues = newVersion.ToObjectArray();

			for (int i = 0; i < oldValues.Length; i++)
			{
				// Comparison is done on invariant-culture strings, so an int 5 and a long 5 count
				// as equal, while decimals 1.50 and 1.5 differ because their text differs. A null
				// value converts to an empty string.
				string oldValueString = Convert.ToString(oldValues[i], CultureInfo.InvariantCulture);
				string newValueString = Convert.ToString(newValues[i], CultureInfo.InvariantCulture);
				if (oldValueString != newValueString)
					changedFields.Add(oldVersion.Table.Columns[i]);
			}

			return changedFields;
		}

		public static DataTable SortDataTable(DataTable data, string column)
		{
			return AdoNetUtil.SortDataTable(data, column);
		}

		private static DataTable SortDataTable(DataTable data, string column, bool ascending)
		{
			return AdoNetUtil.SortDataTable(data, column, ascending);
		}

		/// <summary>
		/// Returns true only when this call started the transaction. Pass that flag to
		/// CommitTransactionIfLocal so a nested caller never commits a transaction opened further
		/// up the stack.
		/// </summary>
		public static bool RequestTransaction(IConnectionProvider conn)
		{
			bool isTran = !conn.IsTransactionPending;

			if (isTran) conn.BeginTransaction();

			return isTran;
		}

		/// <summary>
		/// Pairs with RequestTransaction: when the flag is false, the outer owner of the
		/// transaction is left to commit it.
		/// </summary>
		public static void CommitTransactionIfLocal(IConnectionProvider conn, bool isLocalTran)
		{
			if (isLocalTran) conn.CommitTransaction();
		}

		/// <summary>
		/// Same ownership rule for connections: only the code that opened the connection should
		/// pass true.
		/// </summary>
		public static void CloseConnectionIfLocal(IConnectionProvider conn, bool isLocalConn)
		{
			if (isLocalConn) conn.CloseConnection();
		}

		/// <summary>
		/// Convenience form for status-based deactivation: removed rows get statusColumn set to
		/// deactivatedValue instead of being deleted.
		/// </summary>
		public static void UpdateEntitiesWithCompositePkRemovedFromCollection(IConnectionProvider conn, IEntityCollection modifiedCollection, string[] oldSerializedPrimaryKeys, IDbColumn statusColumn, object deactivatedValue)
		{
			UpdateList deactivateExpression = new UpdateList(statusColumn, deactivatedValue);

			UpdateEntitiesWithCompositePkRemovedFromCollection(conn, modifiedCollection, oldSerializedPrimaryKeys, deactivateExpression);
		}

		public static void UpdateEntitiesWithCompositePkRemovedFromCollection(IConnectionProvider conn, IEntityCollection modifiedCollection, string[] oldSerializedPrimaryKeys, UpdateList setExpressions)
		{
			// The removed entities carry only their deserialized key values, which is all the
			// per-row filter below needs.
			EntityCollection removedObjects = CreateEntitiesRemovedFromCollection(modifiedCollection, oldSerializedPrimaryKeys);

			IEntityDAO dao = GetDao(removedObjects.IDbTable, conn);
			foreach (IEntity ent in removedObjects)
			{
				// One UPDATE is issued per removed entity. CreatePrimaryKeyFilter throws if any
				// key part is null.
				dao.Update(setExpressions, CreatePrimaryKeyFilter(ent));
			}
		}

		/// <summary>
		/// Serializes the keys of the current collection and takes ArrayUtil.GetDifference of the
		/// old keys against them, giving the keys that have dropped out. Those keys are then
		/// deserialized into key-only entities on a clone of the collection's table.
		/// </summary>
		private static EntityCollection CreateEntitiesRemovedFromCollection(IEntityCollection modifiedCollection, string[] oldSerializedPrimaryKeys)
		{
			string[] newSerializedPks = PrimaryKeySerializer.Serialize(modifiedCollection.IDbTable, modifiedCollection);

			List<string> removedSerializedPks = ArrayUtil.GetDifference<List<string>, string>(oldSerializedPrimaryKeys, newSerializedPks);

			EntityCollection removedObjects = new EntityCollection(modifiedCollection.IDbTable.Clone(null));

			PrimaryKeySerializer.Deserialize(removedObjects.IDbTable, removedSerializedPks, removedObjects);

			return removedObjects;
		}

		/// <summary>
		/// An IEnumerable has no table, so the table comes from a new TEntity. This still works
		/// when the current collection is empty.
		/// </summary>
		private static EntityCollection CreateEntitiesRemovedFromCollection<TEntity>(IEnumerable<TEntity> modifiedCollection, string[] oldSerializedPrimaryKeys) where TEntity : IEntity, new()
		{
			string[] newSerializedPks = PrimaryKeySerializer.Serialize(modifiedCollection);

			List<string> removedSerializedPks = ArrayUtil.GetDifference<List<string>, string>(oldSerializedPrimaryKeys, newSerializedPks);

			TEntity sample = new TEntity();
			EntityCollection removedObjects = new EntityCollection(sample.Table);

			PrimaryKeySerializer.Deserialize(removedObjects.IDbTable, removedSerializedPks, removedObjects);

			return removedObjects;
		}

		/// <summary>
		/// Walks Table.PrimaryKey only and throws ArgumentException on the first null part, so a
		/// half-set composite key can never widen the filter.
		/// </summary>
		private static SearchCondition CreatePrimaryKeyFilter(IEntity entity)
		{
			SearchCondition primaryKeyFilter = new SearchCondition();

			foreach (IDbColumn col in entity.Table.PrimaryKey)
			{
				object fieldVal = entity.GetField(col);

				if (fieldVal == null) throw new ArgumentException("Primary key is not set in the provided entity.");

				primaryKeyFilter.And(col, fieldVal);
			}
			return primaryKeyFilter;
		}

		/// <summary>
		/// Deletes database entities that no longer exist in the collection (they were removed). The original collection must have been deserialized from XML.
		/// </summary>
		/// <param name="conn">Connection provider used to connect to the database.</param>
		/// <param name="modifiedCollection">Current (modified) state of the collection.</param>
		/// <param name="oldSerializedPrimaryKeys">Serialized primary keys of the original (not modified) collection.</param>
		public static void DeleteEntitiesWithCompositePkRemovedFromCollection(IConnectionProvider conn, IEntityCollection modifiedCollection, string[] oldSerializedPrimaryKeys)
		{
			// The entities hold only key values. Marking them Deleted makes SaveCollection remove
			// the matching rows and nothing else.
			EntityCollection removedObjects = CreateEntitiesRemovedFromCollection(modifiedCollection, oldSerializedPrimaryKeys);

			foreach (IEntity obj in removedObjects) obj.EntityState = EntityState.Deleted;

			GetDao(removedObjects.IDbTable, conn).SaveCollection(removedObjects);
		}

		/// <summary>
		/// Generic form for plain enumerables; the table is taken from TEntity, as in the matching
		/// private helper.
		/// </summary>
		public static void DeleteEntitiesWithCompositePkRemovedFromCollection<TEntity>(IConnectionProvider conn, IEnumerable<TEntity> modifiedCollection, string[] oldSerializedPrimaryKeys) where TEntity : IEntity, new()
		{
			EntityCollection removedObjects = CreateEntitiesRemovedFromCollection(modifiedCollection, oldSerializedPrimaryKeys);

			foreach (IEntity obj in removedObjects) obj.EntityState = EntityState.Deleted;

			GetDao(removedObjects.IDbTable, conn).SaveCollection(removedObjects);
		}

		/// <summary>
		/// Adds one null assignment per child foreign-key column, so every part of a composite
		/// foreign key is cleared together.
		/// </summary>
		public static UpdateList CreateSetForeignKeyFieldsToNullClause(DbRelation relation)
		{
			UpdateList expression = new UpdateList();
			foreach (IDbColumn fk in relation.ChildForeignKey)
				expression.Add(fk, (IDbColumn)null);

			return expression;
		}

		/// <summary>
		/// Only relations whose foreign key is set and whose parent is not yet attached are
		/// fetched. A relation with an unset key, or with a parent already loaded, costs nothing.
		/// </summary>
		public static void EnsureParents(IEntity child, params DbRelation[] parentsToFetch)
		{
			List<DbRelation> parentsToFetchList = new List<DbRelation>();

			foreach (DbRelation relation in parentsToFetch)
			{
				if (child.IsForeignKeySet(relation) && child.GetParent(relation) == null)
					parentsToFetchList.Add(relation);
			}

			// Nothing is missing, so no remote call is made.
			if (parentsToFetchList.Count == 0) return;
			
			// All missing parents come back from one call. parents[i] is paired with
			// parentsToFetchList[i], so FetchParents must return them in the order the relations
			// were passed.
			IEntity[] parents = RpcHelper.InvokeStaticMethod<IEntity[], IEntity, DbRelation[]>(DbFetchParents, child, parentsToFetchList.ToArray());
			for (int i = 0; i < parents.Length; i++)
			{
				DbRelation relation = parentsToFetchList[i];
				// Checks again for null, so a parent already present on the child is never
				// replaced.
				if (child.GetParent(relation) == null)
					child.SetParent(relation, parents[i]);
			}
		}

		/// <summary>
		/// Runs on whatever side RpcHelper dispatches to and opens its own connection provider from
		/// the child table's catalog.
		/// </summary>
		[RemoteCallable]
		private static IEntity[] DbFetchParents(IEntity child, DbRelation[] parentsToFetch)
		{
			IEntityDAO dao = GetDao(child, child.Table.Catalog.CreateConnectionProvider());

			return dao.FetchParents(parentsToFetch);
		}

		/// <summary>
		/// Children that already have every required parent are skipped. Each remaining child gets
		/// its own EnsureParents call, and so its own fetch. Every element must be an IEntity.
		/// </summary>
		public static void EnsureParentsForCollection(IList children, params DbRelation[] parentsToFetch)
		{
			int[] childIndexesWithUnspecifiedParents = ArrayUtil.FindAllIndexes<IEntity>(children, kid => ! HasAllDefinedParents(kid, parentsToFetch));
			
			if (childIndexesWithUnspecifiedParents.Length == 0) return;

			foreach (int i in childIndexesWithUnspecifiedParents)
				OrmUtil.EnsureParents((IEntity)children[i], parentsToFetch);
		}

		/// <summary>
		/// A relation whose foreign key is not set counts as satisfied, because there is no parent
		/// to load.
		/// </summary>
		private static bool HasAllDefinedParents(IEntity child, params DbRelation[] requiredParentsIfFkIsSet)
		{
			foreach (DbRelation relation in requiredParentsIfFkIsSet)
			{
				if (child.IsForeignKeySet(relation) && child.GetParent(relation) == null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The parent is fetched first; grandparents are loaded only if a parent was actually
		/// found.
		/// </summary>
		public static void EnsureGrandParents(IEntity child, DbRelation parentToFetch, params DbRelation[] grandParentsToFetch)
		{
			EnsureParents(child, parentToFetch);
			IEntity parent = child.GetParent(parentToFetch);
			if (parent != null)
				EnsureParents(parent, grandParentsToFetch);
		}

		/// <summary>
		/// Each loaded parent receives only the grandparent relations whose Child table matches its
		/// own table by alias and name. For example, a relation from Order to Customer is applied
		/// to the Order parent and ignored for a Product parent.
		/// </summary>
		public static void EnsureGrandParents(IEntity child, DbRelation[] parentsToFetch, DbRelation[] grandParentsToFetch)
		{
			EnsureParents(child, parentsToFetch);
			foreach (DbRelation relation in parentsToFetch)
			{
				IEntity parent = child.GetParent(relation);
				if (parent != null)
				{
					List<DbRelation> grandParentsToFetchForThisParent = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(grandParentsToFetch,
						rel => rel.Child.HasEqualAliasAndNameAs(parent.Table));

					EnsureParents(parent, grandParentsToFetchForThisParent.ToArray());
				}
			}
		}

		/// <summary>
		/// Fetches the entity and the specified parents.
		/// </summary>
		public static IEntity FetchEntity(IEntity entityWithPK, params DbRelation[] parentsToFetch)
		{
			// The entity passed in is sent through RpcHelper and the fetched entity is returned,
			// with the requested parents loaded.
			return RpcHelper.InvokeStaticMethod<IEntity, IEntity, DbRelation[]>(DbFetchEntity, entityWithPK, parentsToFetch);
		}

		/// <summary>
		/// The entity type must be marked [Serializable], otherwise the call fails before any query
		/// runs. The DAO is given a null connection provider.
		/// </summary>
		[RemoteCallable]
		private static IEntity DbFetchEntity(IEntity entityWithPK, params DbRelation[] parentsToFetch)
		{
			if (! entityWithPK.GetType().IsSerializable)
				throw new InvalidOperationException(entityWithPK.GetType().FullName + " is not marked as Serializable.");
			
			IEntityDAO dao = GetDao(entityWithPK, null);

			// SelectOne fills the entity in place, and that same instance is returned. When no row
			// matches, the error lists the key values joined by commas, for example "5,2".
			bool result = dao.SelectOne(parentsToFetch);
			if (!result)
				throw new InvalidOperationException("Table '" + entityWithPK.Table.TableName + "' doesn't contain a record with the requested PK: " +
					ArrayUtil.Concat((object[])entityWithPK.GetPrimaryKeyValue(), ","));

			return entityWithPK;
		}

		/// <summary>
		/// TypeUtil.IsInteger accepts any integer key type here, unlike the Int32-only check in
		/// NewEntity.
		/// </summary>
		public static TEntity FetchEntity<TEntity>(int id, params DbRelation[] parentsToFetch) where TEntity: IEntity, new()
		{
			IEntity entity = new TEntity();
			DbColumnCollection pk = entity.Table.PrimaryKey;

			if(pk.Count != 1 || ! TypeUtil.IsInteger(pk[0].DataType))
				throw new InvalidOperationException("PK must be constructed of exactly one integer field.");

			entity.SetField(pk[0], id);

			return (TEntity) FetchEntity(entity, parentsToFetch);
		}

		/// <summary>
		/// Same as the int overload, but it takes a long id.
		/// </summary>
		public static TEntity FetchEntity<TEntity>(long id, params DbRelation[] parentsToFetch) where TEntity: IEntity, new()
		{
			IEntity entity = new TEntity();
			DbColumnCollection pk = entity.Table.PrimaryKey;

			if(pk.Count != 1 || ! TypeUtil.IsInteger(pk[0].DataType))
				throw new InvalidOperationException("PK must be constructed of exactly one integer field.");

			entity.SetField(pk[0], id);

			return (TEntity) FetchEntity(entity, parentsToFetch);
		}

		/// <summary>
		/// For single text keys; the key column must satisfy TypeUtil.IsText.
		/// </summary>
		public static TEntity FetchEntity<TEntity>(string id, params DbRelation[] parentsToFetch) where TEntity: IEntity, new()
		{
			IEntity entity = new TEntity();
			DbColumnCollection pk = entity.Table.PrimaryKey;

			if(pk.Count != 1 || ! TypeUtil.IsText(pk[0].DataType))
				throw new InvalidOperationException("PK must be constructed of exactly one textual field.");

			entity.SetField(pk[0], id);

			return (TEntity) FetchEntity(entity, parentsToFetch);
		}

		/// <summary>
		/// pkValues must follow Table.PrimaryKey order. Extra values are ignored, and too few throw
		/// IndexOutOfRangeException.
		/// </summary>
		public static TEntity FetchEntity<TEntity>(object[] pkValues, params DbRelation[] parentsToFetch) where TEntity: IEntity, new()
		{
			IEntity entity = new TEntity();
			DbColumnCollection pk = entity.Table.PrimaryKey;

			for (int i = 0; i < pk.Count; i++)
				entity.SetField(pk[i], pkValues[i]);

			return (TEntity) FetchEntity(entity, parentsToFetch);
		}

		/// <summary>
		/// Wraps the parent foreign key in an equality condition and the status change in a
		/// one-column UpdateList.
		/// </summary>
		public static void UpdateLinksToEntitiesRemovedFromCollection(IConnectionProvider conn, IDbColumn parentFkField, object parentFkValue, IEntityCollection modifiedCollection, int[] oldIDs, DbRelation linkToEntities, IDbColumn statusColumn, object deactivatedValue)
		{
			UpdateLinksToEntitiesRemovedFromCollection(conn, new SearchCondition(parentFkField, parentFkValue), modifiedCollection, oldIDs, linkToEntities, new UpdateList(statusColumn, deactivatedValue));
		}

		/// <summary>
		/// The relation is validated before the early returns, so a wrong relation throws even when
		/// nothing would be updated. Example: oldIDs {1,2,3} with the collection now holding 2, 3
		/// and 4 gives removed id 1. That becomes a single UPDATE on the child table filtered by
		/// parentFk AND child foreign key IN (1).
		/// </summary>
		public static void UpdateLinksToEntitiesRemovedFromCollection(IConnectionProvider conn, SearchCondition parentFk, IEntityCollection modifiedCollection, int[] oldIDs, DbRelation linkToEntities, UpdateList setExpressions)
		{
			if (linkToEntities.Parent.TableName != modifiedCollection.IDbTable.TableName)
				throw new InvalidOperationException("Relation specified in the linkToEntities argument does not point to table which contains the entities in the modifiedCollection argument.");

			if (linkToEntities.ChildForeignKey.Length != 1)
				throw new ArgumentException("Primary and foreign keys must be constructed of exactly one integer column.");

			IDbColumn childFkCol = linkToEntities.ChildForeignKey[0];

			if (childFkCol.DataType != typeof(Int32))
				throw new ArgumentException("Primary and foreign keys must be constructed of exactly one integer column.");

			//Avoid superflous updates
			if (ArrayUtil.IsNullOrEmpty(oldIDs)) return;

			// Current ids are read through the property named by the parent primary-key column,
			// not by column name.
			int[] newIDs = ArrayUtil.ToArray<int>(modifiedCollection, linkToEntities.ParentPrimaryKey[0].PropertyName);

			int[] deletedIDs = ArrayUtil.GetDifference(oldIDs, newIDs);

			//Avoid superflous updates.
			if (deletedIDs.Length == 0) return;

			//Deactivate other objects related to deleted 
			IDbTable linkedEntityTable = linkToEntities.Child;
			UpdateStatement updateStatement = new UpdateStatement(linkedEntityTable);
			updateStatement.UpdateList = setExpressions;
			updateStatement.Where.Add(parentFk);
			updateStatement.Where.And(PredicateFactory.In(childFkCol, deletedIDs));
			updateStatement.Execute(conn);
		}

		/// <summary>
		/// Generic version: the child foreign-key column type is not checked, so T must match the
		/// values stored in that column and in the parent key property.
		/// </summary>
		public static void UpdateLinksToEntitiesRemovedFromCollection<T>(IConnectionProvider conn, SearchCondition parentFk, IEntityCollection modifiedCollection, T[] oldIDs, DbRelation linkToEntities, UpdateList setExpressions)
		{
			if (linkToEntities.Parent.TableName != modifiedCollection.IDbTable.TableName)
				throw new InvalidOperationException("Relation specified in the linkToEntities argument does not point to table which contains the entities in the modifiedCollection argument.");

			if (linkToEntities.ChildForeignKey.Length != 1)
				throw new ArgumentException("Primary and foreign keys must be constructed of exactly one column.");

			IDbColumn childFkCol = linkToEntities.ChildForeignKey[0];

			//Avoid superflous updates
			if (ArrayUtil.IsNullOrEmpty(oldIDs)) return;

			T[] newIDs = ArrayUtil.ToArray<T>(modifiedCollection, linkToEntities.ParentPrimaryKey[0].PropertyName);
			List<T> deletedIDs = ArrayUtil.GetDifference<List<T>, T>(oldIDs, newIDs);

			//Avoid superflous updates.
			if (ArrayUtil.IsNullOrEmpty(deletedIDs)) return;

			//Deactivate other objects related to deleted 
			IDbTable linkedEntityTable = linkToEntities.Child;
			UpdateStatement updateStatement = new UpdateStatement(linkedEntityTable);
			updateStatement.UpdateList = setExpressions;
			updateStatement.Where.Add(parentFk);
			updateStatement.Where.And(PredicateFactory.In(childFkCol, deletedIDs.ToArray()));
			updateStatement.Execute(conn);
		}

		/// <summary>
		/// Collection entities whose single Int32 key is not in oldIDs count as new, and a null
		/// oldIDs counts as empty. linkBuilder makes one TLink per new entity, and all links are
		/// saved with one SaveCollection call. When there are no new entities, nothing is saved.
		/// </summary>
		public static void InsertLinksToNewEntitiesInCollection<TLink, TParent>(IConnectionProvider conn, IEntityCollection modifiedCollection, int[] oldIDs, Delegates.Function<TLink, TParent> linkBuilder)
			where TLink: IEntity, new()
			where TParent: IEntity, new()
		{
			if (modifiedCollection.IDbTable.PrimaryKey.Count != 1)
				throw new ArgumentException("Primary key must be constructed of exactly one integer column.");

			IDbColumn parentIdCol = modifiedCollection.IDbTable.PrimaryKey[0];

			if (parentIdCol.DataType != typeof(Int32))
				throw new ArgumentException("Primary key must be constructed of exactly one integer column.");

			if (oldIDs == null) oldIDs = new int[0];

			Predicate<TParent> hasNoIdInList = ent =>
			{
				// Only the first key value is read, which is enough because the key was checked
				// above to be a single column.
				int id = Convert.ToInt32(((object[])ent.GetPrimaryKeyValue())[0]);
				return ! ArrayUtil.Contains(oldIDs, id);
			};

			List<TParent> newEntities = ArrayUtil.FindAll<List<TParent>, TParent>(modifiedCollection, hasNoIdInList);
			
			if (newEntities.Count == 0) return;

			TLink sample = new TLink();
			IDbTable linkTable = sample.Table;

			EntityCollection newLinks = new EntityCollection(linkTable);
			foreach (TParent parent in newEntities)
				newLinks.Add(linkBuilder(parent));

			IEntityDAO dao = GetDao(newLinks.IDbTable, conn);
			dao.SaveCollection(newLinks);
		}

		/// <summary>
		/// Answers whether subNode lies under parentNode in a self-referencing table; the check
		/// runs through RpcHelper.
		/// </summary>
		public static bool IsSubNode(DbRelation recursiveRelation, IEntity parentNode, IEntity subNode)
		{
			return RpcHelper.InvokeStaticMethod<bool, DbRelation, IEntity, IEntity>(DbIsSubNode, recursiveRelation, parentNode, subNode);
		}

		/// <summary>
		/// Both nodes and both ends of the relation must name the same table. The DAO is built from
		/// parentNode with a null connection provider.
		/// </summary>
		[RemoteCallable]
		private static bool DbIsSubNode(DbRelation recursiveRelation, IEntity parentNode, IEntity subNode)
		{
			EnsureAllObjectsReferToSameTable(recursiveRelation, parentNode, subNode);

			IEntityDAO dao = GetDao(parentNode, null);
			return dao.IsSubNode(recursiveRelation, subNode);
		}

		/// <summary>
		/// Tables are compared by TableName only; aliases are ignored.
		/// </summary>
		private static void EnsureAllObjectsReferToSameTable(DbRelation recursiveRelation, IEntity node1, IEntity node2)
		{
			string tableName = recursiveRelation.Child.TableName;
			bool refersToSameTable =
				tableName == recursiveRelation.Parent.TableName &&
				tableName == node1.Table.TableName && tableName == node2.Table.TableName;

			if (!refersToSameTable)
				throw new InvalidOperationException("All objects must refer to the same database table/view.");
		}

		/// <summary>
		/// Id-based overload. The ids become key-only entities, so the table needs a single Int32
		/// key.
		/// </summary>
		public static bool IsSubNode(DbRelation recursiveRelation, int parentNodeId, int subNodeId)
		{
			return RpcHelper.InvokeStaticMethod<bool, DbRelation, int, int>(DbIsSubNode, recursiveRelation, parentNodeId, subNodeId);
		}

		[RemoteCallable]
		private static bool DbIsSubNode(DbRelation recursiveRelation, int parentNodeId, int subNodeId)
		{
			// Verifies that the relation is self-referencing before any entity is built; NewEntity
			// then enforces the key shape.
			EnsureRecursiveRelation(recursiveRelation);

			IDbTable table = recursiveRelation.Parent;
			IEntity parentNode = NewEntity(table, parentNodeId);
			IEntity subNode = NewEntity(table, subNodeId);

			IEntityDAO dao = GetDao(parentNode, null);
			return dao.IsSubNode(recursiveRelation, subNode);
		}

		/// <summary>
		/// A relation counts as recursive when its parent and child table names are equal.
		/// </summary>
		private static void EnsureRecursiveRelation(DbRelation recursiveRelation)
		{
			bool isRecursiveRelation = recursiveRelation.Child.TableName == recursiveRelation.Parent.TableName;
			if (! isRecursiveRelation)
				throw new InvalidOperationException("The provided relation does not specify a recursive relation.");
		}

		/// <summary>
		/// Validates each child object and incorporates the validation results into a single list.
		/// Adds the name of the collection property to each rule and returns the broken rules.
		/// </summary>
		/// <param name="children">The collection of child objects.</param>
		/// <param name="childrenPropertyName">The name of the collection property in the parent business object.</param>
		/// <param name="convertToBizObjMethod">Method which converts the child objects to business objects.</param>
		/// <param name="level">Determines which master/dependent rules should be included in this validation iteration.</param>
		/// <param name="messageSourceCulture">Culture passed to the conversion method.</param>
		/// <returns>Collection of broken (child) rules.</returns>
		public static BusinessRuleCollection ValidateChildren(IEntityCollection children, string childrenPropertyName, Delegates.Procedure<IEntityCollection, CultureInfo> convertToBizObjMethod, ValidationLevel level, CultureInfo messageSourceCulture)
		{
			BusinessRuleCollection result = new BusinessRuleCollection();

			// The conversion must run first. The foreach below casts every element to
			// ISelfValidatingObject, and an unconverted child would throw InvalidCastException.
			convertToBizObjMethod(children, messageSourceCulture);

			foreach (ISelfValidatingObject child in children)
				result.Add(child.Validate(level));

			// Prefixing each rule with the collection property name ties child errors to the
			// parent's property. An empty or null name leaves the rules unchanged.
			if (! string.IsNullOrEmpty(childrenPropertyName))
			{
				foreach (BusinessRule rule in result)
					rule.AddField(childrenPropertyName);
			}

			return result.GetBrokenRules();
		}

		/// <summary>
		/// The converter key is the table name plus "_FieldError", for example
		/// "Customer_FieldError". Each column is registered with the caption looked up by its
		/// property name.
		/// </summary>
		public static FieldErrorsToRulesConverter CreateFieldErrorsToRulesConverter(ISelfValidatingObject bizobj, IEntity dbEntity, ICaptionProvider captions)
		{
			FieldErrorsToRulesConverter result = new FieldErrorsToRulesConverter(dbEntity.Table.TableName + "_FieldError", bizobj.MessageSource);

			foreach (IDbColumn field in dbEntity.Table.Columns)
				result.AddField(field, captions.GetFieldCaption(field.PropertyName));

			return result;
		}

		/// <summary>
		/// Converts 
		/// <seealso cref="IEntity.ValidateAllFields"/>
		/// to <seealso cref="BusinessRuleCollection"/>
		/// </summary>
		public static BusinessRuleCollection CheckFieldConstraints(ISelfValidatingObject bizobj, IEntity dbEntity, ICaptionProvider captions, FieldErrorsToRulesConverter fieldErrorsConverter)
		{
			// Reuses a converter built earlier, which avoids rebuilding captions on every
			// validation.
			FieldError[] errors = dbEntity.ValidateAllFields();

			BusinessRuleCollection result = fieldErrorsConverter.ConvertMulti(errors);

			return result;
		}

		/// <summary>
		/// Converts 
		/// <seealso cref="IEntity.ValidateAllFields"/>
		/// to <seealso cref="BusinessRuleCollection"/>
		/// </summary>
		public static BusinessRuleCollection CheckFieldConstraints(ISelfValidatingObject bizobj, IEntity dbEntity, ICaptionProvider captions)
		{
			FieldError[] errors = dbEntity.ValidateAllFields();

			// Builds a new converter on each call, so every column caption is looked up again.
			FieldErrorsToRulesConverter converter = CreateFieldErrorsToRulesConverter(bizobj, dbEntity, captions);

			BusinessRuleCollection result = converter.ConvertMulti(errors);

			return result;
		}

		/// <summary>
		/// The business object supplies its own captions. The cast chooses ICaptionProvider's
		/// MessageSource for the converter.
		/// </summary>
		public static FieldErrorsToRulesConverter CreateFieldErrorsToRulesConverter<T>(T bizobj) where T: ISelfValidatingObject, IEntity, ICaptionProvider
		{
			FieldErrorsToRulesConverter result = new FieldErrorsToRulesConverter(bizobj.Table.TableName + "_FieldError", ((ICaptionProvider)bizobj).MessageSource);

			foreach (IDbColumn field in bizobj.Table.Columns)
				result.AddField(field, bizobj.GetFieldCaption(field.PropertyName));

			return result;
		}

		/// <summary>
		/// Converts 
		/// <seealso cref="IEntity.ValidateAllFields"/>
		/// to <seealso cref="BusinessRuleCollection"/>
		/// </summary>
		public static BusinessRuleCollection CheckFieldConstraints<T>(T bizobj, CheckFieldConstraintsFlags options) where T: ISelfValidatingObject, IEntity, ICaptionProvider
		{
			// The same object fills all three roles, which matches the non-generic converter
			// factory.
			FieldErrorsToRulesConverter converter = CreateFieldErrorsToRulesConverter(bizobj, bizobj, bizobj);

			return CheckFieldConstraints(bizobj, options, converter);
		}

		/// <summary>
		/// Extra checks run only when their flag is set and no earlier error has a nonzero code.
		/// Example: with both flags and a foreign-key value of -5, the first check adds an error,
		/// so the zero check is skipped. With only ZeroNotAllowedInIntegerFkField, -5 passes and 0
		/// fails.
		/// </summary>
		public static BusinessRuleCollection CheckFieldConstraints<T>(T bizobj, CheckFieldConstraintsFlags options, FieldErrorsToRulesConverter fieldErrorsConverter) where T: ISelfValidatingObject, IEntity, ICaptionProvider
		{
			List<FieldError> errors = new List<FieldError>(bizobj.ValidateAllFields());

			if (((options & ConstraintsType.IntegerNoNullFkFieldsMustBeGreaterThanZero) > 0) && !HasErrors(errors))
				CheckIntegerNoNullFkFieldsMustBeGreaterThanZero(bizobj, errors);

			if (((options & ConstraintsType.ZeroNotAllowedInIntegerFkField) > 0) && !HasErrors(errors))
				CheckZeroNotAllowedInIntegerFkField(bizobj, errors);

			BusinessRuleCollection result = fieldErrorsConverter.ConvertMulti(errors);

			return result;
		}

		//Fields must be greater than zero if they are FK, not NULLable and integer type.
		private static void CheckIntegerNoNullFkFieldsMustBeGreaterThanZero<T>(T bizobj, List<FieldError> errors) where T: ISelfValidatingObject, IEntity, ICaptionProvider
		{
			// Only columns that are foreign-key parts, non-nullable and of integer type are
			// checked. Null values are skipped.
			List<IDbColumn> relevantColumns = ArrayUtil.FindAll<List<IDbColumn>, IDbColumn>(bizobj.Table.Columns, col => IsNonNullIntFkField(col));

			foreach (IDbColumn col in relevantColumns)
			{
				object fieldVal = bizobj.GetField(col);
				// Convert.ToInt64 covers every integer width. 0 and -3 are flagged; 1 passes.
				if (fieldVal != null && Convert.ToInt64(fieldVal) < 1)
					errors.Add(new FieldError(col, FieldErrorCode.ValueIsInvalid, fieldVal));
			}
		}

		//Fields must not be 0.
		private static void CheckZeroNotAllowedInIntegerFkField<T>(T bizobj, List<FieldError> errors) where T: ISelfValidatingObject, IEntity, ICaptionProvider
		{
			// Same column selection as the greater-than-zero check, but only an exact 0 is
			// rejected, so negative values pass.
			List<IDbColumn> relevantColumns = ArrayUtil.FindAll<List<IDbColumn>, IDbColumn>(bizobj.Table.Columns, col => IsNonNullIntFkField(col));

			foreach (IDbColumn col in relevantColumns)
			{
				object fieldVal = bizobj.GetField(col);
				if (fieldVal != null && Convert.ToInt64(fieldVal) == 0)
					errors.Add(new FieldError(col, FieldErrorCode.ValueIsInvalid, fieldVal));
			}
		}

		private static bool IsNonNullIntFkField(IDbColumn col)
		{
			return col.IsForeignKeyPart && !col.IsNullable && TypeUtil.IsInteger(col.DataType);
		}

		/// <summary>
		/// Entries whose ErrorCode is 0 do not count, so they never block the extra checks.
		/// </summary>
		private static bool HasErrors(IEnumerable<FieldError> errors)
		{
			return ArrayUtil.Exists(errors, err => err.ErrorCode != 0);
		}

		/// <summary>
		/// Creates a <seealso cref="CodeList"/> containing contents of
		/// the database table of <c>valueField</c> and filtered using <c>filter</c> predicate.
		/// </summary>
		/// <param name="conn">Connection provider used to connect to the database. May be null.</param>
		/// <param name="valueField">Value field.</param>
		/// <param name="displayField">Display field.</param>
		/// <param name="filter">Selection predicate. May be null.</param>
		/// <returns>Code list containing selected values and order by display field.</returns>
		public static ICodeList FetchCodeList(IConnectionProvider conn, IDbColumn valueField, IDbColumn displayField, SearchCondition filter)
		{
			// Both fields must come from one table with equal alias and name, because the select
			// reads only that table.
			IDbTable table = valueField.Table;
			if (table == null)
				throw new Exception("Parent table of the field must be set.");
			if (!table.HasEqualAliasAndNameAs(displayField.Table))
				throw new Exception("Value and display field must belong to the same table.");

			SelectStatement stmt = new SelectStatement(table);
			stmt.SelectList.Add(valueField);
			stmt.SelectList.Add(displayField);
			// Rows are ordered by the display field.
			stmt.OrderBy.Add(displayField);

			if (filter != null)
				stmt.Where = filter;

			// When conn is null, the statement keeps its default connection provider.
			if (conn != null)
				stmt.ConnectionProvider = conn;

			DataTable dataTable = stmt.Execute();

			// The code list reads values and captions from the result by column name.
			ICodeList codeList = new CodeList(dataTable, valueField.ColumnName, displayField.ColumnName);
			return codeList;
		}

		/// <summary>
		/// Creates and populates a <seealso cref="CodeList"/> containing contents of
		/// the database table of <c>valueField</c> and sorted by <c>displayField</c>,
		/// <c>filter</c> predicate and <c>orderByField</c>.
		/// </summary>
		/// <param name="conn">Connection provider used to connect to the database. May be null.</param>
		/// <param name="valueField">Value field.</param>
		/// <param name="displayField">Display field.</param>
		/// <param name="filter">Selection predicate. May be null.</param>
		/// <param name="orderByField">OrderBy field (provides consistent results).</param>
		/// <returns>New code list.</returns>
		public static ICodeList FetchCodeList(IConnectionProvider conn, IDbColumn valueField, IDbColumn displayField, SearchCondition filter, IDbColumn orderByField)
		{
			IDbTable table = valueField.Table;
			if (table == null)
				throw new Exception("Parent table of the field must be set.");
			if (!table.HasEqualAliasAndNameAs(displayField.Table))
				throw new Exception("Value and display field must belong to the same table.");

			SelectStatement stmt = new SelectStatement(table);
			stmt.SelectList.Add(valueField);
			stmt.SelectList.Add(displayField);

			// orderByField, when given, replaces the display-field ordering rather than adding to
			// it.
			if (orderByField != null)
				stmt.OrderBy.Add(orderByField);
			else
				stmt.OrderBy.Add(displayField);

			if (filter != null)
				stmt.Where = filter;

			if (conn != null)
				stmt.ConnectionProvider = conn;

			DataTable dataTable = stmt.Execute();

			ICodeList codeList = new CodeList(dataTable, valueField.ColumnName, displayField.ColumnName);
			return codeList;
		}

		/// <summary>
		/// Sets the property value on the business object.
		/// </summary>
		public static void SetPropertyValue(object bizObject, string propertyName, object val)
		{
			// Entities are tried first by matching propertyName to a column's PropertyName.
			// Reflection on a public property is the fallback and throws when no property of that
			// name exists.
			bool valueSet = false;

			if (bizObject is IEntity) valueSet = SetEntityProperty((IEntity) bizObject, propertyName, val);

			if (! valueSet)
			{
				PropertyInfo prop = bizObject.GetType().GetProperty(propertyName);
				if (prop == null)
					throw new Exception("Specified property (" + propertyName + ") doesn't belong to class + " + bizObject.GetType().ToString() + ".");

				prop.SetValue(bizObject, val, null);
			}
		}

		/// <summary>
		/// Returns false when no column maps to the property name, which sends the caller to
		/// reflection.
		/// </summary>
		private static bool SetEntityProperty(IEntity entity, string propertyName, object val)
		{
			IDbColumn field = entity.Table.Columns.GetByPropertyName(propertyName);
			bool valueSet = (field != null);
			if (field != null)
				entity.SetField(field, val);
			return valueSet;
		}

		public static string[] GetChangedPropertyNames(IEntity oldData, IEntity newData)
		{
			List<string> result = new List<string>();

			foreach (IDbColumn col in oldData.Table.Columns)
			{
				bool isEditableDbField = ! (col.IsPrimaryKeyPart || col.AutoIncrement || col.IsAutoGenerated);

				if (! isEditableDbField) continue;

				IDbColumn newDataCol = newData.Table.Columns.GetByPropertyName(col.PropertyName);
				if (newDataCol != null)
				{
					string oldValue = Convert.ToString(oldData.GetField(col), CultureInfo.InvariantCulture);
					string newValue = Convert.ToString(newData.GetField(newDataCol), CultureInfo.InvariantCulture);

					if (oldValue != newValue) result.Add(col.PropertyName);
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Gathers, for each foreign key, the parent table's default column. Two foreign keys to
		/// the same parent add that column twice.
		/// </summary>
		public static ICollection<IDbColumn> GetDefaultFieldsForAllParents(IBusinessObject bizObject)
		{
			List<IDbColumn> _defaultFields = new List<IDbColumn>();

			foreach(DbRelation rel in bizObject.Table.ForeignKeys)
			{
				IDbColumn defaultField = TryGetDefaultField(rel.Parent);
				if (defaultField != null)
					_defaultFields.Add(defaultField);
			}
			return _defaultFields;
		}

		/// <summary>
		/// Returns null unless the parent's entity is an IDataObject whose descriptor names a
		/// default property that maps to a column.
		/// </summary>
		private static IDbColumn TryGetDefaultField(IDbTable parentTable)
		{
			IDataObject dataObject = parentTable.NewEntity() as IDataObject;
			if (dataObject == null)
				return null;

			string defaultPropertyName = dataObject.GetDataObjectDescriptor().Fields.DefaultPropertyName;
			return defaultPropertyName != null ? dataObject.Table.Columns.GetByPropertyName(defaultPropertyName) : null;
		}

		/// <summary>
		/// Bit flags that can be combined. Default (0) runs only ValidateAllFields, and each set
		/// bit enables one extra foreign-key check.
		/// </summary>
		[Flags]
		public enum CheckFieldConstraintsFlags
		{
			Default = 0,
			IntegerNoNullFkFieldsMustBeGreaterThanZero = 0x1,
			ZeroNotAllowedInIntegerFkField = 0x2
		}
	}
}
