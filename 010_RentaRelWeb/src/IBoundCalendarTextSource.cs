namespace RentaRel.Web
{
	/// <summary>
	/// Localized captions for the bound calendar's buttons and labels; each property supplies one
	/// visible text.
	/// </summary>
	public interface IBoundCalendarTextSource
    {
        //BoundCalendar clear date
		string ClearDateText { get; }

        //BoundCalendar go to today
        string GoToTodayText { get; }

        //BoundCalendar month year apply
        string MonthYearApplyText { get; }

        //BoundCalendar month year cancel
        string MonthYearCancelText { get; }

        //BoundCalendar nullable label
        string NullableLabelText { get; }
	}
}
