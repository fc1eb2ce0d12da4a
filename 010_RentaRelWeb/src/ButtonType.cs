namespace RentaRel.Web
{
    /// <summary>
    /// Defines appearance of Action button
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Action will be shown as a Button. This is a default value used by most controls.
        /// </summary>
        Button, 

        /// <summary>
        /// Action will be shown as an ImageButton. A UIButtonAction must have whole Css style defined. 
        /// </summary>
        ImageButton,

        /// <summary>
        /// Action will be shown as a LinkButton. 
        /// </summary>
        LinkButton,

        /// <summary>
        /// Action will be shown using a template.
        /// </summary>
        TemplateButton
    }
}
