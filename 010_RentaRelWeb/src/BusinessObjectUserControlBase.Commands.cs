using System;
using System.Web.UI;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// The entity form's commands and access: Save, Deactivate, the custom child forms, the header caption and the
    /// buttons and fields the actor may use. The Save and Deactivate handlers are wired to the form's buttons by the
    /// subclass (e.g. OnClick="HandleSaveCommand" in its markup).
    /// </summary>
    public abstract partial class BusinessObjectUserControlBase<T>
    {
        /// <summary>
        /// Writes the form into the business object and, when it parses and obeys every rule, saves it and raises
        /// <see cref="Saved"/>; otherwise the errors are shown on the form.
        /// </summary>
        protected virtual void HandleSaveCommand(object sender, EventArgs e)
        {
            if (!this.PopulateAndValidateBusinessObject())
            {
                return;
            }
            this.BizObject.Save(this.GetActor(), true);
            if (this.Saved != null)
            {
                this.Saved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Deactivates the business object and raises <see cref="Deactivated"/>.
        /// </summary>
        protected virtual void HandleDeactivateCommand(object sender, EventArgs e)
        {
            this.BizObject.Deactivate(this.GetActor(), true);
            if (this.Deactivated != null)
            {
                this.Deactivated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Makes the form read-only when it is set so or the actor may not save the object, and shows only the buttons
        /// the actor may use: Deactivate needs a saved object that the actor may deactivate.
        /// </summary>
        protected virtual void CheckFunctions(IActor actor)
        {
            if (!this.BizObject.GrantSave(actor).AllRulesAreObeyed)
            {
                this.ReadOnly = true;
            }
            if (this.ReadOnly)
            {
                this.Bindings.FieldBindings.PropagateAccessMode(FieldAccessMode.ReadOnly);
                this.HideButtonsUnavailableInReadOnlyMode();
            }
            else
            {
                this.DeactivateButton.Visible = !this.BizObject.IsNew && this.BizObject.GrantDeactivate(actor).AllRulesAreObeyed;
            }
            if (this.ButtonsHidden && this.CommandButtonsContainer != null)
            {
                this.CommandButtonsContainer.Visible = false;
            }
        }

        /// <summary>
        /// Shows the new-record text for a new object, otherwise the value of its default property, in the header.
        /// </summary>
        protected virtual void SetHeaderCaption(IActor actor)
        {
            if (this.HeaderControl == null)
            {
                return;
            }
            string defaultPropertyName = this.BizObject.GetDescriptor().Fields.DefaultPropertyName;
            if (this.BizObject.IsNew || String.IsNullOrEmpty(defaultPropertyName))
            {
                this.HeaderControl.Text = UiMessages.NewRecordText;
            }
            else
            {
                this.HeaderControl.Text = Convert.ToString(DataBinder.Eval(this.BizObject, defaultPropertyName));
            }
        }

        /// <summary>
        /// Hides the children's editors (and their tab container) when the form hides its children.
        /// </summary>
        protected virtual void SetupChildrenCollectionControls()
        {
            if (!this.ChildrenHidden)
            {
                return;
            }
            foreach (IChildrenBinding childrenBinding in this.Bindings.ChildrenBindings)
            {
                childrenBinding.GetCollectionEditor(this).Visible = false;
            }
            if (this.ChildrenTabContainer != null)
            {
                this.ChildrenTabContainer.Visible = false;
            }
        }

        /// <summary>
        /// When the children have a form of their own, cancels the editor's inline insert and asks (through
        /// <see cref="NewChild"/>) for that form.
        /// </summary>
        protected virtual void CreateChildUsingCustomForm(string childrenPropertyName, CancelCommandEventArgs e)
        {
            IChildrenBinding childrenInfo = this.FindChildrenBinding(childrenPropertyName);
            if (String.IsNullOrEmpty(childrenInfo.ChildFormUrl))
            {
                return;
            }
            e.Cancel = true;
            this.FireNewChild(new WebFormContext(childrenInfo.ChildFormUrl));
        }

        /// <summary>
        /// When the children have a form of their own, cancels the editor's inline edit and asks (through
        /// <see cref="OpenChild"/>) for that form with the first selected child; with no selection nothing opens.
        /// </summary>
        protected virtual void EditSelectedChildUsingCustomForm(string childrenPropertyName, CancelCommandEventArgs e)
        {
            IChildrenBinding childrenInfo = this.FindChildrenBinding(childrenPropertyName);
            if (String.IsNullOrEmpty(childrenInfo.ChildFormUrl))
            {
                return;
            }
            e.Cancel = true;
            string[] values = childrenInfo.GetCollectionEditor(this).SelectedValues;
            if (values.Length > 0)
            {
                this.FireOpenChild(new WebFormContext(childrenInfo.ChildFormUrl, values[0]));
            }
        }

        private IChildrenBinding FindChildrenBinding(string childrenPropertyName)
        {
            IChildrenBinding childrenInfo = ArrayUtil.Find<IChildrenBinding>(this.Bindings.ChildrenBindings,
                info => info.ChildrenPropertyName == childrenPropertyName
                );
            if (childrenInfo == null)
            {
                throw new InvalidOperationException("No binding defined for child collection " + childrenPropertyName);
            }
            return childrenInfo;
        }

        /// <summary>
        /// Gives every field the access mode (the form is read-only with <see cref="FieldAccessMode.ReadOnly"/>) and
        /// shows the object again when asked.
        /// </summary>
        public virtual void ForceAccessMode(FieldAccessMode accessMode, bool doRefresh)
        {
            this.ReadOnly = accessMode == FieldAccessMode.ReadOnly;
            this.Bindings.FieldBindings.PropagateAccessMode(accessMode);
            if (doRefresh)
            {
                this.Refresh();
            }
        }
    }
}
