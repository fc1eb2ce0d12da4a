<%@ Control Language="C#" Inherits="RentaRel.Web.Example.ProductForm" %>
<h3><asp:Label ID="lblHeader" runat="server" /></h3>
<table>
  <tr><td><asp:Label ID="lblNameCaption" runat="server" /></td><td><rr:BoundTextBox ID="txtName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="lblCategoryCaption" runat="server" /></td>
      <td><rr:BoundLookup ID="lkpCategory" runat="server" />
        <rr:SearchProviderBuilder ID="spbCategory" runat="server" AcceptText="Select">
          <rr:SearchFilter ID="filter" runat="server" SearchButtonText="Search" ResetButtonText="Reset" />
          <rr:SearchResults ID="results" runat="server" PageSize="5" RecordCountFormat="{0} categories" />
        </rr:SearchProviderBuilder></td></tr>
</table>
<asp:Label ID="lblError" runat="server" />
<p>
  <rr:TemplateButton ID="btnSave" runat="server" OnClick="HandleSaveCommand" />
  <rr:TemplateButton ID="btnDeactivate" runat="server" OnClick="HandleDeactivateCommand" />
  <rr:TemplateButton ID="btnCancel" runat="server" />
</p>
