namespace RentaRel.Web
{
    /// <summary>
    /// Provides a resource bundle for localization of search filter.
    /// You can create your own source of localized text by implementing this interface.
    /// </summary>
    public interface ISearchFilterTextSource
    {
        //SearchFilter additional information
        string AddWithOrText { get; }
        //SearchFilter additional information
        string InvertFilterText { get; }
        //SearchFilter additional information
        string AnyWordOrPhraseText { get; }
        //SearchFilter additional information
        string TextSearchModeDefaultCaption { get; }
        //SearchFilter additional information
        string TextSearchModeBeginningOfTextCaption { get; }
        //SearchFilter additional information
        string TextSearchModeAnywhereInTextCaption { get; }
        //SearchFilter additional information
        string TextSearchModeExactMatchCaption { get; }
        //SearchFilter additional information
        string IsNullText { get; }
        //SearchFilter additional information
        string IsNullToolTip { get; }
        //SearchFilter additional information
        string AnyWordOrPhraseToolTip { get; }
        //SearchFilter additional information
        string AddWithOrToolTip { get; }
        //SearchFilter additional information
        string InvertFilterToolTip { get; }
        //SearchFilter additional information
        string OpenPredefinedFilterText { get; }
        //SearchFilter captions to display/hide search options
        string ShowAdvancedOptionsCaption { get; }
        //SearchFilter captions to display/hide search options
        string HideAdvancedOptionsCaption { get; }
        //Search button
        string SearchButtonText { get; }
        //Reset button
        string ResetButtonText { get; }
        //Find filter button
        string FindFilterButtonText { get; }
        //Save button
        string SaveButtonText { get; }
    }
}
