<%@ Page Language="C#" Inherits="goodsurl" %>
<html>
<body><form id="form1" runat="server"></form></body>
</html>
