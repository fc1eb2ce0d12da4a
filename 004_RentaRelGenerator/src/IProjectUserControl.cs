using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// Contract of user control included in project settings dialog.
    /// </summary>
    public interface IProjectUserControl
    {
        /// <summary>
        /// Visibility of the user control.
        /// </summary>
        bool Visible { get; set; }
        
        /// <summary>
        /// Reads project settings into user control.
        /// </summary>
        void ReadProjectSettings(RentaRelSettings projectSettings);

        /// <summary>
        /// Writes project settings out of user control.
        /// </summary>
        void WriteProjectSettings(RentaRelSettings projectSettings);

        /// <summary>
        /// Event raised in case when user control demands write of project settings.
        /// </summary>
        event EventHandler WriteProjectSettingsDemanded;
    }
}
