/*
 * End-to-end tests that drive a running example site through `Site` sessions (anonymous when the
 * user is null, otherwise signed in by name), post form fields and events, and check the rendered
 * view page, the comment rows read back through the controller and the mail log. Each test first
 * saves the module settings it depends on through `Site.SaveVideo` or `Site.Save`, because all
 * tests share one site. Ratings are wiped through the admin rating edit control before they are
 * counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using DotNetNuke.Modules.eldaRen.Controller;
using DotNetNuke.Modules.eldaRen.Entity;
using Xunit;

namespace DotNetNuke.Modules.eldaRen.Tests
{
    // The view through the example site, as anonymous, a registered user and an administrator.
    [Collection("site")]
    public class ViewTests
    {
        /// <summary>
        /// The same clip address is used by most tests, so later tests overwrite the video that
        /// earlier ones saved.
        /// </summary>
        private const string Video = "http://127.0.0.1/clip.flv";

        /// <summary>
        /// Opens a fresh session for the user and posts the rating control's event with the star
        /// count as its argument, so each call adds one vote.
        /// </summary>
        public static Site Rate(string user, int stars)
        {
            Site site = new Site(user);
            site.Post("VieweldaRen.ascx$ratVideo", "__EVENTARGUMENT", stars.ToString());
            return site;
        }

        private static string Stars(string page)
        {
            // Concatenates the first character of every matching star image's alt text, in page
            // order; for example, three images of one kind, one of a second and one of a third
            // give a five-character string such as "WWWHE".
            return string.Concat(Regex.Matches(page, "alt=\"(.)\\w* Star\"").Cast<Match>().Select(star => star.Groups[1].Value));
        }

        private static void ClearRatings()
        {
            // Posts the clear-rating button on the admin's rating edit control, so votes from
            // earlier tests do not skew averages or counts.
            new Site("admin", "EditRating").Post("edit.3.ascx$lbnClearRating");
        }

        private static string PostComment(Site site, string text)
        {
            // Fills the comment box and posts the button in the same request, then returns the
            // page that comes back.
            return site.Post("", "VieweldaRen.ascx$txtComments", text, "VieweldaRen.ascx$btnPostComment", "Post Comment");
        }

        private static int CommentCount(string videoName)
        {
            // Reads the rows stored for module 1 under this video name straight from the
            // controller, so the count does not depend on paging or on who may view comments.
            return new eldaRen_Controller().GetmfsAllVideoComments(new zalnebexVideoComments_Entity { ModuleId = 1, VideoName = videoName }).Rows.Count;
        }

        [Fact]
        public void PlayerScriptCarriesTheSettings()
        {
            // Height is left empty, yet the view is expected to show height:400px, so the view
            // falls back to 400 when no height is set. The HD source is expected as a second clip
            // after the main one.
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", "Clip", "txtWidth", "320", "txtHeight", "", "cboAutoStart", "true", "cboBuffering", "false", "cboStreaming", "true", "cboRepeat", "true",
                "chkSelHd", "on", "txtHDVideoSource$link", "https://127.0.0.1/hd.flv", "txtThumbnail$link", "https://127.0.0.1/thumb.jpg", "txtVideoDesc$text", "<b>About</b>");
            string view = new Site(null).Page;
            foreach (string part in new[] { "width:320px;height:400px;", "provider: 'pseudo'", "autoPlay:true", "autoBuffering:false", "{ url:'https://127.0.0.1/thumb.jpg', autoPlay:true",
                "{ url:'" + Video + "',onBeforeFinish", ",{ url:'https://127.0.0.1/hd.flv',onBeforeFinish", "value=\"HD ON\"", "<b>About</b>" })
                Assert.Contains(part, view);

            // No HD file sets hdFlag OFF; an automatic thumbnail leaves the thumbnail clip out.
            Site.SaveVideo("txtVideoSource$link", "https://127.0.0.1/clip.flv", "txtVideoName", "Clip", "chkSelHd", "on", "txtHDVideoSource$link", "", "chkAutoThumbnail", "on", "txtThumbnail$link", "http://127.0.0.1/thumb.jpg");
            view = new Site(null).Page;
            Assert.Contains("{ url:'https://127.0.0.1/clip.flv'", view);
            Assert.DoesNotContain("hd.flv", view);
            Assert.DoesNotContain("HD ON", view);
            Assert.DoesNotContain("thumb.jpg", view);
        }

        [Fact]
        public void RatingIsStoredThenLockedAndShownAsStarsAndVotes()
        {
            // Viewers are set to the -1 box and voters to the 1 box, so both "user" and "host" may
            // vote below.
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", "Clip");
            Site.Save("EditRating", "edit.3.ascx", "chkViewRolesList$3", "-1", "chkAddRolesList$1", "1");
            ClearRatings();

            // One vote of 4 from "user" and one of 3 from "host" average 3.5, which the view below
            // shows as "WWWHE" with a vote count of 2.
            Rate("user", 4);
            Site host = new Site("host");
            // Sent as a partial postback of UpdatePanel1, so the response is the update-panel
            // delta format rather than a full page.
            host.Post("VieweldaRen.ascx$ratVideo", "__EVENTARGUMENT", "3", "ScriptManager", "VieweldaRen.ascx$UpdatePanel1|VieweldaRen.ascx$ratVideo", "__ASYNCPOST", "true");
            Assert.Contains("|updatePanel|VieweldaRen.ascx_UpdatePanel1|", host.Page);
            Assert.Contains("Thanks For Rating", host.Page);
            Assert.Contains("<a class=\"Saved\">", host.Page);
            // After a vote, the rating control is expected to no longer carry its postback
            // reference.
            Assert.DoesNotContain("ratVideo&#39;", host.Page);

            string view = new Site(null).Page;
            Assert.Equal("WWWHE", Stars(view));
            Assert.Contains("lblVotesCount\">2<", view);
            Assert.DoesNotContain("ratVideo", view);
        }

        [Fact]
        public void StarsRoundTheAverageByItsTenths()
        {
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", "Clip");
            // Averages are 4.2, about 2.67 and 5; 4.2 shows four stars of the first kind and 2.67
            // shows three, so the count follows the average rounded to the nearest whole star.
            foreach (var band in new[] { new { Rates = new[] { 5, 4, 4, 4, 4 }, Stars = "WWWWE" }, new { Rates = new[] { 3, 3, 2 }, Stars = "WWWEE" }, new { Rates = new[] { 5 }, Stars = "WWWWW" } })
            {
                ClearRatings();
                foreach (int rate in band.Rates)
                    Rate("admin", rate);
                Assert.Equal(band.Stars, Stars(new Site("admin").Page));
            }
        }

        [Fact]
        public void RoleRulesDecideWhoSeesTheRating()
        {
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", "Clip");
            // Each rule saves one set of view-role boxes; anonymous visitors are expected to see
            // the rating for -1 and -3, "user" for -1 and 1, neither for 2, and both when -3 and 1
            // are combined.
            foreach (var rule in new[] { new { Boxes = new[] { "chkViewRolesList$3", "-1" }, Anonymous = true, User = true }, new { Boxes = new[] { "chkViewRolesList$4", "-3" }, Anonymous = true, User = false },
                new { Boxes = new[] { "chkViewRolesList$1", "1" }, Anonymous = false, User = true }, new { Boxes = new[] { "chkViewRolesList$2", "2" }, Anonymous = false, User = false },
                new { Boxes = new[] { "chkViewRolesList$4", "-3", "chkViewRolesList$1", "1" }, Anonymous = true, User = true } })
            {
                Site.Save("EditRating", "edit.3.ascx", rule.Boxes);
                Assert.Equal(rule.Anonymous, new Site(null).Page.Contains("_trViewRate\""));
                Assert.Equal(rule.User, new Site("user").Page.Contains("_trViewRate\""));
                // The admin is expected to see the rating row under every rule.
                Assert.Contains("_trViewRate\"", new Site("admin").Page);
            }
        }

        [Fact]
        public void CommentIsStoredWithItsUserAndMailedWhileEmptyOnesAreNot()
        {
            // A unique name keeps CommentCount limited to comments from this run of the test.
            string videoName = "Clip " + Guid.NewGuid();
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", videoName);
            Site.Save("EditComments", "edit.2.ascx", "chkViewRolesList$3", "-1", "chkAddRolesList$3", "-1", "txtNoOfComments", "5", "chkSendEmail", "on");
            string text = "Nice clip " + Guid.NewGuid();

            Site user = new Site("user");
            string page = PostComment(user, text);
            Assert.Contains("<td>user</td><td>user@example.com</td><td>" + text + "</td>", page);
            // After posting, the box is expected to be reset to its placeholder text.
            Assert.Contains(">Add Comments...</textarea>", page);
            PostComment(new Site(null), "By nobody");
            Assert.Contains("<td>Anonymous User</td><td>Anonymous Email</td><td>By nobody</td>", new Site(null).Page);

            PostComment(user, "");
            // Neither an empty text nor the placeholder text is stored, so the count stays at the
            // user's comment plus the anonymous one.
            PostComment(user, "Add Comments...");
            Assert.Equal(2, CommentCount(videoName));

            string mailLog = Environment.GetEnvironmentVariable("MAIL_LOG");
            // The mail is sent outside the request, so the log is polled up to 40 times at 250 ms
            // intervals, about ten seconds, before the assertion.
            for (int wait = 0; wait < 40 && !File.ReadAllText(mailLog).Contains(text); wait++)
                Thread.Sleep(250);
            Assert.Contains("user added a comment on the " + videoName + " Video.", File.ReadAllText(mailLog));
        }

        [Fact]
        public void CommentsArePagedAndOnlyAdminsDeleteThem()
        {
            string videoName = "Clip " + Guid.NewGuid();
            Site.SaveVideo("txtVideoSource$link", Video, "txtVideoName", videoName);
            // One comment per page, so the two comments land on separate grid pages.
            Site.Save("EditComments", "edit.2.ascx", "chkViewRolesList$3", "-1", "chkAddRolesList$3", "-1", "txtNoOfComments", "1");
            PostComment(new Site("user"), "first");
            PostComment(new Site("user"), "second");

            Site user = new Site("user");
            Assert.Contains("<td>first</td>", user.Page);
            Assert.DoesNotContain(">Delete</a>", user.Page);
            user.Post("VieweldaRen.ascx$grdComments", "__EVENTARGUMENT", "Page$2");
            Assert.Contains("<td>second</td>", user.Page);
            Assert.DoesNotContain("<td>first</td>", user.Page);
            // A delete command from a non-admin user must fail, and the stored count below shows
            // nothing was removed.
            Assert.ThrowsAny<Exception>(() => user.Post("VieweldaRen.ascx$grdComments", "__EVENTARGUMENT", "Delete$0"));
            Assert.Equal(2, CommentCount(videoName));

            Site admin = new Site("admin");
            Assert.Contains(">Delete</a>", admin.Page);
            // Index 0 is the first row on the admin's current page, which is the "first" comment,
            // leaving "second" as the only comment.
            admin.Post("VieweldaRen.ascx$grdComments", "__EVENTARGUMENT", "Delete$0");
            Assert.Equal(1, CommentCount(videoName));
            Assert.Contains("<td>second</td>", admin.Page);
        }

        [Fact]
        public void EditorsGetTheThreeSettingsLinks()
        {
            string page = new Site("admin").Page;
            foreach (string key in new[] { "EditVideoModule", "EditRating", "EditComments" })
                Assert.Contains("href=\"/Default.aspx?ctl=" + key + "\"", page);
            Assert.DoesNotContain("?ctl=", new Site("user").Page);
        }
    }
}
