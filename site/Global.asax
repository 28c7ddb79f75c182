<%@ Application Inherits="ASP.MyGlobals" Language="C#" %>
