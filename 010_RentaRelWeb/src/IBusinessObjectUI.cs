using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties of a general user control (UI) that renders a specific business object, typically by reflecting over its properties.
    /// It is responsible for displaying the state of the entity to the user, collecting user input and passing it to a BusinessObject, and notifying to higher level UI.
    /// You can build your own user controls by implementing a <see cref="IBusinessObjectUI{T}"/> interface. 
    /// </summary>
    public interface IBusinessObjectUI<T> : IDataObjectUI
        where T : class, IBusinessObject
    {
        /// <summary>
        /// Returns the underlying business object that this UI presents to the user
        /// </summary>
        T BizObject { get; set; }

        /// <summary>
        /// Returns true if the control hides all the UI displaying Children business objects. 
        /// Used by Popup Presentation mode and some conditional rendering controls (like Breadcrumbs) to hide UI that should not be displayed.
        /// </summary>
        bool ChildrenHidden { get;set;}

        /// <summary>
        /// Sets UI focus on this control.
        /// </summary>
        void Focus();


        // events

        /// <summary>
        /// Occurs when the NewChild UI command is initiated by the user. The command is handled by the Breadcrumbs control by default.
        /// </summary> 
        event System.EventHandler<EventArgs<WebFormContext>> NewChild;                       

        /// <summary>
        /// Occurs when the OpenChild UI command is initiated by the user. The command is handled by the Breadcrumbs control by default.
        /// </summary>
        event System.EventHandler<EventArgs<WebFormContext>> OpenChild;                       

        /// <summary>
        /// Occurs when the Cancel UI command is initiated by the user. You can use this event to provide cancel functionality. 
        /// </summary>
        event System.EventHandler Canceled;				     

        /// <summary>
        /// Occurs when the Deactivate UI Command is initiated by the user. The command deactivates the selected record.
        /// </summary> 
        event System.EventHandler Deactivated;                

        /// <summary>
        /// Occurs when the Save UI Command is initiated by the user. The command creates a new record or updates an existing one.
        /// </summary> 
        event System.EventHandler Saved;                      
    }
}
