<%@ Page Language="C#" Inherits="RentaRel.Web.Example.LookupPopupPage" %>
<html>
<head runat="server"><title>Categories</title></head>
<body>
<form id="form1" runat="server">
  <asp:Repeater ID="rptCategories" runat="server" OnItemCommand="rptCategories_ItemCommand">
    <ItemTemplate>
      <div><asp:LinkButton ID="btnSelect" runat="server" CommandArgument='<%# Eval("CATEGORYID") %>'
           Text='<%# Eval("CATEGORYNAME") %>' /></div>
    </ItemTemplate>
  </asp:Repeater>
  <a id="lnkCancel" runat="server" href="#">Cancel</a>
</form>
</body>
</html>
