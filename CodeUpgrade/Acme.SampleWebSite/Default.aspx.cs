/*
 * Page load builds a ClassMoved named after a fixed URL's host and then discards it.
 */
using System;
using System.Web.UI;
using CMS.Helpers;
using CMS.SamplePlatform.TypeMoved;

public partial class _Default : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        var moved = new ClassMoved { Name = UrlHelper.GetDomain("http://example.com/") };
    }
}
