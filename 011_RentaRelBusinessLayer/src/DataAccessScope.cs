using System;

namespace RentaRel.BusinessLayer
{
   /// <summary>
   /// Specifies the scale of entity instances to be retrieved by any data access operation.
   /// </summary>
   /// 
   /// <remarks>
   /// You can pass the scale to any operation that returns more than one entity instance/object 
   /// or an object that contains entity instances (e.g. 
   /// <see cref="DataObjectDescriptor{TEntity}.CreateObject(DataAccessScope, params IConstraintDescriptor[])"/> and 
   /// <see cref="DataObjectDescriptor{TEntity}.FetchObject(RentaRel.Core.IConstraintDescriptor, DataAccessScope, RentaRel.Core.IDbConnectionSettings)"/>).
   /// </remarks>
   [Serializable]
   public struct DataAccessScope
   {
      /// <summary>
      /// Retrieve the entity only and no foreign entities.
      /// </summary>
      public static readonly DataAccessScope EntityOnly = new DataAccessScope(0u);

      /// <summary>
      /// Retrieve the entity and all foreign entities which the entity i.e. its type refers to.
      /// </summary>
      public static readonly DataAccessScope Parents = new DataAccessScope(3u);

      /// <summary>
      /// Retrieve the entity and specific foreign entities which the entity i.e. its type refers to.
      /// Specific foreign entities are retrieved via <see cref="DataObjectDescriptor{TEntity}.FetchParents"/>
      /// method.
      /// </summary>
      public static readonly DataAccessScope PartialParents = new DataAccessScope(1u);

      /// <summary>
      /// Retrieve the entity and all child entities which refer to the entity.
      /// </summary>
      public static readonly DataAccessScope Children = new DataAccessScope(12u);

      /// <summary>
      /// Retrieve the entity and specific child entities which refer to the entity.
      /// Specific child entities are retrieved via <see cref="DataObjectDescriptor{TEntity}.FetchChildren"/>
      /// method.
      /// </summary>
      public static readonly DataAccessScope PartialChildren = new DataAccessScope(4u);

      /// <summary>
      /// Retrieve the entity and all child nad foreign entities which refer to 
      /// and which the entity refers to, respectively.
      /// </summary>
      public static readonly DataAccessScope ParentsAndChildren = new DataAccessScope(Parents, Children);

      /// <summary>
      /// Retrieve all entities which refer to each other, either directly 
      /// or through foreign key chain, i.e. in the universe.
      /// </summary>
      public static readonly DataAccessScope AllRelatedEntites = new DataAccessScope(uint.MaxValue);


      /// <summary>
      /// This is a bit set. Bit 0 (value 1) is PartialParents, bits 0–1 (value 3) are Parents, bit
      /// 2 (value 4) is PartialChildren and bits 2–3 (value 12) are Children. Each full scope
      /// contains its partial bit. The default struct value is 0, which equals EntityOnly.
      /// </summary>
      uint level;

      /// <summary>
      /// Initializes a new instance from <see cref="uint"/> value.
      /// </summary>
      public DataAccessScope(uint level)
      {
         // Any uint is accepted, including bits that no named scope uses.
         this.level = level;
      }

      /// <summary>
      /// Initializes a new instance from scale value of a DataAccessScope instance.
      /// </summary>
      public DataAccessScope(DataAccessScope level) : this(level.Value) { }

      /// <summary>
      /// Initializes a new instance by combining all the given scales.
      /// </summary>
      public DataAccessScope(params uint[] levelsToCombine)
      {
         // Combines
         level = 0;
         // Scales are OR-ed together. For example, Parents and Children give 3 | 12 = 15. An empty
         // argument list gives 0 (EntityOnly); a null array throws NullReferenceException in the
         // foreach.
         foreach (uint l in levelsToCombine)
            level = level | l;
      }

      /// <summary>
      /// Initializes a new instance by combining all the given scales.
      /// </summary>
      public DataAccessScope(params DataAccessScope[] levelsToCombine)
      {
         // Combines
         level = 0;
         // This is the same OR combination as the uint overload. A single DataAccessScope argument
         // binds to the copy constructor instead of this one.
         foreach (var l in levelsToCombine)
            level = level | l.Value;
      }


      /// <summary>
      /// Checks that the passed in DataAccessScope instance overlaps/intersects current instance,
      /// i.e. tells whether the specified DataAccessScope is also implemented in current instance.
      /// </summary>
      /// 
      /// <returns>
      /// True if this scale contains the specified scale, otherwise false.
      /// </returns>
      /// 
      /// <remarks>
      /// <para>
      /// For example, if the specified value is <c> DataAccessScope.Children </c> then the method returns true 
      /// if this instance of DataAccessScope contains <c> DataAccessScope.Children </c> and/or
      /// something else. For example, if the specified value and this instance of <c> DataAccessScope </c>
      /// are <c> DataAccessScope.ParentsAndChildren </c> then the method will return true.
      /// On the other hand, if this instance has value of <c> DataAccessScope.Parents </c> then 
      /// the method will return false.
      /// </para>
      /// 
      /// <para>
      /// For more information about checking superset instead of intersection use
      /// <see cref="IsSupersetOf"/> method.
      /// </para>
      /// </remarks>
      /// 
      /// <see cref="IsSupersetOf"/>
      private bool Intersects(DataAccessScope level)
      {
         // EntityOnly (0) never intersects anything, not even itself, because the AND is always 0.
         uint inter = this.level & level.Value;
         bool intersects = (inter != 0);
         return intersects;
      }

