using System;
using System.Data;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// A DBMS independent command parameter. The command builder of the DBMS turns it into a native parameter.
    /// </summary>
    [Serializable]
    public sealed class DbParameter : IRenderSql
    {
        private string parameterName;

        /// <summary>
        /// Creates an input parameter without a value.
        /// </summary>
        /// <param name="parameterName">The name of the parameter, without the DBMS specific prefix.</param>
        /// <param name="dbType">The type of the parameter.</param>
        public DbParameter(string parameterName, DbType dbType)
            : this(parameterName, dbType, null, ParameterDirection.Input)
        {
        }

        /// <summary>
        /// Creates a parameter with a value and a direction.
        /// </summary>
        public DbParameter(string parameterName, DbType dbType, object value, ParameterDirection direction)
        {
            if (parameterName == null)
                throw new ArgumentNullException("parameterName", Messages.DbParameter_NameMayNotBeNull);

            this.parameterName = parameterName;
            this.DbType = dbType;
            this.Value = value;
            this.Direction = direction;
            this.SourceVersion = DataRowVersion.Current;
            this.PassMode = SpArgumentPassMode.ByValue;
        }

        /// <summary>
        /// Creates a parameter with all its properties set.
        /// </summary>
        public DbParameter(string parameterName, DbType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
            : this(parameterName, dbType, value, direction)
        {
            this.Size = size;
            this.IsNullable = isNullable;
            this.Precision = precision;
            this.Scale = scale;
            this.SourceColumn = sourceColumn;
            this.SourceVersion = sourceVersion;
        }

        /// <summary>
        /// Creates a stored procedure argument with all its properties set.
        /// </summary>
        public DbParameter(string parameterName, DbType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value, SpArgumentPassMode passMode)
            : this(parameterName, dbType, size, direction, isNullable, precision, scale, sourceColumn, sourceVersion, value)
        {
            this.PassMode = passMode;
        }

        /// <summary>The name of the parameter, without the DBMS specific prefix.</summary>
        public string ParameterName
        {
            get { return this.parameterName; }
        }

        public DbType DbType { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; }
        public bool IsNullable { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public int Size { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }

        /// <summary>How the argument is passed to a stored procedure.</summary>
        public SpArgumentPassMode PassMode { get; set; }

        /// <summary>
        /// Adds the parameter to the collection and appends its name as the DBMS writes it. A parameter whose name
        /// another parameter of the collection already has is renamed first, so every name stays unique.
        /// </summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            IParameterRenderer renderer = DbmsComponentFactory.GetComponent<IParameterRenderer>(dbms);
            if (!parameters.Contains(this))
            {
                string originalName = this.parameterName;
                for (int index = parameters.Count; parameters.Contains(this.parameterName); index++)
                    this.parameterName = renderer.GetUniqueName(originalName, index);
                parameters.Add(this);
            }
            output.Append(renderer.RenderParameterName(this));
        }
    }
}
