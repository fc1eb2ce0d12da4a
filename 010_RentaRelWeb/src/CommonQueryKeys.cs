/*
 * Holds the URL query-string key names shared by forms: the entity id, the selected tab, and
 * scripts or a URL to run on success, cancel or close.
 */
namespace RentaRel.Web
{
    /// <summary>
    /// Commonly used URL query keys
    /// </summary>
    public static class CommonQueryKeys
    {
        public const string EntityId = "id";
        public const string OnSuccessScript = "onSuccess";
        public const string OnCancelScript = "onCancel";
        public const string OnCloseScript = "onClose";
        public const string OnCloseUrl = "onCloseUrl";
        public const string SelectedTab = "selectedTab";

        /// <summary>
        /// Internal, so only code in this assembly can use this key.
        /// </summary>
        internal const string ReloadOpener = "ReloadOpener";
    }
}
