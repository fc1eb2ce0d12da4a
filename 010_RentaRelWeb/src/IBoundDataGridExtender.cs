namespace RentaRel.Web
{
    /// <summary>
    /// Expands a <see cref="BoundDataGrid"/> functionality with additional features, adds new columns, displays extra information, adds new functionality or simply affects styles.
    /// </summary>
    public interface IBoundDataGridExtender
    {
        /// <summary>
        /// Called to attach this extender to a grid so it can add columns, styles or behaviour.
        /// </summary>
        void AssignToGrid(BoundDataGrid grid);
    }
}
