using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A field that a control binds to: a property of a business object or a column of search results.
    /// </summary>
    public interface IBindableField
    {
        /// <summary>Gets the name of the property or column that the field binds to.</summary>
        string BindingName { get; }

        /// <summary>Gets the caption shown with the field.</summary>
        string Caption { get; }

        /// <summary>Gets the type of the field's values.</summary>
        Type DataType { get; }

        /// <summary>Gets whether the field may not be changed.</summary>
        bool IsReadOnly { get; }

        /// <summary>Gets the list of values and display texts of the field, or null.</summary>
        ICodeList CodeList { get; }

        /// <summary>Gets the names of the properties shown beside the field's value (e.g. a parent's name), or null.</summary>
        string[] SatelliteFields { get; }
    }
}
