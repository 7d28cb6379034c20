/*
 * Returns UrlHelper.GetDomain's result for the given URL, with no other processing.
 */
using CMS.Helpers;

public static class Untouched
{
    public static string Host(string url)
    {
        return UrlHelper.GetDomain(url);
    }
}
