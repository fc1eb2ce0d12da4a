<%@ Page Language="C#" Inherits="RentaRel.Web.Example.CategoryPage" %>
<html>
<head runat="server"><title>Category</title></head>
<body>
<form id="form1" runat="server">
  <table>
    <tr><td>Id</td><td><rr:BoundTextBox ID="txtId" runat="server" /></td></tr>
    <tr><td>Name</td><td><rr:BoundTextBox ID="txtName" runat="server" /></td></tr>
    <tr><td>Description</td><td><rr:BoundTextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
    <tr><td>Active</td><td><rr:BoundCheckBox ID="chkActive" runat="server" /></td></tr>
  </table>
  <asp:Label ID="lblError" runat="server" />
  <asp:Label ID="lblInfo" runat="server" EnableViewState="false" />
  <asp:Button ID="btnSave" runat="server" OnClick="btnSave_Click" />
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
