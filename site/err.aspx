<%@ Page Language="C#" Inherits="test" %>
<html>
<head><meta charset="utf-8" /><title>Error</title></head>
<body><form id="form1" runat="server">
<p>Sorry, this page could not be shown.</p>
<p><a href="default.aspx">Home</a></p>
</form></body>
</html>
