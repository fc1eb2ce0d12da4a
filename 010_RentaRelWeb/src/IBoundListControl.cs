namespace RentaRel.Web
{
    /// <summary>
    /// Common methods and properties of controls that can be bound to list parents, load and display list parent data, display list records for the value selection and set the resultant foreign key value.
    /// You can create your own custom bound list controls by implementing IBoundListControl interface.
    /// </summary>
    public interface IBoundListControl : IBoundControl
    {
        /// <summary>
        /// Records that supply the list items; DataValueField and DataTextField name the value and
        /// display columns within them.
        /// </summary>
        object DataSource { get; set;}

        string DataValueField { get; set;}
        string DataTextField { get; set;}

        //just as in WebControl
        string ID { get;}

        System.Web.UI.WebControls.ListItemCollection Items {get;}

        /// <summary>
        /// Read-only here; the selection is changed through the control itself, not through this
        /// interface.
        /// </summary>
        string SelectedValue {get;}
        string Text { get; }


        void DataBind();
    }
}
