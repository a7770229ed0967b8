/*
 * Drives the video, comment and rating settings screens of the running example site as the admin
 * user. It checks that saved values load again, that missing fields are reported, that uploads are
 * named and converted, and that clearing ratings resets the vote count. The "site" collection
 * keeps these tests from running alongside the others in that collection, which share the site's
 * state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace DotNetNuke.Modules.eldaRen.Tests
{
    // The three settings screens through the example site, as an administrator.
    [Collection("site")]
    public class SettingsTests
    {
        [Fact]
        public void SavedVideoSettingsLoadAgainAndCancelReturnsToThePage()
        {
            Site admin = Site.SaveVideo("txtVideoSource$link", "http://127.0.0.1/clip.flv", "txtVideoName", "Clip", "txtTags", "a;b", "txtWidth", "320", "cboAutoStart", "true", "txtVideoDesc$text", "<b>Hi</b>");
            Assert.EndsWith("/Default.aspx", admin.Url);

            string form = admin.Get("Default.aspx?ctl=EditVideoModule");
            foreach (string value in new[] { "http://127.0.0.1/clip.flv", "Clip", "a;b", "320" })
                Assert.Contains("value=\"" + value + "\"", form);
            Assert.Contains("<option selected=\"selected\" value=\"true\">", form);
            // A textarea's content is HTML-encoded once when it renders, so this shows that the
            // description came back as the typed <b>Hi</b> and wasn't encoded twice.
            Assert.Contains("&lt;b&gt;Hi&lt;/b&gt;</textarea>", form);

            admin.Post("edit.ascx$cmdCancel");
            Assert.EndsWith("/Default.aspx", admin.Url);
        }

        [Fact]
        public void SaveAsksForTheVideoFileAndName()
        {
            // An empty source and a name of one space give both messages in this order, so the
            // name is trimmed before it is checked.
            Site admin = Site.SaveVideo("txtVideoSource$link", "", "txtVideoName", " ");
            Assert.Contains("<li>Please provide the video file.</li><li>Please provide the video name.</li></ul>", admin.Page);

            admin = Site.SaveVideo("txtVideoSource$link", "http://127.0.0.1/clip.flv", "txtVideoName", "");
            // The NormalRed prefix and the closing </ul> show that the name message is now the
            // only item in the list.
            Assert.Contains("\"NormalRed\"><li>Please provide the video name.</li></ul>", admin.Page);
        }

        [Fact]
        public void UploadKeepsFlvUnderAFreeNameConvertsOtherFormatsAndPlaysAPortalFile()
        {
            string name = "up" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site admin = new Site("admin", "EditVideoModule");
            admin.Upload(name + ".flv", Encoding.ASCII.GetBytes("FLV upload"));
            admin.Upload(name + ".flv", Encoding.ASCII.GetBytes("FLV upload"));
            // The second upload of the same name finds name.flv taken, and is listed as name1.flv.
            Assert.Contains(">" + name + "1.flv<", admin.Page);

            // Only video files go to OriginalVideo/ for the conversion.
            Assert.Contains("<li>Please upload a video file.</li>", admin.Upload(name + ".txt", Encoding.ASCII.GetBytes("notes")));
            // The request fails because the text file wasn't kept, and .Result wraps its
            // exception, hence ThrowsAny.
            Assert.ThrowsAny<Exception>(() => admin.Download("DesktopModules/jalneVo/OriginalVideo/" + name + ".txt"));

            // name.flv is taken: the converted name.v.avi keeps its whole name.
            string avi = Path.Combine(Path.GetTempPath(), name + ".v.avi");
            // ffmpeg, which must be on the path, writes a one-second 64x48 test-pattern AVI to
            // upload.
            Process.Start(new ProcessStartInfo("ffmpeg", "-loglevel error -y -f lavfi -i testsrc=duration=1:size=64x48:rate=5 " + avi) { UseShellExecute = false }).WaitForExit();
            admin.Upload(name + ".v.avi", File.ReadAllBytes(avi));
            // An FLV file starts with the bytes "FLV", so this checks that the converted file is
            // real FLV and not the AVI renamed.
            Assert.Equal("FLV", Encoding.ASCII.GetString(admin.Download("Portals/0/" + name + ".v.flv"), 0, 3));

            // The file's FileID value is read from the file list on the page.
            string fileId = Regex.Match(admin.Page, "value=\"(FileID=\\d+)\">" + name + ".v.flv<").Groups[1].Value;
            Site.SaveVideo("txtVideoSource$link", "", "txtVideoSource$file", fileId, "txtVideoName", "Clip");
            // With the link left empty, the file choice is saved, and an anonymous visitor's
            // player is given that file's path under the portal's home directory.
            Assert.Contains("{ url:'/Portals/0/" + name + ".v.flv'", new Site(null).Page);
        }

        [Fact]
        public void CommentAndRatingSettingsLoadAgainAndClearRemovesTheRatings()
        {
            Site admin = Site.Save("EditComments", "edit.2.ascx", "chkViewRolesList$3", "-1", "chkAddRolesList$1", "1", "txtNoOfComments", "7", "chkSendEmail", "on");
            string form = admin.Get("Default.aspx?ctl=EditComments");
            Assert.Contains("name=\"edit.2.ascx$chkViewRolesList$3\" checked=\"checked\"", form);
            Assert.Contains("name=\"edit.2.ascx$chkAddRolesList$1\" checked=\"checked\"", form);
            // The third add-role box wasn't posted, so it must not come back checked.
            Assert.DoesNotContain("name=\"edit.2.ascx$chkAddRolesList$3\" checked=\"checked\"", form);
            Assert.Contains("value=\"7\"", form);
            Assert.Contains("id=\"edit.2.ascx_chkSendEmail\" type=\"checkbox\" checked=\"checked\"", form);

            Site.SaveVideo("txtVideoSource$link", "http://127.0.0.1/clip.flv", "txtVideoName", "Clip");
            admin = Site.Save("EditRating", "edit.3.ascx", "chkViewRolesList$4", "-3", "chkAddRolesList$2", "2");
            form = admin.Get("Default.aspx?ctl=EditRating");
            Assert.Contains("name=\"edit.3.ascx$chkViewRolesList$4\" checked=\"checked\"", form);
            Assert.Contains("name=\"edit.3.ascx$chkAddRolesList$2\" checked=\"checked\"", form);

            ViewTests.Rate("admin", 4);
            // Clearing is a post-back that stays on the settings screen, which still shows its
            // link, and a fresh page then shows zero votes.
            admin.Post("edit.3.ascx$lbnClearRating");
            Assert.Contains(">Clear all ratings</a>", admin.Page);
            Assert.Contains("lblVotesCount\">0<", new Site("admin").Page);
        }
    }
}
