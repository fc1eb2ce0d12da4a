// Stand-in for eWorld.UI's DisplayType: how a CalendarPopup shows itself. SearchFilter names only TextBoxImage.
namespace eWorld.UI
{
    public enum DisplayType
    {
        /// <summary>A text box followed by the calendar image.</summary>
        TextBoxImage
    }
}
