using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using RentaRel.BusinessLayer.Delegates;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Searches, filters, converts and joins arrays and other collections.
    /// </summary>
    public static class ArrayUtil
    {
        /// <summary>
        /// Tests if the collection is null or has no items.
        /// </summary>
        public static bool IsNullOrEmpty(IEnumerable collection)
        {
            if (collection == null)
                return true;
            foreach (object item in collection)
                return false;
            return true;
        }

        /// <summary>
        /// Returns the first item that matches the predicate, or the default value of T when none does.
        /// Every item must be a T.
        /// </summary>
        public static T Find<T>(IEnumerable collection, Predicate<T> match)
        {
            foreach (T item in collection)
            {
                if (match(item))
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Returns a new list of the given type with all items that match the predicate, in collection order.
        /// Every item must be a T.
        /// </summary>
        public static TList FindAll<TList, T>(IEnumerable collection, Predicate<T> match)
            where TList : ICollection<T>, new()
        {
            TList result = new TList();
            foreach (T item in collection)
            {
                if (match(item))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Returns a list of all items that match the predicate, in collection order.
        /// </summary>
        public static List<T> FindAll<T>(IEnumerable<T> collection, Predicate<T> match)
        {
            return FindAll<List<T>, T>(collection, match);
        }

        /// <summary>
        /// Returns the positions of all items that match the predicate, in ascending order.
        /// Every item must be a T.
        /// </summary>
        public static int[] FindAllIndexes<T>(IEnumerable collection, Predicate<T> match)
        {
            List<int> result = new List<int>();
            int index = 0;
            foreach (T item in collection)
            {
                if (match(item))
                    result.Add(index);
                index++;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the position of the first item that matches the predicate, or -1 when none does.
        /// Every item must be a T.
        /// </summary>
        public static int IndexOf<T>(IList list, Predicate<T> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match((T)list[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Tests if any item matches the predicate.
        /// </summary>
        public static bool Exists<T>(IEnumerable<T> collection, Predicate<T> match)
        {
            foreach (T item in collection)
            {
                if (match(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests if the collection holds an item equal to the value.
        /// </summary>
        public static bool Contains<T>(IEnumerable<T> collection, T value)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            foreach (T item in collection)
            {
                if (comparer.Equals(item, value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the items of a collection to an array. Every item must be a T.
        /// </summary>
        public static T[] ToArray<T>(IEnumerable collection)
        {
            List<T> result = new List<T>();
            foreach (T item in collection)
                result.Add(item);
            return result.ToArray();
        }

        /// <summary>
        /// Returns an array with the value of the named public property of each item.
        /// </summary>
        public static T[] ToArray<T>(IEnumerable collection, string propertyName)
        {
            List<T> result = new List<T>();
            foreach (object item in collection)
            {
                PropertyInfo property = item.GetType().GetProperty(propertyName);
                result.Add((T)property.GetValue(item, null));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns an array with the value that the selector gives for each item.
        /// </summary>
        public static T[] ToArray<T, TItem>(IEnumerable<TItem> collection, Function<T, TItem> selector)
        {
            List<T> result = new List<T>();
            foreach (TItem item in collection)
                result.Add(selector(item));
            return result.ToArray();
        }

        /// <summary>
        /// Converts each item and returns the results in a new collection of the given type.
        /// </summary>
        public static TList Convert<TList, TIn, TOut>(IEnumerable<TIn> collection, Function<TOut, TIn> converter)
            where TList : ICollection<TOut>, new()
        {
            TList result = new TList();
            foreach (TIn item in collection)
                result.Add(converter(item));
            return result;
        }

        /// <summary>
        /// Returns a copy of the array without the given items.
        /// </summary>
        public static T[] Except<T>(T[] array, params T[] itemsToExclude)
        {
            List<T> result = new List<T>();
            foreach (T item in array)
            {
                if (!Contains(itemsToExclude, item))
                    result.Add(item);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the items of the first array that the second one does not hold.
        /// </summary>
        public static T[] GetDifference<T>(T[] first, T[] second)
        {
            return GetDifference<List<T>, T>(first, second).ToArray();
        }

        /// <summary>
        /// Returns a new collection of the given type with the items of the first collection that the second one does not hold.
        /// </summary>
        public static TList GetDifference<TList, T>(IEnumerable<T> first, IEnumerable<T> second)
            where TList : ICollection<T>, new()
        {
            TList result = new TList();
            foreach (T item in first)
            {
                if (!Contains(second, item))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Returns the items of all arrays, one array after the other. Duplicates are kept.
        /// </summary>
        public static T[] Union<T>(params T[][] arrays)
        {
            List<T> result = new List<T>();
            foreach (T[] array in arrays)
                result.AddRange(array);
            return result.ToArray();
        }

        /// <summary>
        /// Returns a new collection of the given type with the distinct items of both collections, first collection first.
        /// </summary>
        public static TList UnionDistinct<TList, T>(IEnumerable<T> first, IEnumerable<T> second)
            where TList : ICollection<T>, new()
        {
            TList result = new TList();
            foreach (IEnumerable<T> collection in new IEnumerable<T>[] { first, second })
            {
                foreach (T item in collection)
                {
                    if (!result.Contains(item))
                        result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the items at the given positions. Positions refer to the list before any removal.
        /// </summary>
        public static void RemoveAt(IList list, int[] indexes)
        {
            int[] sorted = (int[])indexes.Clone();
            Array.Sort(sorted);
            // Removes from the end, so each position still points at its item.
            for (int i = sorted.Length - 1; i >= 0; i--)
                list.RemoveAt(sorted[i]);
        }

        /// <summary>
        /// Returns a temporary id for a new item: one less than the smallest id in the collection,
        /// but never more than -1. So it is -1 while no item has a negative id.
        /// </summary>
        public static int NextNegativeId<T>(IEnumerable<T> collection, Function<long, T> idGetter)
        {
            long min = 0;
            foreach (T item in collection)
                min = Math.Min(min, idGetter(item));
            return (int)(min - 1);
        }

        /// <summary>
        /// Joins the values with the delimiter. Null values become empty text.
        /// </summary>
        public static string Concat(IEnumerable values, string delimiter)
        {
            return Concat(values, delimiter, (IMessageFormatter)null);
        }

        /// <summary>
        /// Joins the values, formatted by the formatter, with the delimiter. Without a formatter each
        /// value is written by its ToString; null values become empty text.
        /// </summary>
        public static string Concat(IEnumerable values, string delimiter, IMessageFormatter formatter)
        {
            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (object value in values)
            {
                if (!first)
                    result.Append(delimiter);
                first = false;
                if (formatter != null)
                    result.Append(formatter.Format(value));
                else if (value != null)
                    result.Append(value.ToString());
            }
            return result.ToString();
        }

        /// <summary>
        /// Joins the texts that the converter gives for the values with the delimiter.
        /// </summary>
        public static string Concat<T>(IEnumerable<T> values, string delimiter, Function<string, T> toText)
        {
            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (T value in values)
            {
                if (!first)
                    result.Append(delimiter);
                first = false;
                result.Append(toText(value));
            }
            return result.ToString();
        }
    }
}
