using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties of a user control (UI) that renders a business object, typically by reflecting over its properties.
    /// It is responsible for displaying the state of the entity to the user, collecting user input and passing it to a BusinessObject, and notifying to higher level UI.
    /// You can build your own user controls by implementing a <see cref="IBusinessObjectUI{T}"/> or an IDataObjectUI interface. 
    /// </summary>
    public interface IDataObjectUI
    {
        /// <summary>
        /// Control ID, used to locate this UI within its parent form.
        /// </summary>
        string ID { get; }
        /// <summary>
        /// The displayed record; setting it is expected to be followed by Refresh to show the new
        /// values.
        /// </summary>
        IDataObject BizObject { get;set;}

        /// <summary>
        /// When true, the control's own command buttons are not rendered.
        /// </summary>
        bool ButtonsHidden { get;set;}

        /// <summary>
        /// Returns true if the control hides all of its header and footer elements.
        /// </summary>
        bool HeaderAndFooterHidden {get;set;}

        /// <summary>
        /// Returns true if the control must be rendered in read-only mode.
        /// This mode means that all fields are rendered as non-editable, disabled or read-only. 
        /// </summary>
        bool ReadOnly {get;set;}

        /// <summary>
        /// Returns true if the control wants to be visible.
        /// </summary>
        bool Visible { get;set;}

        /// <summary>
        /// Transfers data from user controls to business-objects for all controls on the web-form bound to it.
        /// This method returns false if there are any validation errors.
        /// </summary>
        /// <returns>Returns false if any validation errors encountered</returns>							    
        bool PopulateAndValidateBusinessObject();																

        /// <summary>
        /// Forces the latest value of underlaying bound biz object to be displayed in respective user controls.
        /// </summary>
        void Refresh(); 

        /// <summary>
        /// Overrides the access mode of every field; pass doRefresh true to redraw the controls at
        /// once with the new mode.
        /// </summary>
        void ForceAccessMode(FieldAccessMode accessMode, bool doRefresh );

        /// <summary>
        /// Raised when the user asks to create a new parent record or to open an existing one from
        /// this form.
        /// </summary>
        event System.EventHandler<EventArgs<WebFormContext>> NewParent;
        event System.EventHandler<EventArgs<WebFormContext>> OpenParent;
    }
}
