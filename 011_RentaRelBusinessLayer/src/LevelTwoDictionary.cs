using System;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A dictionary of dictionaries: the first key selects a second level dictionary, in which the
    /// second key selects the value. For example, field name, then property name, then the value
    /// to give that property.
    /// </summary>
    public class LevelTwoDictionary<TKey1, TKey2, TValue> : Dictionary<TKey1, IDictionary<TKey2, TValue>>
    {
        /// <summary>
        /// Returns the second level dictionary stored under the first key, or null when there is none.
        /// </summary>
        public IDictionary<TKey2, TValue> Get1stLevelDictionary(TKey1 key1)
        {
            IDictionary<TKey2, TValue> result;
            return this.TryGetValue(key1, out result) ? result : null;
        }
    }
}
