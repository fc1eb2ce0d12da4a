namespace RentaRel.Web
{
    /// <summary>
    /// Specifies field accessibility.
    /// </summary>
    public enum FieldAccessMode
    {
        /// <summary>
        /// Visibility of fields depends on their status: 
        /// If a field is read-only, it will be hidden, otherwise it will be displayed. 
        /// </summary>
        Automatic,

        /// <summary>
        /// All fields are visible, readonly ones are disabled.
        /// </summary>
        Edit,

        /// <summary>
        /// Allows to display the object in read-only mode
        /// </summary>
        ReadOnly
    }
}
