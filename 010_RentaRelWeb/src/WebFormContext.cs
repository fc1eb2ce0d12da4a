using System;
using System.Collections.Generic;

namespace RentaRel.Web
{
    /// <summary>
    /// Describes a web form to be opened from another one: its URL, the record it shows, how it is
    /// opened, and which of its properties are returned to the opener (into which properties and
    /// client controls) when it closes.
    /// </summary>
    [Serializable]
    public class WebFormContext
    {
        private static string defaultPageRelativeUrl = "~/Default.aspx";

        private string formUrl;
        private string id;
        private OpenFormMode mode = OpenFormMode.Redirect;
        private bool readOnly;
        private Dictionary<string, string> propertyToControlMap = new Dictionary<string, string>();
        private Dictionary<string, string> returnPropertyMap = new Dictionary<string, string>();

        /// <summary>
        /// Context of a form that opens for a new record.
        /// </summary>
        public WebFormContext(string formUrl)
        {
            this.formUrl = formUrl;
        }

        /// <summary>
        /// Context of a form that opens the record with the given id.
        /// </summary>
        public WebFormContext(string formUrl, string id)
        {
            this.formUrl = formUrl;
            this.id = id;
        }

        /// <summary>
        /// Page to go to when a form closes and no other page is named (the <see cref="CommonQueryKeys.OnCloseUrl"/>
        /// query value). Default is "~/Default.aspx".
        /// </summary>
        public static string DefaultPageRelativeUrl
        {
            get { return defaultPageRelativeUrl; }
            set { defaultPageRelativeUrl = value; }
        }

        public string FormUrl
        {
            get { return this.formUrl; }
        }

        /// <summary>
        /// Id of the record the form shows, or null for a new record.
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Whether the form replaces the current page or opens in a popup window. Default is Redirect.
        /// </summary>
        public OpenFormMode Mode
        {
            get { return this.mode; }
            set { this.mode = value; }
        }

        public bool ReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }

        /// <summary>
        /// Maps a property of the opened form's object to the client ID of the opener's control that receives it.
        /// </summary>
        public IDictionary<string, string> PropertyToControlMap
        {
            get { return this.propertyToControlMap; }
        }

        /// <summary>
        /// Maps a property of the opened form's object to the opener object's property that receives it.
        /// </summary>
        public IDictionary<string, string> ReturnPropertyMap
        {
            get { return this.returnPropertyMap; }
        }
    }
}
