/*
 * Base for ASP.NET user controls that edit one business object of type T. A subclass fills the
 * shared Bindings context in InitBindings during OnInit. The base then uses those bindings to show
 * the object's fields, fill parent list and lookup controls, cascade the object into
 * complex-property child controls and drive child collection editors. On the first request OnLoad
 * displays everything; on postback it only reapplies access modes and captions.
 * PopulateAndValidateBusinessObject later pushes control values back into the object. Opening or
 * creating parent and child forms is never done here: a WebFormContext is built and handed to
 * listeners through the Open/New events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using System.Xml.Schema;
using eWorld.UI;

namespace RentaRel.Web
{
    public abstract partial class BusinessObjectUserControlBase<T> : UserControl, IBusinessObjectUI<T>, IDataObjectUI
        where T : class, IBusinessObject
    {
        /// <summary>
        /// Backing store for BizObject; the public setter also pushes the matching sub-objects into
        /// complex-property child controls, so assign through the property rather than this field.
        /// </summary>
        private T bizObject;

        public event EventHandler Saved;

        public event EventHandler Canceled;

        public event EventHandler Deactivated;

        /// <summary>
        /// Raised with a read-only popup context for the first selected child in a collection
        /// editor; a host must subscribe, since this control does not open the form itself.
        /// </summary>
        public event EventHandler<EventArgs<WebFormContext>> OpenChild;

        public event EventHandler<EventArgs<WebFormContext>> NewChild;

        /// <summary>
        /// Raised with a context that carries the selected parent id, the parent form URL and the
        /// maps used to write the chosen key and display text back into this form's controls.
        /// </summary>
        public event EventHandler<EventArgs<WebFormContext>> OpenParent;

        /// <summary>
        /// Same as OpenParent but the context has no id, so the listener is expected to open the
        /// parent form empty.
        /// </summary>
        public event EventHandler<EventArgs<WebFormContext>> NewParent;
        
        /// <summary>
        /// Bindings must exist before OnInit, because InitBindings in the subclass registers field,
        /// parent, children and complex-property bindings into this context.
        /// </summary>
        public BusinessObjectUserControlBase()
        {
            this.Bindings = new EntityBindingContext();
        }

        /// <summary>
        /// Re-reads the current object into the form: function checks and header display for the
        /// current actor, then a refresh of every bound child collection editor.
        /// </summary>
        public virtual void Refresh()
        {
            IActor user = this.GetActor();
            this.CheckFunctions(user);
            this.DisplayHeader(user);
            foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
            {
                childrenBinding.GetCollectionEditor(this).Refresh();
            }
        }
        
        /// <summary>
        /// Uses the descriptor's default property, so it needs BizObject to be set; when no default
        /// property is defined or no field binding matches it, nothing is focused.
        /// </summary>
        public override void Focus()
        {
            //set the focus on control corresponding to the default property - if defined
            IBusinessObjectDescriptor objectDescriptor = this.BizObject.GetDescriptor();
            if (!String.IsNullOrEmpty(objectDescriptor.Fields.DefaultPropertyName))
            {
                Control defaultControl = this.GetControlBoundToField(objectDescriptor.Fields.DefaultPropertyName);
                if (defaultControl != null)
                {
                    // A control without a ClientID is passed as an object; otherwise the ClientID
                    // string and the value 200 go to the other JScript.Focus overload.
                    if (String.IsNullOrEmpty(defaultControl.ClientID))
                    {
                        JScript.Focus(defaultControl);
                    }
                    else
                    {
                        JScript.Focus(defaultControl.ClientID, 200);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any child collection editor reports pending changes; the header
        /// fields are not checked here, only the editors.
        /// </summary>
        public virtual bool HasUnsubmittedChanges()
        {
            //detects if anything on current form is not "Save"-d
            foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
            {
                if (childrenBinding.GetCollectionEditor(this).HasUnsubmittedChanges())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks every child collection editor to throw away edits that were not submitted; used by
        /// PopulateAndValidateBusinessObject before validation.
        /// </summary>
        public virtual void RejectUnsubmittedChanges()
        {
            foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
            {
                childrenBinding.GetCollectionEditor(this).RejectUnsubmittedChanges();
            }
        }

        /// <summary>
        /// Only child collection editors are asked; the first one with errors ends the loop with
        /// true.
        /// </summary>
        public virtual bool HasErrors()
        {
            foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
            {
                if (childrenBinding.GetCollectionEditor(this).HasErrors())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: pending child edits are rejected first, so leftover editor errors then
        /// block the save with an alert before any value is copied into the object.
        /// </summary>
        public virtual bool PopulateAndValidateBusinessObject()
        {
            this.RejectUnsubmittedChanges();
            if (this.HasErrors())
            {
                JScript.Alert(UiMessages.CorrectDisplayedErrors);
                return false;
            }
            // Both validations are stored in variables before being combined, so both always run
            // and both sets of errors are shown; writing them inline with && would skip the second
            // after a failure.
            bool valid1 = this.PopulateAndValidateComplexProperties();
            bool valid2 = BindingsUtil.PopulateAndValidateBusinessObject(this.BizObject, this.Bindings.FieldBindings);
            return (valid2 && valid1);
        }

        /// <summary>
        /// Only visible child controls whose sub-object exists are validated; a hidden control or a
        /// null child counts as valid. The &amp;= keeps the loop going after a failure, so every
        /// child control shows its own errors.
        /// </summary>
        protected virtual bool PopulateAndValidateComplexProperties()
        {
            bool isValid = true;
            foreach (IComplexPropertyBinding complexBinding in this.Bindings.ComplexPropertyBindings)
            {
                IDataObjectUI userControl = complexBinding.GetUserControl(this);
                if (userControl.Visible)
                {
                    IComplexPropertyAdapter complexAdapter = this.GetComplexPropertyAdapter(complexBinding.PropertyName);
                    IDataObject child = complexAdapter.GetChild(this.BizObject);
                    if (child != null)
                    {
                        bool childIsValid = userControl.PopulateAndValidateBusinessObject();
                        isValid &= childIsValid;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Copies the object's values into the bound field controls, then sets the header caption
        /// for the given actor.
        /// </summary>
        protected virtual void DisplayHeader(IActor user)
        {
            this.Bindings.FieldBindings.DisplayBusinessObject(this.BizObject);
            this.SetHeaderCaption(user);
        }

        /// <summary>
        /// Does nothing in edit mode. In read-only mode each bound caption label is passed through
        /// RemoveSuffix with "*", which strips the required-field marker from its text.
        /// </summary>
        protected virtual void RemoveRequiredFieldIndicatorsIfInReadOnlyMode()
        {
            if (!this.ReadOnly)
            {
                return;
            }
            foreach (IFieldBinding fieldBinding in this.Bindings.FieldBindings.FieldBindings)
            {
                ITextControl captionLabel = fieldBinding.CaptionLabel;
                if (captionLabel != null)
                {
                    captionLabel.Text = TextUtil.RemoveSuffix(captionLabel.Text, "*");
                }
            }
        }

        /// <summary>
        /// The setter assigns the field first because GetComplexPropertyAdapter reads the
        /// descriptor from this.BizObject; each complex-property control then receives the matching
        /// sub-object of the new value, or null when the value is null.
        /// </summary>
        public virtual T BizObject
        {
            get
            {
                return this.bizObject;
            }
            set
            {
                this.bizObject = value;
                foreach (IComplexPropertyBinding complexBinding in this.Bindings.ComplexPropertyBindings)
                {
                    IDataObjectUI uiControl = complexBinding.GetUserControl(this);
                    if (value != null)
                    {
                        IComplexPropertyAdapter adapter =
                            this.GetComplexPropertyAdapter(complexBinding.PropertyName);
                        uiControl.BizObject = adapter.GetChild(value);
                    }
                    else
                    {
                        uiControl.BizObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Untyped entry used by parent controls. A non-null value must be a T, or the cast throws,
        /// and it goes through the typed setter. Null is written straight to the field, so the
        /// complex-property child controls keep whatever object they held.
        /// </summary>
        IDataObject IDataObjectUI.BizObject
        {
            get
            {
                return this.BizObject;
            }
            set
            {
                if (value != null)
                {
                    this.BizObject = (T)value;
                }
                else
                {
                    this.bizObject = default(T);
                }
            }
        }

        /// <summary>
        /// When true, OnLoad and InitComplete switch field bindings and child collection editors to
        /// read-only; it must be set before Page.InitComplete for the editors to pick it up.
        /// </summary>
        public bool ReadOnly { get; set; }

        public bool ButtonsHidden { get; set; }

        public bool HeaderAndFooterHidden { get; set; }

        /// <summary>
        /// When true, OnLoad does not show the first child collection on the first request.
        /// </summary>
        public bool ChildrenHidden { get; set; }

        /// <summary>
        /// The decorative controls list may be null, but FieldControlsContainer is used without a
        /// check, so a subclass that allows hiding the header must set it.
        /// </summary>
        protected virtual void HideHeaderAndFooter()
        {
            if (this.HeaderAndFooterDecorativeControls != null)
            {
                foreach (Control headerOrFooterControl in this.HeaderAndFooterDecorativeControls)
                {
                    headerOrFooterControl.Visible = false;
                }
            }
            this.FieldControlsContainer.Style["border-style"] = "none";
        }

        /// <summary>
        /// Each complex-property control is shown only when the object has that sub-object, and the
        /// ids listed in the binding's DecorativeControlIds follow the same rule. Ids that cannot
        /// be found are ignored. Buttons in these nested controls are always hidden, because the
        /// outer form saves them.
        /// </summary>
        private void SetComplexPropertyControlsVisibility()
        {
            foreach (IComplexPropertyBinding binding in this.Bindings.ComplexPropertyBindings)
            {
                IComplexPropertyAdapter adapter = this.GetComplexPropertyAdapter(binding.PropertyName);
                IDataObject child = adapter.GetChild(this.BizObject);
                bool childIsNotEmpty = child != null;

                IDataObjectUI uiControl = binding.GetUserControl(this);
                uiControl.ButtonsHidden = true;
                uiControl.Visible = childIsNotEmpty;

                foreach (string decorativeControlId in binding.DecorativeControlIds)
                {
                    Control decorativeControl = WebUtil.RecursivelyFindControl(this, decorativeControlId);
                    if (decorativeControl != null)
                    {
                        decorativeControl.Visible = childIsNotEmpty;
                    }
                }
            }
        }

        protected virtual void HideButtonsUnavailableInReadOnlyMode()
        {
            this.SaveButton.Visible = this.DeactivateButton.Visible = false;
        }

        /// <summary>
        /// Target for the header caption set by SetHeaderCaption.
        /// </summary>
        protected System.Web.UI.ITextControl HeaderControl { get; set; }

        /// <summary>
        /// Controls hidden together when HeaderAndFooterHidden is true; may stay null.
        /// </summary>
        protected System.Web.UI.Control[] HeaderAndFooterDecorativeControls { get; set; }

        /// <summary>
        /// Gets its border removed when header and footer are hidden.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlControl FieldControlsContainer { get; set; }

        //container for Save/Deactivate/Cancel buttons
        protected System.Web.UI.Control CommandButtonsContainer { get; set; }

        //Save button must be set by implementing subclass
        protected TemplateButton SaveButton { get; set; }

        //deactivate button must be set by implementing subclass
        protected TemplateButton DeactivateButton { get; set; }

        //cancel button must be set by inheriting subclass
        protected TemplateButton CancelButton { get; set; }

        /// <summary>
        /// Tab container that a subclass can assign for its child collections.
        /// </summary>
        protected AjaxControlToolkit.TabContainer ChildrenTabContainer { get; set; }

        //binding configuration is stored here
        protected IEntityBindingContext Bindings { get; private set; }

        /// <summary>
        /// Searches the complex-property adapters of the current object's descriptor by exact
        /// property name; BizObject must be non-null.
        /// </summary>
        protected IComplexPropertyAdapter GetComplexPropertyAdapter(string propertyName)
        {
            IBusinessObjectDescriptor descriptor = this.BizObject.GetDescriptor();
            IComplexPropertyAdapter complexPropertyAdapter = ArrayUtil.Find<IComplexPropertyAdapter>(descriptor.ComplexProperties,
                adapt => adapt.PropertyName == propertyName
                );
            return complexPropertyAdapter;
        }

        /// <summary>
        /// Must register every binding used later: field controls, parent lists and lookups,
        /// children editors and complex properties.
        /// </summary>
        abstract protected void InitBindings();

        /// <summary>
        /// Bindings are created before the InitComplete handler is attached. That handler runs
        /// after the Init of all controls on the page, when the collection editors and the ReadOnly
        /// setting are in place.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.InitBindings();
            this.Page.InitComplete +=
                delegate
                {
                    this.InitAccessModesForCollectionEditors();
                };
        }

        /// <summary>
        /// In edit mode the editors keep their own access mode; only read-only mode changes them.
        /// </summary>
        protected virtual void InitAccessModesForCollectionEditors()
        {
            if (this.ReadOnly)
            {
                foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
                {
                    MakeReadOnlyChildren(childrenBinding.GetCollectionEditor(this));
                }
            }
        }

        /// <summary>
        /// Without a business object the control renders no data and sets up nothing, not even
        /// captions or searches.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.BizObject == null)
            {
                return;
            }
            // Collection controls are set up on every request, before the first-request display
            // and the postback branch.
            this.SetupChildrenCollectionControls();
            // List controls are filled and values displayed only on the first request; on postback
            // the controls keep their posted state, and only the first child collection is shown
            // automatically.
            if (!this.IsPostBack)
            {
                IActor actor = this.GetActor();
                this.CheckFunctions(actor);
                this.FillAllListControls();
                this.DisplayHeader(actor);
                if (!this.ChildrenHidden && this.Bindings.ChildrenBindings.Count > 0)
                {
                    this.DisplayChildren(this.Bindings.ChildrenBindings[0].ChildrenPropertyName);
                }
            }
            else
            {
                // A postback skips DisplayHeader, so the read-only access mode is pushed to the
                // field bindings here instead.
                if (this.ReadOnly)
                {
                    this.Bindings.FieldBindings.PropagateAccessMode(FieldAccessMode.ReadOnly);
                }
            }
            // These steps run on every request with an object: caption cleanup, header hiding,
            // search provider registration, parent button captions, default button captions and
            // complex-property visibility. SetButtonCaptions needs SaveButton, DeactivateButton
            // and CancelButton to be non-null.
            this.RemoveRequiredFieldIndicatorsIfInReadOnlyMode();
            if (this.HeaderAndFooterHidden)
            {
                this.HideHeaderAndFooter();
            }
            this.RegisterAllParentSearchProviders();
            this.SetNewAndDetailsParentCaptions();
            this.SetButtonCaptions();
            this.SetComplexPropertyControlsVisibility();
        }

        /// <summary>
        /// The BindField overloads all add to Bindings.FieldBindings through BindingsUtil. The
        /// BoundTextBox versions pick the BindingsUtil overload typed for text boxes.
        /// satelliteFields are passed through unchanged.
        /// </summary>
        protected IBindableField BindField(IDbColumn dbField, ICaptionProvider captions,
            IBoundControl fieldControl, ITextControl captionLabel,
            params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, dbField, captions,
                fieldControl, captionLabel, satelliteFields);
        }

        protected IBindableField BindField(IDbColumn dbField, ICaptionProvider captions,
            BoundTextBox fieldControl, ITextControl captionLabel,
            params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, dbField, captions,
                fieldControl, captionLabel, satelliteFields);
        }

        /// <summary>
        /// Same as above but with explicit nullability instead of what the column implies.
        /// </summary>
        protected IBindableField BindField(IDbColumn dbField, bool isNullable,
            ICaptionProvider captions,
            IBoundControl fieldControl, ITextControl captionLabel,
            params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, dbField, isNullable,
                captions,
                fieldControl, captionLabel, satelliteFields);
        }
        protected IBindableField BindField(IDbColumn dbField, bool isNullable,
            ICaptionProvider captions,
            BoundTextBox fieldControl, ITextControl captionLabel,
            params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, dbField, isNullable,
                captions,
                fieldControl, captionLabel, satelliteFields);
        }

        /// <summary>
        /// For fields not backed by a database column: the property name and data type are given
        /// directly.
        /// </summary>
        protected IBindableField BindField(string property, Type dataType, bool isNullable,
           ICaptionProvider captions,
             IBoundControl fieldControl, ITextControl captionLabel,
           params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, property, dataType, isNullable,
                captions,
                fieldControl, captionLabel, satelliteFields);
        }
        protected IBindableField BindField(string property, Type dataType, bool isNullable,
            ICaptionProvider captions,
            BoundTextBox fieldControl, ITextControl captionLabel,
            params string[] satelliteFields)
        {
            return BindingsUtil.BindField(this.Bindings.FieldBindings, property, dataType, isNullable,
                captions,
                fieldControl, captionLabel, satelliteFields);
        }

        #region Fire events

        /// <summary>
        /// The Fire methods raise their event only when it has subscribers, wrapping the context in
        /// EventArgs&lt;WebFormContext&gt; with this control as sender.
        /// </summary>
        protected virtual void FireOpenParent(WebFormContext parentFormContext)
        {
            if(this.OpenParent != null)
            {
                this.OpenParent(this, new EventArgs<WebFormContext>(parentFormContext));
            }
        }

        protected virtual void FireNewParent(WebFormContext parentFormContext)
        {
            if(this.NewParent != null)
            {
                this.NewParent(this, new EventArgs<WebFormContext>(parentFormContext));
            }
        }

        protected virtual void FireOpenChild(WebFormContext childFormContext)
        {
            if(this.OpenChild != null)
            {
                this.OpenChild(this, new EventArgs<WebFormContext>(childFormContext));
            }
        }

        protected virtual void FireNewChild(WebFormContext childFormContext)
        {
            if(this.NewChild != null)
            {
                this.NewChild(this, new EventArgs<WebFormContext>(childFormContext));
            }
        }

        #endregion

        /// <summary>
        /// Only raises Canceled; the form's state is not changed here.
        /// </summary>
        protected virtual void HandleCancelCommand(object sender, CommandEventArgs e)
        {
            if(this.Canceled != null)
            {
                this.Canceled(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each text, tooltip and confirmation message is filled only when blank, so values set in
        /// markup or by a subclass take priority over the UiMessages defaults.
        /// </summary>
        private void SetButtonCaptions()
        {
            if(String.IsNullOrEmpty(this.SaveButton.Text))
            {
                this.SaveButton.Text = UiMessages.SaveText;
            }
            if(String.IsNullOrEmpty(this.SaveButton.ToolTip))
            {
                this.SaveButton.ToolTip = UiMessages.SaveToolTip;
            }
            if(String.IsNullOrEmpty(this.DeactivateButton.Text))
            {
                this.DeactivateButton.Text = UiMessages.DeactivateText;
            }
            if(String.IsNullOrEmpty(this.DeactivateButton.ToolTip))
            {
                this.DeactivateButton.ToolTip = UiMessages.DeactivateToolTip;
            }
            if(String.IsNullOrEmpty(this.DeactivateButton.ConfirmationMessage))
            {
                this.DeactivateButton.ConfirmationMessage = UiMessages.DeactivateConfirmationMessage;
            }
            if(String.IsNullOrEmpty(this.CancelButton.Text))
            {
                this.CancelButton.Text = UiMessages.CancelText;
            }
            if(String.IsNullOrEmpty(this.CancelButton.ToolTip))
            {
                this.CancelButton.ToolTip = UiMessages.CancelToolTip;
            }
        }

        /// <summary>
        /// Fills a list control for each parent binding; called only on the first request, since
        /// the bound items are then kept across postbacks.
        /// </summary>
        protected virtual void FillAllListControls()
        {
            foreach (IParentBinding parentInfo in this.Bindings.ParentBindings)
            {
                this.FillListControl(parentInfo);
            }
        }

        /// <summary>
        /// Skipped when the binding has no list control or no code list for the current actor. The
        /// blank item is inserted after DataBind, which would otherwise replace it, and sits at
        /// index 0 so it is the first choice and lets the user clear the selection.
        /// </summary>
        protected virtual void FillListControl(IParentBinding parentBinding)
        {
            IBoundListControl listControl = parentBinding.GetListControl(this);
            ICodeList codeList = parentBinding.GetCodeList(this.GetActor());
            if (listControl != null && codeList != null)
            {
                listControl.DataSource = codeList;
                listControl.DataValueField = codeList.ValueMember;
                listControl.DataTextField = codeList.DisplayMember;
                listControl.DataBind();
                if (parentBinding.CanClearSelection)
                {
                    listControl.Items.Insert(0, new ListItem(String.Empty, String.Empty));
                }
            }
        }

        /// <summary>
        /// Only parent bindings that name a search provider builder control get a search
        /// registered.
        /// </summary>
        protected virtual void RegisterAllParentSearchProviders()
        {
            foreach (IParentBinding parentBinding in this.Bindings.ParentBindings)
            {
                if (!String.IsNullOrEmpty(parentBinding.SeachProviderBuilderControlId))
                {
                    this.RegisterParentSearch(parentBinding.ForeignKeyPropertyName);
                }
            }
        }

        /// <summary>
        /// Wires a lookup control to a search provider for one parent. A missing binding throws,
        /// and a binding without a lookup control is skipped. Only the first primary-key column of
        /// the parent table is used as the returned value.
        /// </summary>
        protected virtual void RegisterParentSearch(string foreignKeyPropertyName)
        {
            IParentBinding parentBinding = ArrayUtil.Find<IParentBinding>(this.Bindings.ParentBindings,
                bind => bind.ForeignKeyPropertyName == foreignKeyPropertyName
                );
            if (parentBinding == null)
            {
                throw new NotImplementedException(
                    "No parent binding defined for property " + foreignKeyPropertyName);
            }
            ILookupControl lookupHandlingControl = parentBinding.GetLookupControl(this);
            if (lookupHandlingControl == null)
            {
                return;
            }
            //buid system component that finds objects that are similar to user input
            //represented as a web control usually placed in the form's page
            ISearchEngineBuilder searchEngineBuilder = parentBinding.NewSearchEngineBuilder();
            SearchProviderBuilder searchProviderBuilder =
                parentBinding.GetSearchProviderBuilderComponent(this);
            searchProviderBuilder.EngineBuilder = searchEngineBuilder;

            IDataObjectDescriptor parentDescriptor = parentBinding.GetDataObjectDescriptor();
            IDbTable parentTable = parentBinding.GetParentTable();
            //find a field from the parent that can be used for display purpose
            IDbColumn displayColumn = parentTable.Columns.GetByPropertyName(
                parentDescriptor.Fields.DefaultPropertyName);
            string displayFieldName;
            // The display field is the column of the parent's default property when the table has
            // one; otherwise a search engine is built for the current actor and its first display
            // field is used, so that engine must expose at least one display field.
            if (displayColumn != null)
            {
                displayFieldName = displayColumn.ColumnName;
            }
            else
            {
                displayFieldName = searchEngineBuilder.CreateSearchEngine(this.GetActor()).DisplayFields[0].BindingName;
            }

            //instruct search provider component to assign proper handler for entered value
            ISearchPageClient searchPageClient = (lookupHandlingControl as ISearchPageClient);
            // Lookups that implement ISearchPageClient are registered with true; any other lookup
            // must implement ISearchClient, or the cast throws.
            if (searchPageClient != null)
            {
                searchProviderBuilder.RegisterForClient(UserSession.UiCulture, searchPageClient, true,
                    parentTable.PrimaryKey[0].ColumnName,
                    displayFieldName);
            }
            else
            {
                searchProviderBuilder.RegisterForClient(UserSession.UiCulture, (ISearchClient)lookupHandlingControl, false,
                    parentTable.PrimaryKey[0].ColumnName,
                    displayFieldName);
            }
        }

        /// <summary>
        /// For each parent binding, captions are filled only for the "new parent" and "open
        /// details" control ids that are set.
        /// </summary>
        private void SetNewAndDetailsParentCaptions()
        {
            foreach (IParentBinding binding in this.Bindings.ParentBindings)
            {
                if (!String.IsNullOrEmpty(binding.CreateNewParentControlId))
                {
                    this.SetCreateNewParentControlCaptions(binding.CreateNewParentControlId);
                }
                if (!String.IsNullOrEmpty(binding.OpenParentDetailsControlId))
                {
                    this.SetOpenParentDetailsControlCaptions(binding.OpenParentDetailsControlId);
                }
            }
        }

        /// <summary>
        /// Only WebControls found under this control are handled. Tooltip, button text and
        /// TemplateButton confirmation are each filled only when empty.
        /// </summary>
        private void SetCreateNewParentControlCaptions(string createNewParentControlId)
        {
            WebControl createParentControl =
                WebUtil.RecursivelyFindControl(this, createNewParentControlId) as WebControl;
            if (createParentControl != null)
            {
                if (String.IsNullOrEmpty(createParentControl.ToolTip))
                {
                    createParentControl.ToolTip = UiMessages.NewParentToolTip;
                }
                IButtonControl buttonHandlingCreationEvent = createParentControl as IButtonControl;
                if (buttonHandlingCreationEvent != null &&
                    String.IsNullOrEmpty(buttonHandlingCreationEvent.Text))
                {
                    buttonHandlingCreationEvent.Text = UiMessages.NewParentText;
                }
                TemplateButton templateButton = createParentControl as TemplateButton;
                if (templateButton != null && String.IsNullOrEmpty(templateButton.ConfirmationMessage))
                {
                    templateButton.ConfirmationMessage = UiMessages.NewParentConfirmationMessage;
                }
            }
        }

        /// <summary>
        /// Mirrors SetCreateNewParentControlCaptions, using the parent-details messages.
        /// </summary>
        private void SetOpenParentDetailsControlCaptions(string openParentDetailsControlId)
        {
            WebControl openDetailsControl =
                WebUtil.RecursivelyFindControl(this, openParentDetailsControlId) as WebControl;
            if (openDetailsControl != null)
            {
                if (String.IsNullOrEmpty(openDetailsControl.ToolTip))
                {
                    openDetailsControl.ToolTip = UiMessages.ParentDetailsToolTip;
                }
                IButtonControl buttonHandlingShowDetails = openDetailsControl as IButtonControl;
                if (buttonHandlingShowDetails != null && String.IsNullOrEmpty(buttonHandlingShowDetails.Text))
                {
                    buttonHandlingShowDetails.Text = UiMessages.ParentDetailsText;
                }
                TemplateButton templateButton = openDetailsControl as TemplateButton;
                if (templateButton != null && String.IsNullOrEmpty(templateButton.ConfirmationMessage))
                {
                    templateButton.ConfirmationMessage = UiMessages.ParentDetailsConfirmationMessage;
                }
            }
        }

        /// <summary>
        /// The command argument carries the foreign-key property name that selects the parent
        /// binding.
        /// </summary>
        protected virtual void HandleOpenParentDetailsCommand(object button,
            CommandEventArgs commandArgsWithForeignKeyPropertyName)
        {
            string foreignKeyPropertyName = Convert.ToString(commandArgsWithForeignKeyPropertyName.CommandArgument);
            this.OpenParentDetails(foreignKeyPropertyName);
        }

        protected virtual void HandleCreateNewParentCommand(object button,
            CommandEventArgs commandArgsWithForeignKeyPropertyName)
        {
            string foreignKeyPropertyName = Convert.ToString(commandArgsWithForeignKeyPropertyName.CommandArgument);
            this.CreateNewParent(foreignKeyPropertyName);
        }

        /// <summary>
        /// Builds the context for opening the selected parent. The ReturnPropertyMap maps the
        /// parent's first primary-key property to this form's foreign-key property. The
        /// PropertyToControlMap sends the returned key, and for lookups also the display text, back
        /// to the matching client controls.
        /// </summary>
        private void OpenParentDetails(string foreignKeyPropertyName)
        {
            IParentBinding parentBinding = ArrayUtil.Find<IParentBinding>(this.Bindings.ParentBindings,
                bind => bind.ForeignKeyPropertyName == foreignKeyPropertyName
                );
            if (parentBinding == null)
            {
                throw new InvalidOperationException(
                    "No binding defined for parent object via property " + foreignKeyPropertyName);
            }

            //get the selected values, do not do anything if no valid value is selected
            string idValueString = parentBinding.GetSelectedValue(this);
            // Nothing selected means nothing to open, so no event is raised.
            if (String.IsNullOrEmpty(idValueString))
            {
                return;
            }
            int? idValue = NumberParser.ParseInt(idValueString);
            // Ids of 0 or below are treated as no selection: "0" or "-3" return here, while "17"
            // goes on. When ParseInt gives no value, this check is skipped and the raw string is
            // still used as the id.
            if (idValue.HasValue && idValue.Value <= 0)
            {
                return;
            }

            //prepare invocation construct for new form display
            IDbTable parentTable = parentBinding.GetParentTable();

            string returnPKPropertyName = parentTable.PrimaryKey[0].PropertyName;

            string parentDefaultPropertyName = parentBinding.GetDataObjectDescriptor().Fields.DefaultPropertyName;

            WebFormContext parentFormContext =
                new WebFormContext(
                    parentBinding.ParentFormUrl,
                    idValueString);
            parentFormContext.ReturnPropertyMap.Add(parentTable.PrimaryKey[0].PropertyName,
                parentBinding.ForeignKeyPropertyName);

            ILookupControl parentSearchControl = parentBinding.GetLookupControl(this);
            if (parentSearchControl != null)
            {
                //if the binding defines a search selection control
                parentFormContext.PropertyToControlMap.Add(returnPKPropertyName,
                    parentSearchControl.SelectedValueControl.ClientID);
                parentFormContext.PropertyToControlMap.Add(parentDefaultPropertyName,
                    parentSearchControl.TextControl.ClientID);
            }

            IBoundListControl boundListControl = parentBinding.GetListControl(this);
            if(boundListControl != null)
            {
                parentFormContext.PropertyToControlMap.Add(returnPKPropertyName,
                    ((Control)boundListControl).ClientID);
            }

            this.FireOpenParent(parentFormContext);
        }

        /// <summary>
        /// Same context as OpenParentDetails but without an id and without any selection check, so
        /// the parent form is opened for a new record.
        /// </summary>
        private void CreateNewParent(string foreignKeyPropertyName)
        {
            IParentBinding parentBinding = ArrayUtil.Find<IParentBinding>(this.Bindings.ParentBindings,
                bind => bind.ForeignKeyPropertyName == foreignKeyPropertyName
                );
            if (parentBinding == null)
            {
                throw new InvalidOperationException(
                    "No binding defined for parent object via property " + foreignKeyPropertyName);
            }

            //prepare invocation construct for new form display
            IDbTable parentTable = parentBinding.GetParentTable();

            string returnPKPropertyName = parentTable.PrimaryKey[0].PropertyName;

            string parentDefaultPropertyName = parentBinding.GetDataObjectDescriptor().Fields.DefaultPropertyName;

            WebFormContext parentFormContext =
                new WebFormContext(
                    parentBinding.ParentFormUrl
                    );

            parentFormContext.ReturnPropertyMap.Add(parentTable.PrimaryKey[0].PropertyName,
                parentBinding.ForeignKeyPropertyName);

            ILookupControl parentSearchControl = parentBinding.GetLookupControl(this);
            if (parentSearchControl != null)
            {
                //if the binding defines a search selection control
                parentFormContext.PropertyToControlMap.Add(returnPKPropertyName,
                    parentSearchControl.SelectedValueControl.ClientID);
                parentFormContext.PropertyToControlMap.Add(parentDefaultPropertyName,
                    parentSearchControl.TextControl.ClientID);
            }
            
            IBoundListControl boundListControl = parentBinding.GetListControl(this);
            if (boundListControl != null)
            {
                parentFormContext.PropertyToControlMap.Add(returnPKPropertyName,
                    ((Control)boundListControl).ClientID);
            }

            this.FireNewParent(parentFormContext);
        }

        /// <summary>
        /// Searches the current object's descriptor for the children adapter with that exact
        /// property name; BizObject must be non-null.
        /// </summary>
        protected IChildrenAdapter GetChildrenAdapter(string propertyName)
        {
            IBusinessObjectDescriptor descriptor = this.BizObject.GetDescriptor();
            IChildrenAdapter childrenAdapter = ArrayUtil.Find<IChildrenAdapter>(descriptor.Children,
                adapt => adapt.PropertyName == propertyName
                );
            return childrenAdapter;
        }

        protected virtual void HandleDisplayChildrenCommand(object triggerButton,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            DisplayChildren(childrenPropertyName);
        }

        /// <summary>
        /// The command argument names the child collection. Its items are first turned into
        /// business objects, then their parent references are ensured, in that order.
        /// </summary>
        protected virtual void HandleConvertCollectionItemsToBusinessObjects(object collectionEditor,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            IChildrenAdapter childrenAdapter = GetChildrenAdapter(childrenPropertyName);
            childrenAdapter.EnsureBusinessObjectsInChildCollection(BizObject);
            childrenAdapter.EnsureAllParentsForChildren(BizObject);
        }

        /// <summary>
        /// The sender must be the collection editor itself, since it is cast to ICollectionEditor;
        /// the new child is created for the current object and actor and then added to that editor.
        /// </summary>
        protected virtual void HandleCreateNewChildCommand(object collectionEditor,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            IDataObject newChild = this.GetChildrenAdapter(childrenPropertyName).NewChild(
                this.BizObject, this.GetActor());
            ((ICollectionEditor)collectionEditor).AddItems(newChild);
        }

        protected virtual void HandleSaveChildrenCommand(object collectionEditor,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            this.SaveChildren(childrenPropertyName);
        }

        protected virtual void HandleRefetchChildrenCommand(object collectionEditor,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            this.RefetchChildren(childrenPropertyName);
        }

        protected virtual void HandleOpenChildDetailsCommand(object collectionEditor,
            CommandEventArgs commandArgsWithChildrenPropertyName)
        {
            string childrenPropertyName = Convert.ToString(commandArgsWithChildrenPropertyName.CommandArgument);
            this.OpenSelectedChildDetails(childrenPropertyName);
        }

        /// <summary>
        /// The CancelCommandEventArgs is handed on to CreateChildUsingCustomForm together with the
        /// collection name from the command argument.
        /// </summary>
        protected virtual void HandleBeginInsertingChildCommand(object collectionEditor,
            CancelCommandEventArgs beginInsertingEventArgs)
        {
            string childrenPropertyName = Convert.ToString(beginInsertingEventArgs.CommandArgument);
            this.CreateChildUsingCustomForm(childrenPropertyName, beginInsertingEventArgs);
        }

        protected virtual void HandleBeginEditingChildCommand(object collectionEditor,
            CancelCommandEventArgs beginEditingEventArgs)
        {
            string childrenPropertyName = Convert.ToString(beginEditingEventArgs.CommandArgument);
            this.EditSelectedChildUsingCustomForm(childrenPropertyName, beginEditingEventArgs);
        }

        /// <summary>
        /// Looks up the children binding (throwing if none matches), makes its editor visible,
        /// ensures the children are loaded, binds the collection and refreshes the editor.
        /// </summary>
        private void DisplayChildren(string childrenPropertyName)
        {
            IChildrenBinding childrenInfo = ArrayUtil.Find<IChildrenBinding>(this.Bindings.ChildrenBindings,
                info => info.ChildrenPropertyName == childrenPropertyName
                );
            if (childrenInfo == null)
            {
                throw new InvalidOperationException("No binding defined for child collection " + childrenPropertyName);
            }
            childrenInfo.GetCollectionEditor(this).Visible = true;

            IChildrenAdapter childrenAdapter = this.GetChildrenAdapter(childrenPropertyName);
            bool childrenWereEmpty = childrenAdapter.GetChildren(this.BizObject).Count == 0;
            childrenAdapter.EnsureChildren(this.BizObject);
            bool childrenAreNowFetched = childrenAdapter.GetChildren(this.BizObject).Count > 0;
            // Example: 0 children before and 3 after EnsureChildren means they were fetched
            // separately, so all 3 become read-only. With 2 children already present, such as ones
            // created together with the parent, none are marked.
            bool providingReadOnlyChildrenInDisconnectedMode = childrenWereEmpty && childrenAreNowFetched;
            if (providingReadOnlyChildrenInDisconnectedMode)
            {
                //If children are not fetched as part of parent object, we mark fetched children
                //as read only, because they have already been saved.
                //if children are created as part of parent object, do not mark the children read only,
                //so they can be saved with one click with the parent.
                foreach (IDataObject child in childrenAdapter.GetChildren(this.BizObject))
                {
                    child.IsReadOnly = true;
                }
            }
            childrenInfo.GetCollectionEditor(this).Collection = childrenAdapter.GetChildren(this.BizObject);
            childrenInfo.GetCollectionEditor(this).Refresh();
        }

        /// <summary>
        /// Only the first selected value is used, and the child opens read-only as a popup; with no
        /// selection no event is raised.
        /// </summary>
        private void OpenSelectedChildDetails(string childrenPropertyName)
        {
            IChildrenBinding childrenInfo = ArrayUtil.Find<IChildrenBinding>(this.Bindings.ChildrenBindings,
                info => info.ChildrenPropertyName == childrenPropertyName
                );
            if (childrenInfo == null)
            {
                throw new InvalidOperationException("No binding defined for child collection " + childrenPropertyName);
            }
            ICollectionEditor childrenEditor = childrenInfo.GetCollectionEditor(this);
            string[] values = childrenEditor.SelectedValues;
            if (values.Length > 0)
            {
                WebFormContext childFormContext = new WebFormContext(childrenInfo.ChildFormUrl, values[0]);
                childFormContext.ReadOnly = true;
                childFormContext.Mode = OpenFormMode.Popup;
                this.FireOpenChild(childFormContext);
            }
        }

        /// <summary>
        /// Children are saved only when every business rule passes; otherwise the broken rules are
        /// shown through the field bindings and nothing is saved.
        /// </summary>
        private void SaveChildren(string childrenPropertyName)
        {
            IChildrenAdapter adapter = this.GetChildrenAdapter(childrenPropertyName);
            BusinessRuleCollection childrenRules = adapter.ValidateChildren(this.BizObject,
                ValidationLevel.AllBusinessRules);
            if (childrenRules.AllRulesAreObeyed)
            {
                adapter.SaveChildren(this.BizObject, this.GetActor(), true);
            }
            else
            {
                this.Bindings.FieldBindings.DisplayErrors(childrenRules);
            }
        }

        /// <summary>
        /// Fetching runs before DisplayChildren, so DisplayChildren finds the collection already
        /// filled and marks children read-only only when it is still empty at that point.
        /// </summary>
        private void RefetchChildren(string childrenPropertyName)
        {
            IChildrenAdapter childrenAdapter = this.GetChildrenAdapter(childrenPropertyName);
            childrenAdapter.FetchChildren(this.BizObject);
            this.DisplayChildren(childrenPropertyName);
        }

        /// <summary>
        /// Every actor-dependent step here (function checks, code lists, search engines, new
        /// children, saves) goes through this method, so overriding it changes the actor
        /// everywhere.
        /// </summary>
        protected virtual IActor GetActor()
        {
            return UserSession.Actor;
        }

        /// <summary>
        /// Marks the editor read-only, hides all its buttons and turns off always-editable bound
        /// fields.
        /// </summary>
        private static void MakeReadOnlyChildren(ICollectionEditor childrenEditor)
        {
            childrenEditor.ReadOnly = true;
            childrenEditor.HideAllButtons();
            childrenEditor.AlwaysEditBoundFields = false;
        }

        /// <summary>
        /// Matches the field binding whose BindingName equals the property name and returns null
        /// when none does; the bound control must derive from Control for the cast to work.
        /// </summary>
        private Control GetControlBoundToField(string propertyName)
        {
            IFieldBinding binding = ArrayUtil.Find<IFieldBinding>(this.Bindings.FieldBindings.FieldBindings,
                bind => bind.Field.BindingName == propertyName);
            if (binding == null)
            {
                return null;
            }
            return (Control)binding.BoundControl;
        }
    }
}
