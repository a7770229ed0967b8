/*
 * Runs the module's controller against MariaDB. It checks how ratings average, count and clear per
 * module and video, and how comments are listed by video and deleted only under a matching module.
 * Each test first clears its modules or makes its rows unique, so rows left by earlier runs don't
 * change the results.
 */
using System.Data;
using DotNetNuke.Modules.eldaRen.Controller;
using DotNetNuke.Modules.eldaRen.Entity;
using Xunit;

namespace DotNetNuke.Modules.eldaRen.Tests
{
    // The data provider and the rating and comment calls, through the controller as the controls call it, against MariaDB.
    public class DataTests
    {
        private readonly eldaRen_Controller controller = new eldaRen_Controller();

        private zalnebexVideoRating_Entity Rating(int moduleId, string videoName, float rate)
        {
            return new zalnebexVideoRating_Entity { ModuleId = moduleId, VideoName = videoName, Rate = rate, UserId = "3", IP = "127.0.0.1" };
        }

        [Fact]
        public void RatingsGiveTheirAverageAndCountPerVideoAndClearPerModule()
        {
            // Both modules are emptied first, so rows left by earlier runs don't change the counts
            // below.
            controller.ClearmfsVideoRating(Rating(101, "", 0));
            controller.ClearmfsVideoRating(Rating(102, "", 0));
            foreach (float rate in new float[] { 4, 3, 3 })
                controller.AddmfsVideoRating(Rating(101, "clip", rate));
            controller.AddmfsVideoRating(Rating(101, "other", 1));
            controller.AddmfsVideoRating(Rating(102, "clip", 5));

            // The votes 4, 3 and 3 sum to 10 over 3, and the expected 3.3 shows the average comes
            // back to one decimal place, with the other video and the other module left out.
            Assert.Equal(3.3, controller.GetmfsVideoRatingAverage(Rating(101, "clip", 0)));
            Assert.Equal(3, controller.GetmfsVideoRatingVotes(Rating(101, "clip", 0)));

            controller.ClearmfsVideoRating(Rating(101, "clip", 0));
            // Clearing under video "clip" also emptied video "other", so clearing goes by module
            // alone, while module 102 keeps its one vote.
            Assert.Equal(0, controller.GetmfsVideoRatingVotes(Rating(101, "other", 0)));
            Assert.Equal(0, controller.GetmfsVideoRatingAverage(Rating(101, "clip", 0)));
            Assert.Equal(1, controller.GetmfsVideoRatingVotes(Rating(102, "clip", 0)));
        }

        [Fact]
        public void CommentIsListedForItsVideoAndDeletedOnlyUnderItsModule()
        {
            // A fresh Guid makes the text unique, because FindComment matches rows by their text
            // alone.
            zalnebexVideoComments_Entity comment = new zalnebexVideoComments_Entity { ModuleId = 103, UserName = "user", Comments = "nice " + System.Guid.NewGuid(), IP = "127.0.0.1", VideoName = "clip", VideoSource = "http://x/clip.flv", EmailID = "user@example.com" };
            controller.AddmfsVideoComments(comment);
            DataRow row = FindComment(comment);
            Assert.NotNull(row);
            Assert.Null(FindComment(new zalnebexVideoComments_Entity { ModuleId = 103, VideoName = "other", Comments = comment.Comments }));

            // row[0] is taken as the comment's id, and deleting it under module 104 must leave the
            // comment in place.
            controller.DeleteVideoComments(new zalnebexVideoComments_Entity { ModuleId = 104, ID = (int)row[0] });
            Assert.NotNull(FindComment(comment));
            controller.DeleteVideoComments(new zalnebexVideoComments_Entity { ModuleId = 103, ID = (int)row[0] });
            Assert.Null(FindComment(comment));
        }

        private DataRow FindComment(zalnebexVideoComments_Entity comment)
        {
            foreach (DataRow row in controller.GetmfsAllVideoComments(comment).Rows)
                if ((string)row["Comments"] == comment.Comments)
                    return row;
            return null;
        }
    }
}
