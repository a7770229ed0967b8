using System;
using Xunit;

namespace DotNetNuke.Modules.eldaRen.Tests
{
    // The site search through the host's path: the business controller that the manifest names, called with the module.
    [Collection("site")]
    public class SearchTests
    {
        [Fact]
        public void SearchItemIsTheVideoNameWithItsTagsOneALine()
        {
            string videoName = "Clip " + Guid.NewGuid();
            Site.SaveVideo("txtVideoSource$link", "http://127.0.0.1/clip.flv", "txtVideoName", videoName, "txtTags", "a;b");
            string page = new Site(null, "Search").Page;
            Assert.Contains("<h3>" + videoName + "</h3><p>" + videoName + "</p><p>" + DateTime.Now.ToString("d"), page);
            Assert.Contains("<pre>a\nb</pre>", page);
        }
    }
}
