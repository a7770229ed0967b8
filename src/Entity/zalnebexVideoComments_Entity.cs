/*
 * Carries one video comment between callers and the controller, which hands its fields to the data
 * provider: adding uses every field except ID, listing reads only ModuleId and VideoName, and
 * deleting reads only ModuleId and ID.
 */
namespace DotNetNuke.Modules.eldaRen.Entity
{
    // The class is being used to store the data from the table's zalnebexVideoComments and later to save it into the database
    public class zalnebexVideoComments_Entity
    {
        private int _ModuleId;
        private string _UserName;
        private string _Comments;
        private string _VideoName;
        private string _IP;
        private string _EmailID;
        private string _VideoSource;
        /// <summary>
        /// Identifies a stored comment for deletion; if never set it stays 0, and adding a comment
        /// never reads it.
        /// </summary>
        private int _ID;

        public zalnebexVideoComments_Entity()
        {
        }

        /// <summary>
        /// Setters store values as given with no checks, so null or empty strings pass to the data
        /// provider unchanged.
        /// </summary>
        public int ModuleId
        {
            set { _ModuleId = value; }
            get { return _ModuleId; }
        }
        public string UserName
        {
            set { _UserName = value; }
            get { return _UserName; }

        }
        public string Comments
        {
            set { _Comments = value; }
            get { return _Comments; }
        }

        public string VideoName
        {
            set { _VideoName = value; }
            get { return _VideoName; }
        }

        public string VideoSource
        {
            set { _VideoSource = value; }
            get { return _VideoSource; }
        }

        public string IP
        {
            set { _IP = value; }
            get { return _IP; }
        }
        public string EmailID
        {
            set { _EmailID = value; }
            get { return _EmailID; }
        }
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
    }
}
