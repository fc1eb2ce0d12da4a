/*
 * Collects values in two stores and copies them onto any object through reflection: plain values
 * keyed by property name, and indexed values keyed by property name and then by index key. Each
 * WriteToObject overload walks the target type's public properties. It converts a matching stored
 * value with Convert.ChangeType to the property's type and assigns it. The overload with
 * ignoreErrors can let a failing property pass and go on to the next one. Callers fill Properties
 * and Indexers first, then call WriteToObject.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    ///<summary>
    /// Keeps table columns and search rule parameters of appropriate types.
    ///</summary>
    public sealed class ObjectProperties
    {
        /// <summary>
        /// Plain values; names match with the default, case-sensitive string comparer.
        /// </summary>
        private IDictionary<String, Object> properties = new Dictionary<String, Object>();
        /// <summary>
        /// Values for indexed properties, grouped first by property name, then by index key.
        /// </summary>
        private LevelTwoDictionary<String, Object, Object> indexers = new LevelTwoDictionary<String, Object, Object>();

        public ObjectProperties()
        {
        }

        public IDictionary<String, Object> Properties
        {
            get
            {
                return this.properties;
            }
        }

        public LevelTwoDictionary<String, Object, Object> Indexers
        {
            get
            {
                return this.indexers;
            }
        }

        ///<summary>Overwrites matching properties of the provided object with contents of the properties 
        ///dictionary. Matching is case sensitive.</summary>
        ///<param name="obj">Object whose properties are overwritten with the new property values.</param>
        public void WriteToObject(Object obj)
        {
            // Returns before touching obj when both stores are empty, so nothing is read from the
            // target in that case.
            if (this.properties.Count == 0 && this.indexers.Count == 0) return;
            PropertyInfo[] targetPropertyInfos = obj.GetType().GetProperties();
            foreach (PropertyInfo targetProperty in targetPropertyInfos)
            {
                // Read-only properties are skipped, so a stored value for one of them is ignored.
                if (!targetProperty.CanWrite) continue;
                ParameterInfo[] indexers = targetProperty.GetIndexParameters();
                if (indexers.Length == 0)
                {
                    Object value = properties.ContainsKey(targetProperty.Name) ? properties[targetProperty.Name] : null;
                    // A stored null counts as missing, so this path never sets a property to null.
                    if (value != null)
                    {
                        // For example, the string "42" stored for an Int32 property becomes 42. A
                        // value that can't be converted throws, and properties already set stay
                        // set.
                        Object conv = Convert.ChangeType(value, targetProperty.PropertyType);
                        targetProperty.SetValue(obj, conv, null);
                    }
                }
                else if (indexers.Length == 1)
                {
                    // Only indexers with exactly one parameter are handled; others are passed
                    // over.
                    Type keyType = indexers[0].ParameterType;
                    IDictionary<Object, Object> indexer = this.indexers.Get1stLevelDictionary(targetProperty.Name);
                    foreach (KeyValuePair<Object, Object> pair in indexer)
                    {
                        // Key and value are converted separately. For example, key "3" for an
                        // Int32-indexed indexer becomes 3, and the value is converted to the
                        // indexer's element type.
                        Object key = Convert.ChangeType(pair.Key, keyType);
                        Object value = Convert.ChangeType(pair.Value, targetProperty.PropertyType);
                        targetProperty.SetValue(obj, value, new Object[] { key });
                    }
                }
            }
        }

        ///<summary>Overwrites matching properties of the provided object with contents of the properties 
        ///dictionary. Matching is case sensitive.</summary>
        ///<param name="obj">Object whose properties are overwritten with the new property values.</param>
        ///<param name="ignoreErrors">Whether invalid properties are ignored. By default invallid properties are not ignored.</param>
        public void WriteToObject(Object obj, Boolean ignoreErrors)
        {
            if (this.properties.Count == 0 && this.indexers.Count == 0) return;
            PropertyInfo[] targetPropertyInfos = obj.GetType().GetProperties();
            foreach (PropertyInfo targetProperty in targetPropertyInfos)
            {
                if (!targetProperty.CanWrite) continue;
                ParameterInfo[] indexers = targetProperty.GetIndexParameters();
                // The try covers one property at a time, so an error stops only that property. For
                // an indexer, pairs after the failing one are not written.
                try
                {
                    if (indexers.Length == 0)
                    {
                        Object value = properties.ContainsKey(targetProperty.Name) ? properties[targetProperty.Name] : null;
                        if (value != null)
                        {
                            Object conv = Convert.ChangeType(value, targetProperty.PropertyType);
                            targetProperty.SetValue(obj, conv, null);
                        }
                    }
                    else if (indexers.Length == 1)
                    {
                        Type keyType = indexers[0].ParameterType;
                        IDictionary<Object, Object> indexer = this.indexers.Get1stLevelDictionary(targetProperty.Name);
                        foreach (KeyValuePair<Object, Object> pair in indexer)
                        {
                            Object key = Convert.ChangeType(pair.Key, keyType);
                            Object value = Convert.ChangeType(pair.Value, targetProperty.PropertyType);
                            targetProperty.SetValue(obj, value, new Object[] { key });
                        }
                    }
                }
                catch
                {
                    // throw without an operand keeps the original exception and its stack trace.
                    if (!ignoreErrors) throw;
                }
            }
        }
    }
}
