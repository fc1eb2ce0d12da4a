namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// An object whose properties are set by name, e.g. from a form.
    /// </summary>
    public interface IValueObject
    {
        /// <summary>Sets the value of the property.</summary>
        void SetPropertyValue(string propertyName, object value);

        /// <summary>Gets or sets whether the object may not be changed.</summary>
        bool IsReadOnly { get; set; }
    }
}
