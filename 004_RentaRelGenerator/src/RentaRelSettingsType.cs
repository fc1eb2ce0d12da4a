using System.Windows.Forms;

namespace RentaRel.Generator
{
    #region Enums
    /// <summary>
    /// Describes RentaRel project type.
    /// </summary>
    public enum RentaRelSettingsType
    {
        /// <summary>
        /// (default) RentaRel O/R mapping project type.
        /// </summary>
        OrmProject,
        /// <summary>
        /// RentaRel .NET project type.
        /// </summary>
        DotNetProject
    }
    #endregion Enums
}
