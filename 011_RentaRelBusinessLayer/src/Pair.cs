using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Two values kept together, e.g. a value and its display text in a code list
    /// (members "First" and "Second").
    /// </summary>
    [Serializable]
    public class Pair<T1, T2>
    {
        /// <summary>Initializes a new instance of the Pair class.</summary>
        public Pair(T1 first, T2 second)
        {
            this.First = first;
            this.Second = second;
        }

        /// <summary>Gets or sets the first value.</summary>
        public T1 First { get; set; }

        /// <summary>Gets or sets the second value.</summary>
        public T2 Second { get; set; }
    }
}
