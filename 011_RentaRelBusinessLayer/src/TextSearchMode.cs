namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// How a search engine matches the value of a text field.
    /// </summary>
    public enum TextSearchMode
    {
        /// <summary>The field's default: an exact match for a field with a code list, otherwise the beginning of the text.</summary>
        Default,

        /// <summary>The text equals the value.</summary>
        ExactMatch,

        /// <summary>The text begins with the value (LIKE 'value%').</summary>
        BeginningOfText,

        /// <summary>The text contains the value (LIKE '%value%').</summary>
        AnywhereInText
    }
}
