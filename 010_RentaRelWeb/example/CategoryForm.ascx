<%@ Control Language="C#" Inherits="RentaRel.Web.Example.CategoryForm" %>
<h3><asp:Label ID="lblHeader" runat="server" /></h3>
<table>
  <tr><td><asp:Label ID="lblIdCaption" runat="server" /></td><td><rr:BoundTextBox ID="txtId" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblNameCaption" runat="server" /></td><td><rr:BoundTextBox ID="txtName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblDescriptionCaption" runat="server" /></td><td><rr:BoundTextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Label ID="lblError" runat="server" />
<p>
  <rr:TemplateButton ID="btnSave" runat="server" OnClick="HandleSaveCommand" />
  <rr:TemplateButton ID="btnDeactivate" runat="server" OnClick="HandleDeactivateCommand" />
  <rr:TemplateButton ID="btnCancel" runat="server" />
</p>
