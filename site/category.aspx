<%@ Page Language="C#" Inherits="category" %>
<html>
<head><meta charset="utf-8" /><title>Products</title></head>
<body>
<p>Pages: <asp:Label ID="Label1" runat="server" /></p>
<asp:Repeater ID="repeater1" runat="server"><ItemTemplate>
<p><a href="goods.aspx?aid=<%# XPath("serviceid") %>"><%# XPath("title") %></a> <%# XPath("price") %></p>
</ItemTemplate></asp:Repeater>
<a href="category.aspx?catid=<%= catid %><%= keywordParam %><%= midParam %><%= srParam %>&page=<%= page1 + 1 %>">Next page</a>
</body>
</html>
