using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// This interface describes a configurable parent attachment point between a bound control or DataObjectUI, and its parent.
    /// </summary>
    public interface IParentBinding
    {		
        /// <summary>
        /// Name of the child property that stores the parent key set by the lookup.
        /// </summary>
        string ForeignKeyPropertyName{ get;}
		
        /// <summary>
        /// ID of the lookup or list control that edits that key.
        /// </summary>
        string BoundControlId { get; }

        /// <summary>
        /// When defined, Foreign key lookup scenarios will display the parent as a list inside the child. Otherwise it will render a sybmolic link.
        /// </summary>
        string ParentFormUrl { get;}

        /// <summary>
        /// Optional identifier that specifies where SearchProviderBuilder component resides on an IDataObjectUI.
        /// </summary>
        string SeachProviderBuilderControlId{ get;}

        /// <summary>
        /// Optional identifier that specifies where "NewParent" command control resides on an IDataObjectUI.
        /// </summary>
        string CreateNewParentControlId{ get;}
        
        /// <summary>
        /// Optional identifier that specifies where "OpenParentDetails" command control resides on an IDataObjectUI.
        /// </summary>
        string OpenParentDetailsControlId { get;}

        /// <summary>
        /// Specifies if an empty selection is possible in list parent when the AutoListItem "IsNull" option is used
        /// </summary>
        bool CanClearSelection { get;}

        /// <summary>
        /// Source table of parent rows.
        /// </summary>
        IDbTable GetParentTable();

        /// <summary>
        /// Descriptor for the parent's data object.
        /// </summary>
        IDataObjectDescriptor GetDataObjectDescriptor();

        /// <summary>
        /// May return null; the "Try" prefix marks that no business descriptor may exist, so
        /// callers must check.
        /// </summary>
        IBusinessObjectDescriptor TryGetBusinessObjectDescriptor();

        /// <summary>
        /// Builds a new search engine builder for choosing a parent; a fresh one is made on each
        /// call.
        /// </summary>
        ISearchEngineBuilder NewSearchEngineBuilder();

        /// <summary>
        /// Code list of parent values visible to the given actor.
        /// </summary>
        ICodeList GetCodeList(IActor actor);

        /// <summary>
        /// The Get methods below find the named controls under parentBizobjControl.
        /// </summary>
        string GetSelectedValue(System.Web.UI.Control parentBizobjControl);

        string GetText(System.Web.UI.Control parentBizobjControl);

        ILookupControl GetLookupControl(System.Web.UI.Control parentBizobjControl);

        IBoundListControl GetListControl(System.Web.UI.Control parentBizobjControl);

        SearchProviderBuilder GetSearchProviderBuilderComponent(System.Web.UI.Control parentBizobjControl);	

        System.Web.UI.Control GetCreateNewParentControl(System.Web.UI.Control parentBizobjControl);
        
        System.Web.UI.Control GetOpenParentDetailsControl(System.Web.UI.Control parentBizobjControl);
    }
}
