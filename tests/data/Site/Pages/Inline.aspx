<%@ Page Language="C#" %>
<%@ Import Namespace="CMS.SamplePlatform.TypeMoved" %>
<html>
<body>
    <p><%= UrlHelper.GetDomain("http://example.com/") %></p> <%-- MemberNameChangedIssue --%>
    <p><%: new ClassMoved().Name %></p> <%-- TypeMovedIssue --%>
</body>
</html>
