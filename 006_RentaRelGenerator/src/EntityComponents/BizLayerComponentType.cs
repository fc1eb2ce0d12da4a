using System;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// Kinds of input components built from the objects of a .NET project. Like the database
    /// component types, the ids are new per process, so templates match them through these fields.
    /// </summary>
    public static class BizLayerComponentType
    {
        /// <summary>All objects handed to a single-file template; its children are the objects.</summary>
        public static readonly ComponentType ObjectArray = new ComponentType(Guid.NewGuid());
        /// <summary>An object of a plain class; its children are its public properties.</summary>
        public static readonly ComponentType Object = new ComponentType(Guid.NewGuid());
        /// <summary>A public property of an object (Instance is its PropertyInfo).</summary>
        public static readonly ComponentType Property = new ComponentType(Guid.NewGuid());
        /// <summary>An entity (IEntity); its children are the fields of its table.</summary>
        public static readonly ComponentType Entity = new ComponentType(Guid.NewGuid());
        /// <summary>A field of an entity (Instance is its IDbColumn).</summary>
        public static readonly ComponentType Field = new ComponentType(Guid.NewGuid());
        /// <summary>A collection of entities.</summary>
        public static readonly ComponentType Collection = new ComponentType(Guid.NewGuid());
    }
}
