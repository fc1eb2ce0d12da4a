<%@ Page Language="C#" Inherits="RentaRel.Web.Example.OrderDetailsPage" %>
<html>
<head runat="server"><title>Order details</title></head>
<body>
<form id="form1" runat="server">
  <p>Order <asp:Label ID="lblOrder" runat="server" /></p>
  <rr:BoundDataGrid ID="grdDetails" runat="server" AutoGenerateColumns="false" DataKeyField="Id">
    <SelectedItemStyle BackColor="#DDEEFF" />
  </rr:BoundDataGrid>
  <asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" />
  <asp:Button ID="btnInsert" runat="server" Text="Insert" OnClick="btnInsert_Click" />
  <asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" />
  <asp:Button ID="btnAccept" runat="server" Text="Accept" OnClick="btnAccept_Click" />
  <asp:Button ID="btnReject" runat="server" Text="Reject" OnClick="btnReject_Click" />
  <asp:Button ID="btnSave" runat="server" OnClick="btnSave_Click" />
  <p><asp:Label ID="lblInfo" runat="server" EnableViewState="false" /></p>
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
