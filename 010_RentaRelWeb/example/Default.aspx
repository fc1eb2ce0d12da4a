<%@ Page Language="C#" Inherits="RentaRel.Web.Example.DefaultPage" %>
<html>
<head runat="server"><title>RentaRel.Web example</title></head>
<body>
<form id="form1" runat="server">
  <p>Signed in: <asp:Label ID="lblActor" runat="server" />, culture <asp:Label ID="lblCulture" runat="server" />,
     31 Dec 2024 reads <asp:Label ID="lblDate" runat="server" />.</p>
  <p>Texts: <asp:Label ID="lblSave" runat="server" /> | <asp:Label ID="lblCancel" runat="server" /> |
     <asp:Label ID="lblOpen" runat="server" /></p>
  <p>Sign in as <a href="Default.aspx?user=admin&amp;culture=en-US">admin (English)</a>,
     <a href="Default.aspx?user=admin&amp;culture=de-DE">admin (German)</a>,
     <a href="Default.aspx?user=guest&amp;culture=en-US">guest (English)</a>.</p>
  <ul>
    <li><a href="Category.aspx?Categoryid=1">Category 1</a> (<a href="Category.aspx?Categoryid=1&amp;readonly=1">read-only</a>): field binding</li>
    <li><a href="Lookup.aspx">Lookup</a>: a BoundLookup and its popup page</li>
    <li><a href="Commands.aspx">Commands</a>: toolbar and menu</li>
    <li><a href="OrderDetails.aspx?Orderid=1">Order 1</a>: grid editing of its lines</li>
    <li><a href="Search.aspx">Categories</a>, <a href="Search.aspx?engine=Orders">orders</a>: search filter and results</li>
    <li><a href="CategoryForm.aspx?Categoryid=1">Category form</a>, <a href="ProductForm.aspx?Productid=1">product form</a>:
        entity form user controls</li>
  </ul>
</form>
</body>
</html>
