<%@ Page Language="C#" Inherits="RentaRel.Web.Example.ProductFormPage" %>
<%@ Register TagPrefix="ex" TagName="ProductForm" Src="~/ProductForm.ascx" %>
<html>
<head runat="server"><title>Product</title></head>
<body>
<form id="form1" runat="server">
  <ex:ProductForm ID="product" runat="server" />
  <p><asp:Label ID="lblInfo" runat="server" EnableViewState="false" /></p>
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
