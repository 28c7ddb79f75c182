<%@ Page Language="C#" %>
<%@ Register TagPrefix="uc" TagName="subpages" Src="subpages.ascx" %>
<html>
<head><meta charset="utf-8" /><title>Shop</title></head>
<body>
<form action="category.aspx" method="get"><input name="keyword" /> <input type="submit" value="Search" /></form>
<uc:subpages runat="server" />
</body>
</html>
