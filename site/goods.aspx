<%@ Page Language="C#" Inherits="goods" %>
<html>
<head><meta charset="utf-8" /><title><%= title %></title></head>
<body>
<h1><%= title %></h1>
<img src="<%= resourcepath %>" alt="" />
<p>Price: <%= price %></p>
<p>Category: <%= catname %></p>
<p><%= desc %></p>
<p>Seller: <%= nick %>, rank <%= rank.Value %> <img src="<%= rankImage.Value %>" alt="" /></p>
<p>Sales: <%= totalaction %>, updated <%= updatetime %></p>
<p><a href="goodsurl.aspx?aid=<%= aid %>">Buy</a> <a href="shopurl.aspx?aid=<%= aid %>">Shop</a></p>
</body>
</html>
