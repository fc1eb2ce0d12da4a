<%@ Page Language="C#" Inherits="RentaRel.Web.Example.LookupPage" %>
<html>
<head runat="server"><title>Lookup</title></head>
<body>
<form id="form1" runat="server">
  <p>Category: <rr:BoundLookup ID="lkpCategory" runat="server" PopupUrl="~/LookupPopup.aspx"
       DisplayValuesJScript="CategoryLookup_SetVals" HideLookupJScript="CategoryLookup_Hide" /></p>
  <asp:Button ID="btnShow" runat="server" Text="OK" />
  <p>Chosen: <asp:Label ID="lblChosen" runat="server" /></p>
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
