<%@ WebService Language="C#" Class="RentaRel.Services.WsMethodReceiver, RentaRel.Services" %>
