using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// Carries the metadata source that has been connected or disconnected.
    /// </summary>
    public sealed class MetaDataSourceEventArgs : EventArgs
    {
        public MetaDataSourceEventArgs(IMetadataSource metaDataSource)
        {
            MetaDataSource = metaDataSource;
        }

        public IMetadataSource MetaDataSource { get; private set; }
    }
}
