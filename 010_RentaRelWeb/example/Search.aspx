<%@ Page Language="C#" Inherits="RentaRel.Web.Example.SearchFilterPage" %>
<html>
<head runat="server"><title>Search</title></head>
<body>
<form id="form1" runat="server">
  <rr:SearchFilter ID="filter" runat="server" SearchButtonText="Search" ResetButtonText="Reset"
       AnyWordOrPhraseEnabled="true" AnyWordOrPhraseText="any word" AddWithOrEnabled="true" AddWithOrText="or" />
  <rr:SearchResults ID="results" runat="server" PageSize="2" RecordCountFormat="{0} records" />
  <a href="Default.aspx">Home</a>
</form>
</body>
</html>
