<%@ Page Language="C#" Inherits="RentaRel.Web.Example.CategoryFormPage" %>
<%@ Register TagPrefix="ex" TagName="CategoryForm" Src="~/CategoryForm.ascx" %>
<html>
<head runat="server"><title>Category</title></head>
<body>
<form id="form1" runat="server">
  <ex:CategoryForm ID="category" runat="server" />
  <p><asp:Label ID="lblInfo" runat="server" EnableViewState="false" /></p>
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
