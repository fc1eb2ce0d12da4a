using System.Web.UI;

// Client scripts of the controls, served through WebResource.axd.
[assembly: WebResource("RentaRel.Web.BoundLookup.js", "text/javascript")]
[assembly: WebResource("RentaRel.Web.CommandToolBar.js", "text/javascript")]
[assembly: WebResource("RentaRel.Web.CommandMenu.js", "text/javascript")]
