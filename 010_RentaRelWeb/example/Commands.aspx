<%@ Page Language="C#" Inherits="RentaRel.Web.Example.CommandsPage" %>
<html>
<head runat="server"><title>Commands</title></head>
<body>
<form id="form1" runat="server">
  <rr:CommandMenu ID="menu" runat="server" CommandHierarchySrc="~/Commands.xml" />
  <asp:RadioButtonList ID="lstCategories" runat="server" AutoPostBack="true" DataValueField="CATEGORYID" DataTextField="CATEGORYNAME" />
  <rr:CommandToolBar ID="toolbar" runat="server" CommandHierarchySrc="~/Commands.xml" />
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
