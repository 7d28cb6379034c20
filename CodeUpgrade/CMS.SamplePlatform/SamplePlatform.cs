/*
 * UrlHelper.GetDomain returns the host of an absolute URL, and new Uri throws UriFormatException
 * on a relative one; ClassMoved only carries a Name.
 */
using System;

namespace CMS.Helpers
{
    public static class UrlHelper
    {
        public static string GetDomain(string url)
        {
            return new Uri(url).Host;
        }
    }
}

namespace CMS.SamplePlatform.TypeMoved
{
    public class ClassMoved
    {
        public string Name { get; set; }
    }
}
