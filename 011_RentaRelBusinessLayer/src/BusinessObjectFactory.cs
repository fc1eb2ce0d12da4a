using System;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates business objects through the builder registered for each subtype.
    /// </summary>
    public class BusinessObjectFactory<T, TMeta> : IBusinessObjectFactory<T>
        where TMeta : IDbTable, new()
    {
        private readonly List<KeyValuePair<object, IBusinessObjectBuilder<T>>> builders = new List<KeyValuePair<object, IBusinessObjectBuilder<T>>>();

        /// <summary>Initializes a new factory.</summary>
        /// <param name="subtypeIdPropertyName">The property that tells the subtype of an entity; null when there are no subtypes.</param>
        public BusinessObjectFactory(string subtypeIdPropertyName)
        {
            this.SubtypeIdPropertyName = subtypeIdPropertyName;
        }

        public string SubtypeIdPropertyName { get; private set; }

        /// <summary>Registers the builder of a subtype; null stands for the base type.</summary>
        public void RegisterBuilder(object typeId, IBusinessObjectBuilder<T> builder)
        {
            this.builders.Add(new KeyValuePair<object, IBusinessObjectBuilder<T>>(typeId, builder));
        }

        public T NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
        {
            return GetBuilder(typeId).NewBusinessObject(messageSourceCulture);
        }

        public T ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            object typeId = null;
            if (this.SubtypeIdPropertyName != null)
                typeId = dbEntity.GetField(dbEntity.Table.Columns.GetByPropertyName(this.SubtypeIdPropertyName));
            return GetBuilder(typeId).ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }

        public IDbTable GetBaseClassTable()
        {
            return new TMeta();
        }

        private IBusinessObjectBuilder<T> GetBuilder(object typeId)
        {
            KeyValuePair<object, IBusinessObjectBuilder<T>> entry = this.builders.Find(pair => Equals(pair.Key, typeId));
            if (entry.Value == null)
                throw new ArgumentException("No builder is registered for type id " + typeId + ".", "typeId");
            return entry.Value;
        }
    }
}
