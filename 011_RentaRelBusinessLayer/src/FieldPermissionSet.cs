using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Permissions needed to read and change one field.
    /// </summary>
    [Serializable]
    public class FieldPermissionSet
    {
        /// <summary>Gets or sets the property the permissions apply to.</summary>
        public string PropertyName { get; set; }

        public object ReadPermission { get; set; }

        public object UpdatePermission { get; set; }
    }
}
