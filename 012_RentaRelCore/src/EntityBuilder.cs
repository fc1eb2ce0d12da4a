using System;
using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// Walks an open data reader and builds one object of each record through an object reader.
    /// </summary>
    internal sealed class EntityBuilder
    {
        private readonly IDataReader reader;
        private readonly IDbTable table;
        private readonly IObjectReader objectReader;

        public EntityBuilder(IDataReader reader, IDbTable table, IObjectReader objectReader)
        {
            this.reader = reader;
            this.table = table;
            this.objectReader = objectReader;
        }

        /// <summary>The object built of the current record.</summary>
        public object Current { get; private set; }

        /// <summary>
        /// Moves to the next record and builds its object; false when there is none.
        /// </summary>
        /// <exception cref="InvalidOperationException">The reader is closed.</exception>
        public bool MoveNext()
        {
            if (this.reader.IsClosed)
                throw new InvalidOperationException(Messages.EntityBuilder_ReaderIsClosed);
            bool hasRecord = this.reader.Read();
            this.Current = hasRecord ? this.objectReader.ReadObject(this.reader, this.table) : null;
            return hasRecord;
        }
    }
}
