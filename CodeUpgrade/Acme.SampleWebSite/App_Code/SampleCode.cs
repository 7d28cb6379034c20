/*
 * Static helper returning a ClassMoved named after the given URL's host.
 */
using CMS.Helpers;
using CMS.SamplePlatform.TypeMoved;

public static class SampleCode
{
    public static ClassMoved Create(string url)
    {
        return new ClassMoved { Name = UrlHelper.GetDomain(url) };
    }
}