      /// <summary>
      /// Checks that the specified DataAccessScope instance overlaps/intersects current instance,
      /// i.e. tells whether one of the specified DataAccessScope is also implemented in current instance.
      /// </summary>
      /// 
      /// <returns>
      /// True if this scale contains any of the specified scales, otherwise false.
      /// </returns>
      /// 
      /// <see cref="IsSupersetOf"/>
      public bool Intersects(params DataAccessScope[] levels)
      {
         // With an empty argument list, this returns false.
         foreach (DataAccessScope level in levels)
            if (Intersects(level))
               return true;
         return false;
      }


      /// <summary>
      /// Tells whether this scale is a superset of the given scale.
      /// </summary>
      /// 
      /// <returns>
      /// True if this scale is a superset of specified scale, otherwise false.
      /// </returns>
      /// 
      /// <remarks>
      /// <para>
      /// For example, if this instance has value of <c> DataAccessScope.Children </c> then 
      /// the method returns true only if the specified instance of <c> DataAccessScope </c>
      /// also has value of <c> DataAccessScope.Children </c>.
      /// On the other hand, if this instance has value of <c> DataAccessScope.Parents </c> then 
      /// the method will return false.
      /// </para>
      /// 
      /// <para>
      /// You can use <see cref="Intersects"/> if you need
      /// to check whether one scale intersects another instead.
      /// </para>
      /// </remarks>
      /// 
      /// <see cref="Intersects"/>
      public bool IsSupersetOf(DataAccessScope otherLevel)
      {
         // For example, this = 3 and other = 1 gives 1 == 1, which is true. This = 1 and other = 3
         // gives 1 != 3, which is false. Every scale is a superset of EntityOnly (0).
         uint inter = level & otherLevel.level;
         // if this instance of DataAccessScope contains all levels of otherLevel
         if (inter == otherLevel.level) 
            return true;
         else
            return false;
      }

      /// <summary>
      /// Compares for equality with passed in object. For internal framework use only.
      /// </summary>
      public override bool Equals(object obj)
      {
         // Only a boxed DataAccessScope can be equal. A boxed uint with the same value is not.
         if (!(obj is DataAccessScope))
            return false;
         return Equals((DataAccessScope)obj);
      }

      /// <summary>
      /// Compares for equality with passed in DataAccessScope. For internal framework use only.
      /// </summary>
      private bool Equals(DataAccessScope level)
      {
         return (level.level == this.level);
      }

      /// <summary>
      /// Hash function.
      /// </summary>
      public override int GetHashCode()
      {
         // The hash is based only on level, like Equals, so equal scales hash alike.
         return level.GetHashCode();
      }


      /// <summary>
      /// Converts to <see cref="uint"/>.
      /// </summary>
      public static explicit operator uint(DataAccessScope level)
      {
         return level.Value;
      }

      /// <summary>
      /// Converts from <see cref="uint"/>.
      /// </summary>
      public static explicit operator DataAccessScope(uint level)
      {
         return new DataAccessScope(level);
      }

      /// <summary>
      /// Checks whether one instance equals another.
      /// </summary>
      public static bool operator ==(DataAccessScope lhs, DataAccessScope rhs)
      {
         return lhs.Equals(rhs);
      }

      /// <summary>
      /// Checks whether one instance doesn't equal another.
      /// </summary>
      public static bool operator !=(DataAccessScope lhs, DataAccessScope rhs)
      {
         return !lhs.Equals(rhs);
      }

      /// <summary>
      /// For internal framework use only.
      /// </summary>
      public uint Value
      {
         get { return level; }
         // The setter changes only this copy. Because the type is a struct, a copy taken from a
         // field or collection leaves the original unchanged.
         set { level = value; }
      }


      /// <summary>
      /// Gets whether this scale implies that the test should retrieve parents.
      /// </summary>
      public bool IncludesParents
      {
         // This is true when bit 0 or bit 1 is set. For example, 1, 2 and 3 are all true, while 12
         // is false.
         get { return Intersects(Parents, PartialParents); }
      }

      /// <summary>
      /// Gets whether this scale implies that the test should retrieve partial parents.
      /// </summary>
      public bool PartialParentsSpecified
      {
         // This is true only when bit 0 is set without bit 1. For example, 1 is true, 3 is false,
         // 2 is false and uint.MaxValue is false.
         get { return (Intersects(PartialParents) && !IsSupersetOf(Parents)); }
      }

      /// <summary>
      /// Gets whether this scale implies that the test should retrieve children.
      /// </summary>
      public bool IncludesChildren
      {
         // This is true when bit 2 or bit 3 is set. For example, 4, 8 and 12 are true, while 3 is
         // false.
         get { return Intersects(Children, PartialChildren); }
      }

      /// <summary>
      /// Gets whether this scale implies that the test should retrieve partial children.
      /// </summary>
      public bool PartialChildrenSpecified
      {
         // This is true only when bit 2 is set without bit 3. For example, 4 is true, 12 is false,
         // 8 is false and uint.MaxValue is false.
         get { return (Intersects(PartialChildren) && !IsSupersetOf(Children)); }
      }

   }
}
