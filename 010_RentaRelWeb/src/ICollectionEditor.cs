/*
 * Declares the contract for a control that edits a list of child objects: the list itself, adding
 * items, checking for errors or pending changes, refreshing, rejecting pending changes, and
 * read-only and visibility switches.
 */
using System.Collections;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    public interface ICollectionEditor
    {
        void AddItems(params ISelfValidatingObject[] newItems);

        bool HasErrors();

        bool HasUnsubmittedChanges();

        void HideAllButtons();

        void Refresh();
		
		void RejectUnsubmittedChanges();
		
        bool AlwaysEditBoundFields { get; set;}

        string Caption { get; set;}

        IList Collection { get; set;}

        string ID { get; }

        bool ReadOnly { get; set;}

        string[] SelectedValues { get;}

        bool Visible { get; set;}
    }
}
