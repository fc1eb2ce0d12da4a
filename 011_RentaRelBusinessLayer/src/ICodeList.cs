using System.Collections;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A list of values with their display texts.
    /// </summary>
    public interface ICodeList
    {
        /// <summary>Gets the name of the member that holds the values.</summary>
        string ValueMember { get; }

        /// <summary>Gets the name of the member that holds the display texts.</summary>
        string DisplayMember { get; }

        /// <summary>Gets the list of items.</summary>
        IList DataSource { get; }

        /// <summary>Gets the display text of the value.</summary>
        object GetDisplayValue(object key);

        /// <summary>Indexes the items by value.</summary>
        void CreateIndex();
    }
}
