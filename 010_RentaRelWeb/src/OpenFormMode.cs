namespace RentaRel.Web
{
    /// <summary>
    /// Specifies the way in which a new form will appear.
    /// </summary>
    public enum OpenFormMode
    {
        /// <summary>
        /// A target web form will replace the current web form in a browser window.
        /// </summary>
        Redirect, 

        /// <summary>
        /// A target web form will appear in a popup child window.
        /// </summary>
        Popup	  
    }
}
