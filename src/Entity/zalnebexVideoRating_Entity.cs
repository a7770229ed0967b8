/*
 * Plain data holders for the module: one class carries a rating (module, user, score, video name,
 * IP) and the other a video item (content, creator, date, player size and playback flags). Each
 * exposes its private fields through get/set properties with no checks. Unset values keep the CLR
 * defaults: 0 for numbers, null for strings, false for flags and DateTime.MinValue for the date.
 */
using System;

namespace DotNetNuke.Modules.eldaRen.Entity
{
    #region zalnebexVideoRating
    /// <summary>
    /// The rating edit control fills only ModuleId on a fresh instance and passes it to
    /// ClearmfsVideoRating, so every other property is left at its default on that path.
    /// </summary>
    public class zalnebexVideoRating_Entity
    {
        private int _ModuleId;

        /// <summary>
        /// UserId is text here, while the video item keeps its creator as an int in CreatedByUser.
        /// </summary>
        private string _UserId;

        /// <summary>
        /// A float, so a rating may hold a fractional value such as 3.5.
        /// </summary>
        private float _Rate;

        private string _VideoName;

        private string _IP;

        /// <summary>
        /// Noarml COnstructor
        /// </summary>
        public zalnebexVideoRating_Entity()
        {
        }

        public int ModuleId
        {
            get { return _ModuleId; }

            set { _ModuleId = value; }
        }

        public string UserId
        {
            get { return _UserId; }

            set { _UserId = value; }
        }

        public float Rate
        {
            get { return _Rate; }

            set { _Rate = value; }
        }

        public string VideoName
        {
            get { return _VideoName; }

            set { _VideoName = value; }
        }

        public string IP
        {
            get { return _IP; }

            set { _IP = value; }
        }
    }
    #endregion
    #region eldaRen
    public class eldaRen_Entity
    {
        private int _ModuleId;

        private int _ItemId;

        private string _Content;

        private int _CreatedByUser;

        private DateTime _CreatedDate;

        /// <summary>
        /// Width and Height are ints, while the video edit control stores the size settings as raw
        /// text taken from its text boxes.
        /// </summary>
        private int _Width;

        private int _Height;

        private bool _AutoStart;

        private bool _Repeat;

        private bool _Buffering;

        private bool _Streaming;

        /// <summary>
        /// Noarml COnstructor
        /// </summary>
        public eldaRen_Entity()
        {
        }

        public int ModuleId
        {
            get { return _ModuleId; }

            set { _ModuleId = value; }
        }

        public int ItemId
        {
            get { return _ItemId; }

            set { _ItemId = value; }
        }

        public string Content
        {
            get { return _Content; }

            set { _Content = value; }
        }

        public int CreatedByUser
        {
            get { return _CreatedByUser; }

            set { _CreatedByUser = value; }
        }

        public DateTime CreatedDate
        {
            get { return _CreatedDate; }

            set { _CreatedDate = value; }
        }

        public int Width
        {
            get { return _Width; }

            set { _Width = value; }
        }

        public int Height
        {
            get { return _Height; }

            set { _Height = value; }
        }

        public bool AutoStart
        {
            get { return _AutoStart; }

            set { _AutoStart = value; }
        }

        public bool Repeat
        {
            get { return _Repeat; }

            set { _Repeat = value; }
        }

        public bool Buffering
        {
            get { return _Buffering; }

            set { _Buffering = value; }
        }

        public bool Streaming
        {
            get { return _Streaming; }

            set { _Streaming = value; }
        }
    }
    #endregion
}
