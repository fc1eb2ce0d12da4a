using System;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
  /// <summary>This class provides caching services for all entities (separately for each logical layer).</summary>
  public static class EntityCache
  {
    /// <summary>
    /// The key holds the type name, the access scope in hex and the PK values, so objects fetched
    /// at different detail levels are cached separately.
    /// </summary>
    private const String ObjectCacheKeyFormat = "ObjectCache-E658C1D1-DF61-4de2-A713-54FB42813A91_{0}_L{1}_PK:{2}";
    
    /// <summary>Gets the default timespan for which the data is stored (can be set via Configuration file).</summary>
    public static int DefaultAbsoluteExpirationInMinutes
    {
      get; private set;
    }

    static EntityCache()
    {
      int? interval = NumberParser.ParseInt(ConfigurationManager.AppSettings["RentaRel.BusinessLayer.EntityCache.DefaultAbsoluteExpirationInMinutes"]);
      // A missing or unparsable app setting falls back to the global cache default. The value is
      // read once per AppDomain.
      DefaultAbsoluteExpirationInMinutes = interval ?? GlobalCache.DefaultAbsoluteExpirationInMinutes;
    }

    /// <summary>
    /// Uses a different prefix from ObjectCacheKeyFormat, so plain entities and business objects
    /// with the same PK never share a cache slot.
    /// </summary>
    private const String EntityCacheKeyFormat = "EntityCache-DD3511F3-CA99-45da-B4B1-2AFC05D8C6A9_{0}_L:{1}_PK:{2}";

    /// <summary>
    /// Gets a Business Object instance identified by the provided entity that holds the PK value and also by the specified DataAccessScope.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Fetch it from the database.
    /// </summary>
    /// <typeparam name="TBizObject">Type of Business Object for the Cache to Retrieve.</typeparam>
    /// <param name="actionInitiator">Actor whose credentials will be used to determine whether the operation should succeed.</param>
    /// <param name="detailLevel">Access Scope that should be pre-Fetched into the Object.</param>
    /// <param name="entityWithPK">The object itself is not important, but the Primary Key values will be extracted from it.</param>
    /// <returns>Returns the requested Entity with the Primary Key fields from the provided entity.</returns>
    public static TBizObject GetObject<TBizObject>(IActor actionInitiator, DataAccessScope detailLevel, IEntity entityWithPK)
      where TBizObject : class, IBusinessObject, IEntity, new()
    {
      // The cache stores binary-serialized bytes, so a type without [Serializable] is refused up
      // front instead of failing inside the serializer.
      if (!typeof(TBizObject).IsSerializable)
        throw new InvalidOperationException(typeof(TBizObject).FullName + " is not marked as Serializable.");

      // PK values are joined with a comma without escaping. Text keys "a,b" and ("a","b") would
      // build the same key string.
      String pkValue = ArrayUtil.Concat((Object[]) entityWithPK.GetPrimaryKeyValue(), ",");

      String key = String.Format(EntityCache.ObjectCacheKeyFormat, typeof(TBizObject).FullName, detailLevel.Value.ToString("X"), pkValue);
      // A missing entry or a non-byte-array entry both count as a miss and cause a database fetch.
      Byte[] serializedBuffer = GlobalCache.GetData(key) as Byte[];

      if (serializedBuffer == null)
      {
        // Only the PK columns are copied onto a new instance, so Fetch loads a record that no
        // other state from the caller can affect.
        TBizObject entity = new TBizObject();
        foreach (RentaRel.Core.IDbColumn column in entityWithPK.Table.PrimaryKey)
        {
          entity.SetField(column, entityWithPK.GetField(column));
        }

        // The fetch runs with the caller's actor, yet the result is cached under a key that
        // ignores the actor. Later callers receive it from the cache without their own fetch, so
        // each caller's read permission is checked on the result below.
        bool fetchResult = entity.Fetch(actionInitiator, detailLevel, false);

        if (!fetchResult)
          throw new InvalidOperationException("Table '" + entityWithPK.Table.TableName + "' doesn't contain a record with the requested PK: " + pkValue);

        // The serialized form is stored rather than the instance, and every call deserializes a
        // new copy, so callers can change their result without affecting the cache.
        serializedBuffer = Serializer.SerializeWithBinaryFormater(entity);

        // The table name is passed with the entry, presumably for dependency grouping in
        // GlobalCache.
        GlobalCache.SetData(key, serializedBuffer, DefaultAbsoluteExpirationInMinutes, false, entity.Table.TableName);
      }

      TBizObject result = (TBizObject) Serializer.DeserializeWithBinaryFormater(serializedBuffer);
      SecurityUtil.EnforceRules(true, result.GrantFetch, actionInitiator);
      return result;
    }

    /// <summary>
    /// Gets a Business Object instance identified by the provided Integer key and also by the specified DataAccessScope.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Fetch it from the database.
    /// Note that the specified TBizObject must have exactly one Integer field as its PK.
    /// </summary>
    /// <typeparam name="TBizObject">Type of Business Object for the Cache to Retrieve.</typeparam>
    /// <param name="actionInitiator">Actor whose credentials will be used to determine whether the operation should succeed.</param>
    /// <param name="detailLevel">Access Scope that should be pre-Fetched into the Object.</param>
    /// <param name="id">Key to use for Fetching - this is assigned to the single PK field in TBizObject.</param>
    /// <returns>Returns the requested Object identified by the provided ID.</returns>
    public static TBizObject GetObject<TBizObject>(IActor actionInitiator, DataAccessScope detailLevel, int id)
      where TBizObject : class, IBusinessObject, IEntity, new()
    {
      IEntity entityWithPK = new TBizObject();
      RentaRel.Core.DbColumnCollection primaryKey = entityWithPK.Table.PrimaryKey;

      // Rejects composite or non-Int32 keys before SetField, so the int cannot be written into a
      // column of another type.
      if (primaryKey.Count != 1 || primaryKey[0].DataType != typeof(Int32))
        throw new InvalidOperationException("PK must be constructed of exactly one 32bit integer field.");

      entityWithPK.SetField(primaryKey[0], id);

      return GetObject<TBizObject>(actionInitiator, detailLevel, entityWithPK);
    }

    /// <summary>
    /// Gets a Business Object instance identified by the provided String key and also by the specified DataAccessScope.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Fetch it from the database.
    /// Note that the specified TBizObject must have exactly one String field as its PK.
    /// </summary>
    /// <typeparam name="TBizObject">Type of Business Object for the Cache to Retrieve.</typeparam>
    /// <param name="actionInitiator">Actor whose credentials will be used to determine whether the operation should succeed.</param>
    /// <param name="detailLevel">Access Scope that should be pre-Fetched into the Object.</param>
    /// <param name="id">Key to use for Fetching - this is assigned to the single PK field in TBizObject.</param>
    /// <returns>Returns the requested Object identified by the provided ID.</returns>
    public static TBizObject GetObject<TBizObject>(IActor actionInitiator, DataAccessScope detailLevel, String id)
      where TBizObject : class, IBusinessObject, IEntity, new()
    {
      IEntity entityWithPK = new TBizObject();
      RentaRel.Core.DbColumnCollection primaryKey = entityWithPK.Table.PrimaryKey;

      // The text check accepts any type TypeUtil treats as textual, not only System.String.
      if (primaryKey.Count != 1 || !TypeUtil.IsText(primaryKey[0].DataType))
        throw new InvalidOperationException("PK must be constructed of exactly one textual field.");

      entityWithPK.SetField(primaryKey[0], id);

      return GetObject<TBizObject>(actionInitiator, detailLevel, entityWithPK);
    }

    /// <summary>Gets a specialized version of <see cref="IEntity"/> that holds the PK values populated from the provided entity.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Select it from the database.
    /// Important gotchas:
    /// 1. If your parentsToFetch includes tables that are not defined as "Global", you will get inconsistent cache content.</summary>
    /// <param name="entityWithPK">The object itself is not important, but the Primary Key values will be extracted from it.</param>
    /// <param name="parentsToFetch">List of relations to use when fetching the entity.</param>
    /// <returns>Returns the requested Entity with the Primary Key fields from the provided entity.</returns>
    public static IEntity GetEntity(IEntity entityWithPK, params DbRelation[] parentsToFetch)
    {
      if (!entityWithPK.GetType().IsSerializable)
        throw new InvalidOperationException(entityWithPK.GetType().FullName + " is not marked as Serializable.");

      String pkValue = ArrayUtil.Concat((Object[]) entityWithPK.GetPrimaryKeyValue(), ",");
      // Parent table names become part of the key, so the same record fetched with different
      // relation lists is cached as separate entries. Order matters: "A,B" and "B,A" differ.
      String parentsList = ArrayUtil.Concat(parentsToFetch, ",", delegate (DbRelation rel) { return rel.Parent.TableName; });
      String key = String.Format(EntityCacheKeyFormat, entityWithPK.GetType().FullName, parentsList, pkValue);
      Byte[] serializedBuffer = GlobalCache.GetData(key) as Byte[];

      if (serializedBuffer == null)
      {
        // The database read goes through RpcHelper rather than a direct call to DbGetEntity.
        // DbGetEntity also writes the cache, so after a miss here the entry may be stored twice
        // with the same data.
        IEntity entity =
          RpcHelper.InvokeStaticMethod<IEntity, IEntity, RentaRel.Core.DbRelation[]>(
            DbGetEntity, entityWithPK, parentsToFetch);

        serializedBuffer = Serializer.SerializeWithBinaryFormater(entity);

        GlobalCache.SetData(key, serializedBuffer, DefaultAbsoluteExpirationInMinutes, false, entityWithPK.Table.TableName);
      }

      IEntity result = (IEntity) Serializer.DeserializeWithBinaryFormater(serializedBuffer);
      return result;
    }
    
    [RemoteCallable]
    private static IEntity DbGetEntity(IEntity entityWithPK, params RentaRel.Core.DbRelation[] parentsToFetch)
    {
      if (!entityWithPK.GetType().IsSerializable)
        throw new InvalidOperationException(entityWithPK.GetType().FullName + " is not marked as Serializable.");

      String pkValue = ArrayUtil.Concat((Object[]) entityWithPK.GetPrimaryKeyValue(), ",");
      String parentsList = ArrayUtil.Concat(parentsToFetch, ",", delegate (RentaRel.Core.DbRelation rel) { return rel.Parent.TableName; });
      String key = String.Format(EntityCacheKeyFormat, entityWithPK.GetType().FullName, parentsList, pkValue);
      Byte[] serializedBuffer = GlobalCache.GetData(key) as Byte[];

      if (serializedBuffer == null)
      {
        // Works on a clone so that SelectOne does not overwrite the caller's entity.
        RentaRel.Core.IEntity entity = (RentaRel.Core.IEntity) RentaRel.Core.EntityExtensions.Clone(entityWithPK);

        // A null second argument is passed to the DAO factory; no connection or transaction from
        // the caller is used.
        RentaRel.Core.IEntityDAO dao = RentaRel.Core.EntityDaoFactory.GetEntityDAO(entity, null);
        bool selectOneResult = dao.SelectOne(parentsToFetch);

        if (!selectOneResult)
          throw new InvalidOperationException("Table '" + entityWithPK.Table.TableName + "' doesn't contain a record with the requested PK: " + pkValue);

        serializedBuffer = Serializer.SerializeWithBinaryFormater(entity);

        GlobalCache.SetData(key, serializedBuffer, DefaultAbsoluteExpirationInMinutes, false, entityWithPK.Table.TableName);
      }

      IEntity result = (IEntity) Serializer.DeserializeWithBinaryFormater(serializedBuffer);
      return result;
    }

    /// <summary>Gets a specialized version of <see cref="IEntity"/> that holds the PK value populated from the provided Int32 value.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Select it from the database.
    /// Important gotchas:
    /// 1. If your parentsToFetch includes tables that are not defined as "Global", you will get inconsistent cache content.</summary>
    /// <typeparam name="TEntity">Type of Entity for which PK is self-populated.</typeparam>
    /// <param name="id">Key to use for Fetching - this is assigned to the single PK field in TEntity.</param>
    /// <param name="parentsToFetch">List of relations to use when fetching the entity.</param>
    public static TEntity GetEntity<TEntity>(int id, params RentaRel.Core.DbRelation[] parentsToFetch)
      where TEntity : IEntity, new()
    {
      IEntity entityWithPK = new TEntity();
      RentaRel.Core.DbColumnCollection primaryKey = entityWithPK.Table.PrimaryKey;

      if (primaryKey.Count != 1 || primaryKey[0].DataType != typeof(Int32))
        throw new InvalidOperationException("PK must be constructed of exactly one 32bit integer field.");

      entityWithPK.SetField(primaryKey[0], id);

      return (TEntity) GetEntity(entityWithPK, parentsToFetch);
    }

    /// <summary>Gets a specialized version of <see cref="IEntity"/> that holds the PK value populated from the provided String value.
    /// This method will attempt to retrieve the object from the Cache, or if it's not found there, it will attempt to Select it from the database.
    /// Important gotchas:
    /// 1. If your parentsToFetch includes tables that are not defined as "Global", you will get inconsistent cache content.</summary>
    /// <typeparam name="TEntity">Type of Entity for which PK is self-populated.</typeparam>
    /// <param name="id">Key to use for Fetching - this is assigned to the single PK field in TEntity.</param>
    /// <param name="parentsToFetch">List of relations to use when fetching the entity.</param>
    public static TEntity GetEntity<TEntity>(String id, params RentaRel.Core.DbRelation[] parentsToFetch)
      where TEntity : RentaRel.Core.IEntity, new()
    {
      IEntity entityWithPK = new TEntity();
      RentaRel.Core.DbColumnCollection primaryKey = entityWithPK.Table.PrimaryKey;

      if (primaryKey.Count != 1 || !TypeUtil.IsText(primaryKey[0].DataType))
        throw new InvalidOperationException("PK must be constructed of exactly one textual field.");

      entityWithPK.SetField(primaryKey[0], id);

      return (TEntity) GetEntity(entityWithPK, parentsToFetch);
    }

    /// <summary>Iterates through entity&apos;s parents for the specific relation and makes sure that all the parents were loaded from the cache.</summary>
    /// <param name="child">Entity to traverse.</param>
    /// <param name="parentsToFetch">Parent relations.</param>
    public static void EnsureParents(IEntity child, params RentaRel.Core.DbRelation[] parentsToFetch)
    {
      // HasAllParents looks at all of the table's foreign keys, not only parentsToFetch. An early
      // return therefore needs every non-null FK on the table to have a loaded parent.
      if (HasAllParents(child, parentsToFetch))
        return;

      foreach (RentaRel.Core.DbRelation fk in parentsToFetch)
      {
        // A relation is skipped when any FK column is null, since there is no parent to look up,
        // or when its parent is already attached.
        bool needFetchingParent = IsSetFkValue(child, fk) && child.GetParent(fk) == null;

        if (!needFetchingParent)
          continue;

        IEntity parentWithPk = InitParentWithPk(child, fk);
        // The parent is loaded through the cache with no relations of its own, so its own parents
        // are not filled in.
        IEntity parentEntity = GetEntity(parentWithPk);
        child.SetParent(fk, parentEntity);
      }
    }

    /// <summary>
    /// Builds a parent entity that holds only the primary key, copied position by position from the
    /// child's FK columns. ParentPrimaryKey and ChildForeignKey must be the same length and in
    /// matching order.
    /// </summary>
    private static IEntity InitParentWithPk(IEntity child, RentaRel.Core.DbRelation fk)
    {
      IEntity parent = fk.Parent.NewEntity();

      // Copy FK values from child to PK values of parent
      for (int i = 0; i < fk.ChildForeignKey.Length; i++)
      {
        RentaRel.Core.IDbColumn parentPrimaryKey = fk.ParentPrimaryKey[i];
        RentaRel.Core.IDbColumn childForeignKey = fk.ChildForeignKey[i];
        Object value = child.GetField(childForeignKey);
        parent.SetField(parentPrimaryKey, value);
      }

      return parent;
    }

    private static bool HasAllParents(IEntity child, params RentaRel.Core.DbRelation[] parentsToFetch)
    {
      foreach (RentaRel.Core.DbRelation fk in child.Table.ForeignKeys)
      {
        bool validFk = IsSetFkValue(child, fk);
        bool missingParent = validFk && child.GetParent(fk) == null;

        if (missingParent)
          return false;
      }

      return true;
    }

    private static bool IsSetFkValue(IEntity child, RentaRel.Core.DbRelation fk)
    {
      foreach (RentaRel.Core.IDbColumn childKey in fk.ChildForeignKey)
      {
        // A composite FK counts as set only when every column is non-null; one null column means
        // no parent is referenced.
        if (child.IsNull(childKey))
          return false;
      }

      return true;
    }
  }
}
