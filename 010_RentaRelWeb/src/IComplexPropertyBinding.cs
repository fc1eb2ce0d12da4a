using System.Web.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// This interface describes a configurable child attachment point between a bound control or DataObjectUI, and its children.
    /// The default implementation ComplexPropertyBinding works with a DataObjectUI user control.
    /// </summary>
    public interface IComplexPropertyBinding
    {		
        /// <summary>
        /// Both ObjectDescriptors and DataObjectDescriptors will be looking for a construct like ISimpleStreet Street() when this property is set to "Street" 
        /// </summary>
        string PropertyName { get;	}

        /// <summary>
        /// DataObjectUserControl ID will be inserted into position tagged by <![CDATA[<%#UserControlId%>]]> in the parent web form template.
        /// </summary>
        string UserControlId { get; }

        /// <summary>
        /// Optional string array of control identifiers (e.g. header or separator) which will be hidden 
        /// along with this UIDataObject when its IBusinessObject is null.
        /// </summary>
        string[] DecorativeControlIds { get; }

        /// <summary>
        /// Finds the user control with UserControlId inside parentBizobjControl; it is hidden along
        /// with the controls named in DecorativeControlIds when the bound business object is null.
        /// </summary>
        IDataObjectUI GetUserControl( Control parentBizobjControl);		
    }
}
