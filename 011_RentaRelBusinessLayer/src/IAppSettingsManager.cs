using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Finds and saves application settings.
    /// </summary>
    public interface IAppSettingsManager
    {
        /// <summary>Creates a new, unsaved setting.</summary>
        IAppSetting NewSetting();

        /// <summary>Finds the settings that match the filter, global ones first and the actor's own after them.</summary>
        IList<IAppSetting> Find(IAppSetting filter);

        /// <summary>Finds the settings that match the filter.</summary>
        IList<IAppSetting> Find(IAppSetting filter, AppSettingsFilterOptions options);

        /// <summary>Saves the setting.</summary>
        void Save(IAppSetting setting);
    }
}
