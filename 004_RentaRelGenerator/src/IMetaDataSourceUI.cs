using System.Windows.Forms;
using RentaRel.Core;
using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// An optional user control to use for selecting a source meta-data to generate the code from. 
    /// Meta-data may be database or DLL assembly. Works in conjuction with IMetaDataSource.
    /// </summary>
    internal interface IMetaDataSourceUi
    {
        /// <summary>
        /// User control of this meta-data source.
        /// </summary>
        UserControl Control { get; }
        /// <summary>
        /// Rdbms if the source is database.
        /// </summary>
        DbmsType Dbms { get; set; }
        /// <summary>
        /// Meta-data source interface to get meta-data from.
        /// </summary>
        IMetadataSource MetaDataSource { get; }
        /// <summary>
        /// Read RentaRel settings from project file.
        /// </summary>
        void ReadSettings(RentaRelSettings settings);
        /// <summary>
        /// Write settings to RentaRel project file.
        /// </summary>
        void WriteSettings(RentaRelSettings settings);
        /// <summary>
        /// Occurs after this meta-data source has been connected.
        /// </summary>
        event EventHandler<MetaDataSourceEventArgs> Connected;
        /// <summary>
        /// Occurs after this meta-data source has been disconnected.
        /// </summary>
        event EventHandler<MetaDataSourceEventArgs> Disconnected;
    }
}
