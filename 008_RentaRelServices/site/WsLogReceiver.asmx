<%@ WebService Language="C#" Class="RentaRel.Services.WsLogReceiver, RentaRel.Services" %>
