<%@ Control Language="C#" Inherits="subpages" %>
<% foreach (var c in ASP.MyGlobals.name) { %><a href="category.aspx?catid=<%= c.Key %>"><%= c.Value %></a>
<% } %>
