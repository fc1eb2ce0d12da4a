using System.Web.UI;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// This interface describes configurable children associations between a DataObjectUI and its children.
    /// The default implementation <see cref="ChildrenBinding"/> works with ObjectCollection.
    /// </summary>
    public interface IChildrenBinding
    {		
        /// <summary>
        /// Children property name is passed to ObjectCollectionDescriptors.
        /// </summary>
        string ChildrenPropertyName { get; }

        /// <summary>
        /// ID of a control that implements <see cref="ICollectionEditor"/> interface and which will be 
        /// used to display this association.
        /// </summary>
        string CollectionEditorId { get;	}

        /// <summary>
        /// Optional URL string which will be used as child's parent URL.
        /// </summary>
        string ChildFormUrl { get; }

        /// <summary>
        /// The ordinal number of this children binding. This is used to automatically set focus to the children box containing validation errors.
        /// </summary>
        int TabIndex { get; }

        /// <summary>
        /// Returns the instance of a child editor.
        /// </summary>
        ICollectionEditor GetCollectionEditor(Control parentBizobjControl);
    }
}
