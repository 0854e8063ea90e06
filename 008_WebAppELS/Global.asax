<%@ Application Inherits="WebAppELS.WebApiApplication" Language="C#" %>
