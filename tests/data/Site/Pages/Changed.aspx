<%@ Page Language="C#" %>
<html>
<body>
    <p><%= UrlHelper.GetDomain("http://example.com/") %></p>
<%-- #region Custom --%>
    <% Response.Write(UrlHelper.GetDomain("http://example.org/")); %> <%-- MemberNameChangedIssue --%>
<%-- #endregion --%>
</body>
</html>
