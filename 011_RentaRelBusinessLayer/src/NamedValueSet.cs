using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A predefined, named interval of search values, e.g. the dates of "Today" built by <see cref="DateIntervalBuilder"/>.
    /// </summary>
    /// <typeparam name="T">Type of the values.</typeparam>
    [Serializable]
    public sealed class NamedValueSet<T> : INamedValueSet
    {
        private readonly string key;
        private readonly string name;
        private readonly T beginValue;
        private readonly T endValue;

        private NamedValueSet(string key, string name, T beginValue, T endValue)
        {
            this.key = key;
            this.name = name;
            this.beginValue = beginValue;
            this.endValue = endValue;
        }

        /// <summary>
        /// Creates a named interval; its name is also its key.
        /// </summary>
        /// <param name="begin">Beginning of the interval, included.</param>
        /// <param name="end">End of the interval, included.</param>
        /// <param name="name">Name of the interval.</param>
        public static NamedValueSet<T> NewInterval(T begin, T end, string name)
        {
            return new NamedValueSet<T>(name, name, begin, end);
        }

        /// <summary>Gets the key that <see cref="ISearchEngineField.SelectedValueSetKey"/> selects the set by.</summary>
        public string Key
        {
            get { return this.key; }
        }

        /// <summary>Gets the name shown to the user.</summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>Gets the beginning of the interval.</summary>
        public T BeginValue
        {
            get { return this.beginValue; }
        }

        /// <summary>Gets the end of the interval.</summary>
        public T EndValue
        {
            get { return this.endValue; }
        }

        object INamedValueSet.BeginValue
        {
            get { return this.beginValue; }
        }

        object INamedValueSet.EndValue
        {
            get { return this.endValue; }
        }
    }
}
