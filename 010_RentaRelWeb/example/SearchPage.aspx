<%@ Page Language="C#" Inherits="RentaRel.Web.SearchPage" %>
