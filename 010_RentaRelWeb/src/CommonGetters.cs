using System.Globalization;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Static getters of the current user's session values, in the shape of the delegates that the
    /// business layer and the text sources bind by name (SettingsUtil binds GetActor).
    /// </summary>
    public static class CommonGetters
    {
        public static IActor GetActor()
        {
            return UserSession.Actor;
        }

        public static ITextSource GetMessageSource()
        {
            return UserSession.MessageSource;
        }

        public static CultureInfo GetUiCulture()
        {
            return UserSession.UiCulture;
        }
    }
}
