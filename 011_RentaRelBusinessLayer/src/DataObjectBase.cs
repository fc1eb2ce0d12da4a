using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Base class of the generated entities of the business layer: adds validation, localized messages, captions and
    /// the snapshot of change tracking properties to <see cref="EntityModelBase"/>.
    /// </summary>
    [Serializable]
    public abstract class DataObjectBase : EntityModelBase, IDataObject, IValueObject, ICaptionProvider
    {
        [NonSerialized]
        private ITextSource messageSource;
        private string messageSourceCultureName;
        private readonly Dictionary<string, object> changeTrackingPropertyValues = new Dictionary<string, object>();

        /// <summary>Initializes a new entity of the given table.</summary>
        protected DataObjectBase(IDbTable table)
            : base(table)
        {
        }

        /// <summary>Initializes an entity in the given state.</summary>
        protected DataObjectBase(IDbTable table, Type dbTableClass, EntityState entityState)
            : base(table, dbTableClass, entityState)
        {
        }

        /// <summary>Gets the method that creates the message source and sets its culture.</summary>
        protected abstract TextSourceInitializer EnsureMessageSource { get; }

        /// <summary>Gets the descriptor of the object.</summary>
        public abstract IDataObjectDescriptor GetDataObjectDescriptor();

        /// <summary>Gets or sets the source of the object's messages; unless set, it is created on first use.</summary>
        public ITextSource MessageSource
        {
            get
            {
                if (this.messageSource == null)
                    EnsureMessageSource(ref this.messageSource, ref this.messageSourceCultureName);
                return this.messageSource;
            }
            set { this.messageSource = value; }
        }

        [OnSerializing]
        private void KeepMessageSourceCulture(StreamingContext context)
        {
            if (this.messageSource != null && this.messageSource.CurrentCulture != null)
                this.messageSourceCultureName = this.messageSource.CurrentCulture.Name;
        }

        /// <summary>
        /// Gets or sets the state. Once the object matches its record, after a read or a save, the values of the change
        /// tracking properties are kept for optimistic concurrency control.
        /// </summary>
        public override EntityState EntityState
        {
            get { return base.EntityState; }
            set
            {
                base.EntityState = value;
                if (value == EntityState.Synchronized)
                    LockUtil.SetChangeTrackingPropertiesValues(this);
            }
        }

        public IDictionary<string, object> ChangeTrackingPropertyValues
        {
            get { return this.changeTrackingPropertyValues; }
        }

        /// <summary>Gets whether the object has not been saved yet.</summary>
        public bool IsNew
        {
            get { return this.EntityState == EntityState.New; }
        }

        public bool IsReadOnly { get; set; }

        /// <summary>Checks the field constraints: nulls, lengths and ranges.</summary>
        public virtual BusinessRuleCollection Validate(ValidationLevel level)
        {
            return OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default).GetBrokenRules();
        }

        /// <summary>
        /// Sets the created-by and created-on properties of a new object, and the updated-by and updated-on properties,
        /// to the actor's id and the current time, where the descriptor names them.
        /// </summary>
        public virtual void SetModifiedBy(IActor actor)
        {
            FieldMap fields = GetDataObjectDescriptor().Fields;
            DateTime now = Time.Now;
            if (this.IsNew)
            {
                SetIfNamed(fields.CreatedByPropertyName, actor.Id);
                SetIfNamed(fields.CreatedOnPropertyName, now);
            }
            SetIfNamed(fields.UpdatedByPropertyName, actor.Id);
            SetIfNamed(fields.UpdatedOnPropertyName, now);
        }

        private void SetIfNamed(string propertyName, object value)
        {
            if (propertyName != null)
                SetPropertyValue(propertyName, value);
        }

        public void SetPropertyValue(string propertyName, object value)
        {
            OrmUtil.SetPropertyValue(this, propertyName, value);
        }

        /// <summary>Gets the caption stored under "Table_Property" in the message source, or the property name.</summary>
        public virtual string GetFieldCaption(string propertyName)
        {
            return this.MessageSource.GetString(((IEntity)this).Table.TableName + "_" + propertyName) ?? propertyName;
        }
    }
}
