/*
 * Passes a URL to UrlHelper.GetDomain and returns its result unchanged.
 */
using CMS.Helpers;

public static class Custom
{
    public static string Host(string url)
    {
        return UrlHelper.GetDomain(url); // MemberNameChangedIssue
    }
}
