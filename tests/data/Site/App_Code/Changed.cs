/*
 * Returns a URL's domain through UrlHelper.GetDomain, once outside and once inside a custom-code
 * region.
 */
using CMS.Helpers;

public static class Changed
{
    public static string Host(string url)
    {
        return UrlHelper.GetDomain(url);
    }

    #region Custom code

    public static string CustomHost(string url)
    {
        return UrlHelper.GetDomain(url); // MemberNameChangedIssue
    }

    #endregion
}
