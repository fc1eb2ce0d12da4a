using System.Data;
using System.Web.UI;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace RentaRel.Web
{
    /// <summary>
    /// Base of the bindings between a foreign key of an entity form and the parent it points to: the control that
    /// edits the key, the search provider that looks parents up, and the controls that open or create the parent.
    /// The controls are the ones given to the constructor, which the form builds again on each request.
    /// </summary>
    /// <typeparam name="TParentTable">Metadata of the parent's table.</typeparam>
    public abstract class ParentBindingBase<TParentTable> : IParentBinding
        where TParentTable : IDbTable, new()
    {
        private readonly IDataObjectDescriptor parentEntityDescriptor;
        private readonly IDbColumn foreignKeyField;
        private readonly IBoundLookupControl boundLookupControl;
        private readonly SearchProviderBuilder searchProviderBuilder;
        private readonly string parentFormUrl;
        private readonly Control openParentDetailsControl;
        private readonly Control createNewParentControl;
        private readonly bool canClearSelection;

        protected ParentBindingBase(IDataObjectDescriptor parentEntityDescriptor, IDbColumn foreignKeyField,
            IBoundLookupControl boundLookupControl, SearchProviderBuilder searchProviderBuilder, string parentFormUrl,
            Control openParentDetailsControl, Control createNewParentControl, bool canClearSelection)
        {
            this.parentEntityDescriptor = parentEntityDescriptor;
            this.foreignKeyField = foreignKeyField;
            this.boundLookupControl = boundLookupControl;
            this.searchProviderBuilder = searchProviderBuilder;
            this.parentFormUrl = parentFormUrl;
            this.openParentDetailsControl = openParentDetailsControl;
            this.createNewParentControl = createNewParentControl;
            this.canClearSelection = canClearSelection;
        }

        public string ForeignKeyPropertyName
        {
            get { return this.foreignKeyField.PropertyName; }
        }

        public string BoundControlId
        {
            get { return this.boundLookupControl.ID; }
        }

        public string ParentFormUrl
        {
            get { return this.parentFormUrl; }
        }

        public string SeachProviderBuilderControlId
        {
            get { return this.searchProviderBuilder != null ? this.searchProviderBuilder.ID : null; }
        }

        public string CreateNewParentControlId
        {
            get { return this.createNewParentControl != null ? this.createNewParentControl.ID : null; }
        }

        public string OpenParentDetailsControlId
        {
            get { return this.openParentDetailsControl != null ? this.openParentDetailsControl.ID : null; }
        }

        public bool CanClearSelection
        {
            get { return this.canClearSelection; }
        }

        public IDbTable GetParentTable()
        {
            return new TParentTable();
        }

        public IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return this.parentEntityDescriptor;
        }

        public IBusinessObjectDescriptor TryGetBusinessObjectDescriptor()
        {
            return this.parentEntityDescriptor as IBusinessObjectDescriptor;
        }

        public abstract ISearchEngineBuilder NewSearchEngineBuilder();

        /// <summary>
        /// The parents that the actor finds with the binding's search engine, valued by their primary key and shown by
        /// the column of the parent's default property (or the engine's first display field).
        /// </summary>
        public ICodeList GetCodeList(IActor actor)
        {
            ISearchEngine engine = this.NewSearchEngineBuilder().CreateSearchEngine(actor);
            DataTable parents = engine.Search(null);
            IDbTable parentTable = this.GetParentTable();
            IDbColumn displayColumn = parentTable.Columns.GetByPropertyName(this.parentEntityDescriptor.Fields.DefaultPropertyName);
            string displayMember = displayColumn != null ? displayColumn.Alias : engine.DisplayFields[0].BindingName;
            return new CodeList(parents, parentTable.PrimaryKey[0].Alias, displayMember);
        }

        public string GetSelectedValue(Control parentBizobjControl)
        {
            return this.boundLookupControl.SelectedValue;
        }

        public string GetText(Control parentBizobjControl)
        {
            return this.boundLookupControl.Text;
        }

        public ILookupControl GetLookupControl(Control parentBizobjControl)
        {
            return this.boundLookupControl;
        }

        public IBoundListControl GetListControl(Control parentBizobjControl)
        {
            return this.boundLookupControl as IBoundListControl;
        }

        public SearchProviderBuilder GetSearchProviderBuilderComponent(Control parentBizobjControl)
        {
            return this.searchProviderBuilder;
        }

        public Control GetCreateNewParentControl(Control parentBizobjControl)
        {
            return this.createNewParentControl;
        }

        public Control GetOpenParentDetailsControl(Control parentBizobjControl)
        {
            return this.openParentDetailsControl;
        }
    }
}
