using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A field that a control binds to, named by its property.
    /// </summary>
    [Serializable]
    public class BindableField : IBindableField
    {
        private readonly string bindingName;
        private readonly Type dataType;
        private readonly ICaptionProvider captionProvider;
        private readonly string[] satelliteFields;
        private string caption;
        private bool isReadOnly;
        private ICodeList codeList;

        /// <summary>
        /// Initializes a field without a caption.
        /// </summary>
        /// <param name="bindingName">Name of the property.</param>
        /// <param name="dataType">Type of the property.</param>
        public BindableField(string bindingName, Type dataType)
        {
            this.bindingName = bindingName;
            this.dataType = dataType;
        }

        /// <summary>
        /// Initializes a field whose caption the provider gives.
        /// </summary>
        /// <param name="bindingName">Name of the property.</param>
        /// <param name="dataType">Type of the property.</param>
        /// <param name="captionProvider">Provider of the caption of the property.</param>
        /// <param name="satelliteFields">Names of the properties shown beside the field's value.</param>
        public BindableField(string bindingName, Type dataType, ICaptionProvider captionProvider, params string[] satelliteFields)
            : this(bindingName, dataType)
        {
            this.captionProvider = captionProvider;
            this.satelliteFields = satelliteFields;
        }

        /// <summary>
        /// Initializes a field with a caption.
        /// </summary>
        /// <param name="bindingName">Name of the property.</param>
        /// <param name="caption">Caption of the field.</param>
        /// <param name="dataType">Type of the property.</param>
        /// <param name="satelliteFields">Names of the properties shown beside the field's value.</param>
        public BindableField(string bindingName, string caption, Type dataType, params string[] satelliteFields)
            : this(bindingName, dataType)
        {
            this.caption = caption;
            this.satelliteFields = satelliteFields;
        }

        /// <summary>Gets the name of the property that the field binds to.</summary>
        public string BindingName
        {
            get { return this.bindingName; }
        }

        /// <summary>Gets or sets the caption; when none was given, the caption provider's caption of the property.</summary>
        public string Caption
        {
            get
            {
                if (this.caption == null && this.captionProvider != null)
                    return this.captionProvider.GetFieldCaption(this.bindingName);
                return this.caption;
            }
            set { this.caption = value; }
        }

        /// <summary>Gets the type of the field's values.</summary>
        public Type DataType
        {
            get { return this.dataType; }
        }

        /// <summary>Gets or sets whether the field may not be changed.</summary>
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            set { this.isReadOnly = value; }
        }

        /// <summary>Gets or sets the list of values and display texts of the field.</summary>
        public ICodeList CodeList
        {
            get { return this.codeList; }
            set { this.codeList = value; }
        }

        /// <summary>Gets the names of the properties shown beside the field's value, or null.</summary>
        public string[] SatelliteFields
        {
            get { return this.satelliteFields; }
        }
    }
}
