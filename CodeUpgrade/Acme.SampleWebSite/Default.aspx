<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<%@ Import Namespace="CMS.SamplePlatform.TypeMoved" %>
<!DOCTYPE html>
<html>
<body>
    <p>Host: <%= UrlHelper.GetDomain(Request.Url.ToString()) %></p>
    <p>Name: <%: new ClassMoved().Name %></p>
</body>
</html>
<script runat="server">
    protected ClassMoved Sample()
    {
        return SampleCode.Create("http://example.com/");
    }
</script>
