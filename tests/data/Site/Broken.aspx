<%@ Page Language="C#" %>
<p><%= UrlHelper.GetDomain("http://example.com/")
