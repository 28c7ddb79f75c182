<%@ Page Language="C#" Inherits="shopurl" %>
<html>
<body></body>
</html>
