/*
 * Returns a ClassMoved whose Name is the host part of the given URL.
 */
using CMS.Helpers;
using CMS.SamplePlatform.TypeMoved;

namespace Acme.SampleCustom
{
    public class Links
    {
        public ClassMoved Create(string url)
        {
            return new ClassMoved { Name = UrlHelper.GetDomain(url) };
        }
    }
}
