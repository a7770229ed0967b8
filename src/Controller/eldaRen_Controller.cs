using System;
using System.Data;

using DotNetNuke;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Search;
using DotNetNuke.Modules.eldaRen.Entity;

namespace DotNetNuke.Modules.eldaRen.Controller
{
    /// <summary>
    /// Implements ISearchable so the site search can call GetSearchItems for this module.
    /// </summary>
    public class eldaRen_Controller: PortalModuleBase, ISearchable
	{
        /// <summary>
        /// This class contains the properties of the control which are saved when you configure the module first
        /// </summary>
        public class Properties
        {
            /// <summary>
            /// These strings are keys into the module Settings, so renaming one orphans values
            /// already saved under the old key.
            /// </summary>
            public const string Height = "height";
            public const string Width = "width";
            public const string AutoPlay = "autoStart";
            public const string Repeat = "repeat";
            public const string Buffering = "buffering";
            public const string Streaming = "streaming";
            public const string VideoName = "videoName";
            public const string VideoSource = "videoSource";
            public const string VideoSourceView = "videoSourceView";
            public const string VideoDesc = "videoDesc";
            public const string Mute = "mute";
            public const string FullScreen = "fullScreen";
            public const string AutoHide = "autoHide";
            public const string Thumbnail = "thumbnail";
            public const string AutoThumbnail = "autoThumbnail";
            public const string ThumbnailView = "thumbnailView";
            /// <summary>
            /// Unlike its neighbours this is a relative path, not a settings key.
            /// </summary>
            public const string CSSFilePath = "DesktopModules/jalneVo/Module.css";
            /// <summary>
            /// Display placeholders for a commenter who is not logged in, not settings keys.
            /// </summary>
            public const string AnonymousUser = "Anonymous User";
            public const string AnonymousUserEmail = "Anonymous Email";
            public const string ModifiedDateTime = "modDataTime";
            public const string Tag = "tag";
            public const string HDVideoSource = "hdVideoSource";
            public const string HDVideoSourceView = "hdVideoSourceView";
            public const string HDFlag = "hdFlag";
            public const string SelectHD = "selectHd";
            public const string RolesToRate = "rolesToRate";
            public const string RolesToViewRate = "rolesToViewRate";
            public const string RolesToComments = "rolesToAddComments";
            public const string RolesToViewComments = "rolesToViewComments";
            public const string NoOfComments = "noOfComments";
            public const string SendEmail = "sendEmail";
        }

        /// <summary>
        /// This function will take the ModuleId and the videoname and ip address from the user who is voting to the module video
        /// </summary>
        /// <param name="objmfsVideoRating"></param>
        public void AddmfsVideoRating(zalnebexVideoRating_Entity objmfsVideoRating)
        {
            // Each call adds a rating row; nothing here checks whether the same user or IP has
            // already voted.
            eldaRen_DataProvider.Instance().AddmfsVideoRatingDetail(objmfsVideoRating.ModuleId, objmfsVideoRating.UserId, objmfsVideoRating.Rate, objmfsVideoRating.VideoName, objmfsVideoRating.IP);
        }

        /// <summary>
        /// This function will return the average of the voting done to the video by the users
        /// </summary>
        /// <param name="objmfsVideoRating"></param>
        /// <returns></returns>
        public double GetmfsVideoRatingAverage(zalnebexVideoRating_Entity objmfsVideoRating)
        {
            return eldaRen_DataProvider.Instance().GetmfsVideoRatingAverage(objmfsVideoRating.ModuleId,objmfsVideoRating.VideoName);
        }

        /// <summary>
        /// This function will return the number of users who voted for the perticular video
        /// </summary>
        /// <param name="objmfsVideoRating"></param>
        /// <returns></returns>
        public int GetmfsVideoRatingVotes(zalnebexVideoRating_Entity objmfsVideoRating)
        {
            return eldaRen_DataProvider.Instance().GetmfsVideoRatingVotes(objmfsVideoRating.ModuleId,objmfsVideoRating.VideoName);
        }

        /// <summary>
        /// This function will clear the vote, in case the admin need to clear the entire voting data for the perticular module
        /// </summary>
        /// <param name="objmfsVideoRating"></param>
        public void ClearmfsVideoRating(zalnebexVideoRating_Entity objmfsVideoRating)
        {
            // Only ModuleId is passed, so every video's ratings under this module are cleared, not
            // just VideoName's.
            eldaRen_DataProvider.Instance().ClearVideoRating(objmfsVideoRating.ModuleId);
        }

        /// <summary>
        ///  This function will add the comments for the perticular video in the database
        /// </summary>
        /// <param name="objVideoComments"></param>
        public void AddmfsVideoComments(zalnebexVideoComments_Entity objVideoComments)
        {
            eldaRen_DataProvider.Instance().AddmfsVideoComments(objVideoComments.ModuleId, objVideoComments.UserName, objVideoComments.Comments, objVideoComments.IP, objVideoComments.VideoName, objVideoComments.VideoSource, objVideoComments.EmailID);
        }

        /// <summary>
        /// This function will get all the comments which are saved in the database for the perticluar module id and that perticular video
        /// </summary>
        /// <param name="objVideoComments"></param>
        /// <returns></returns>
        public DataTable GetmfsAllVideoComments(zalnebexVideoComments_Entity objVideoComments)
        {
            return eldaRen_DataProvider.Instance().GetmfsAllVideoComments(objVideoComments.ModuleId, objVideoComments.VideoName);
        }

        /// <summary>
        /// This function will delete the comment posted for the module for that perticular module id
        /// </summary>
        /// <param name="objVideoComments"></param>
        public void DeleteVideoComments(zalnebexVideoComments_Entity objVideoComments)
        {
            // The delete is keyed on both ModuleId and ID, so a comment ID from another module is
            // not enough on its own.
            eldaRen_DataProvider.Instance().DeleteVideoComments(objVideoComments.ModuleId, objVideoComments.ID);
        }

        /// <summary>
        /// This function returns the search item of the module, dated with the modified date time of the video
        /// </summary>
        /// <param name="ModInfo"></param>
        /// <returns></returns>
        public SearchItemInfoCollection GetSearchItems(ModuleInfo ModInfo)
        {
            SearchItemInfoCollection SearchItemCollection = new SearchItemInfoCollection();
            // The indexer creates this instance without a module: hand it the one being indexed, so
            // Settings and ModuleId below are that module's.
            ModuleConfiguration = ModInfo;

            // Convert.ToDateTime gives DateTime.MinValue when the setting is missing, and throws
            // FormatException when the stored text is not a date.
            DateTime ModifiedDateTime = Convert.ToDateTime(Settings[Properties.ModifiedDateTime]);
            string VideoName = Convert.ToString(Settings[Properties.VideoName]);
            string Tag = Convert.ToString(Settings[Properties.Tag]);
            // Turns the semicolon-separated tag list into one tag per line, e.g. "a;b" becomes
            // "a\nb".
            Tag = Tag.Replace(";" , "\n");
            // The title and description are the video's name and the body its tags; ModuleId comes
            // from the module handed in.
            SearchItemInfo SearchItem = new SearchItemInfo(VideoName, VideoName, 4, ModifiedDateTime, ModuleId, "", Tag, "", Null.NullInteger);

            SearchItemCollection.Add(SearchItem);
            
            return SearchItemCollection;
        }

	}
}
