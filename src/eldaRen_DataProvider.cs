using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using DotNetNuke;
using DotNetNuke.Framework.Providers;
using DotNetNuke.Common.Utilities;

namespace DotNetNuke.Modules.eldaRen
{
    public abstract class eldaRen_DataProvider
    {
        /// <summary>
        /// this class sets the object of the data provider to go in the sql data provider
        /// and calls the abstract methods
        /// </summary>
        private static eldaRen_DataProvider objProvider = null;

        /// <summary>
        /// The static constructor builds the single provider once per application domain, before
        /// the first call to Instance.
        /// </summary>
        static eldaRen_DataProvider()
        {
            CreateProvider();
        }

        private static void CreateProvider()
        {
            // The provider type is resolved from the "data" provider configuration, so the
            // configured SqlDataProvider subclass is what Instance returns.
            objProvider = (eldaRen_DataProvider)DotNetNuke.Framework.Reflection.CreateObject("data", "DotNetNuke.Modules.eldaRen", "");
        }

        public static eldaRen_DataProvider Instance()
        {
            // Every caller shares this one object, so SqlDataProvider must not keep per-request
            // state.
            return objProvider;
        }

        public abstract void AddmfsVideoRatingDetail(int ModuleId, string UserId, float Rate, string VideoName, string IP);
        public abstract double GetmfsVideoRatingAverage(int ModuleId, string VideoName);
        public abstract int GetmfsVideoRatingVotes(int ModuleId, string VideoName);
        public abstract void ClearVideoRating(int ModuleId);
        public abstract void AddmfsVideoComments(int ModuleID, string UserName, string Comments, string IP, string VideoName, string VideoSource, string EmailID);
        public abstract DataTable GetmfsAllVideoComments(int ModuleID, string VideoName);
        public abstract void DeleteVideoComments(int ModuleID, int ID);
    }

    public class SqlDataProvider : eldaRen_DataProvider
    {
        private const string VideoAddRating = "AddmfsVideoRatings";
        private const string VideoAverageRating = "GetmfsVideoRatingsAverage";
        private const string VideoVotesRating = "GetmfsVideoRatingVotes";
        private const string VideoClearRatings = "ClearmfsVideoRatings";

        private const string VideoAddComments = "AddmfsVideoComments";
        private const string VideoGetComments = "GetmfsVideoComments";
        private const string VideoDeleteComments = "DeletemfsVideoComments";


        private const string ProviderType = "data";
        private const string ModuleQualifier = "";

        private string _connectionString;
        private string _providerPath;
        private string _objectQualifier;
        private string _databaseOwner;

        /// <summary>
        /// Read when the instance is constructed, before the constructor body runs, so the
        /// constructor can look up the default provider.
        /// </summary>
        private DotNetNuke.Framework.Providers.ProviderConfiguration _providerConfiguration = DotNetNuke.Framework.Providers.ProviderConfiguration.GetProviderConfiguration(ProviderType);

        public SqlDataProvider()
        {
            Provider objProvider = ((Provider)(_providerConfiguration.Providers[_providerConfiguration.DefaultProvider]));

            // Read the configuration specific information for this provider
            _connectionString = Common.Utilities.Config.GetConnectionString();
            // Use connection string specified in web.config
            if (_connectionString.Length == 0)
            {
                _connectionString = objProvider.Attributes["connectionString"];
            }
            _providerPath = objProvider.Attributes["providerPath"];
            _objectQualifier = objProvider.Attributes["objectQualifier"];
            // Appends the separator so names join as owner + qualifier + name, e.g. "dbo" and
            // "abc" give "dbo.abc_AddmfsVideoRatings". The non-short-circuit & still calls
            // EndsWith when the attribute is missing, throwing NullReferenceException.
            if (_objectQualifier != "" & _objectQualifier.EndsWith("_") == false)
            {
                _objectQualifier += "_";
            }
            _databaseOwner = objProvider.Attributes["databaseOwner"];
            if (_databaseOwner != "" & _databaseOwner.EndsWith(".") == false)
            {
                _databaseOwner += ".";
            }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
        }

        public string ProviderPath
        {
            get { return _providerPath; }
        }

        public string ObjectQualifier
        {
            get { return _objectQualifier; }
        }

        public string DatabaseOwner
        {
            get { return _databaseOwner; }
        }
            private string GetFullyQualifiedName(string name)
            {
                // The result names the stored procedure that SqlHelper runs, so the owner and
                // qualifier must match how the procedures were installed.
                return DatabaseOwner + ObjectQualifier + name;
            }
            private object GetNull(object Field)
            {
                return Null.GetNull(Field, DBNull.Value);
            }

        #region ------------------Implementing the Stored Procedures for the video rating functions

            /// <summary>
            /// This function will add the rating of the user in the database using the stored procedures
            /// </summary>
            /// <param name="ModuleId">Id of the module which uses this functionality</param>
            /// <param name="UserId">id of the user who is voting only logged in user are allowed for the vote</param>
            /// <param name="Rate">Added ratings by user</param>
            /// <param name="VideoName">Name of the video for which the module is turned on</param>
            /// <param name="IP">Ip address of the user who is voting</param>
            public override void AddmfsVideoRatingDetail(int ModuleId,string UserId, float Rate , string VideoName, string IP)
        {
            // SqlHelper fills the stored procedure's parameters from this array by position, so
            // the order must match the procedure's declaration.
            SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName(VideoAddRating), new object[] { ModuleId, UserId, Rate, VideoName, IP });

        }

            /// <summary>
            /// This function will get the rating average of all the users for that perticular video
            /// </summary>
            /// <param name="ModuleId">Id of the module which uses this functionality</param>
            /// <param name="VideoName">Name of the video for which the module is turned on</param>
            /// <returns></returns>
            public override double GetmfsVideoRatingAverage(int ModuleId,string VideoName)
        {
            // ExecuteScalar returns null when the procedure yields no rows, and average.ToString()
            // then throws; a DBNull result parses as 0.
            object average = SqlHelper.ExecuteScalar(ConnectionString, GetFullyQualifiedName(VideoAverageRating), new object[]{ModuleId, VideoName});
            double rating=0;
            // A failed parse leaves rating at 0, so a missing average reads the same as no votes.
            double.TryParse(average.ToString(), out rating);

            if (rating < 0)
                return 0;
            else
                return Math.Round(rating, 1);



        }

            /// <summary>
            /// This will get the no of users who voted for that perticular video on that module
            /// </summary>
            /// <param name="ModuleId">Id of the module which uses this functionality</param>
            /// <param name="VideoName">Name of the video for which the module is turned on</param>
            /// <returns></returns>
            public override int GetmfsVideoRatingVotes(int ModuleId, string VideoName)
            {

                // Any failure, including a null result or a database error, is reported as 0 votes
                // rather than thrown.
                try
                {
                    object votes = SqlHelper.ExecuteScalar(ConnectionString, GetFullyQualifiedName(VideoVotesRating), new object[] { ModuleId, VideoName });
                    int totalVotes = 0;
                    int.TryParse(votes.ToString(), out totalVotes);
                    return totalVotes;
                }
                catch
                {
                    return 0;
                }
            }

            /// <summary>
            /// This function will clear the entire voting for a particular module so the admin can remove/clear the voting 
            /// </summary>
            /// <param name="ModuleId">Id of the module which uses this functionality</param>
            public override void ClearVideoRating(int ModuleId)
            {
                // Runs per module, so it removes ratings for every video in that module.
                SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName(VideoClearRatings), new object[] {ModuleId });

            }

        #endregion

         #region ------------------Implementing the Stored Procedures for the video comments

            /// <summary>
            /// This function will add the comments added by the user, for that perticular module which is connected to that perticular video
            /// </summary>
            /// <param name="ModuleID">Id of the module which uses this functionality</param>
            /// <param name="UserName">Name of the user who posted the comments</param>
            /// <param name="Comments">Comment of the user</param>
            /// <param name="IP">Ip address of the user who posted the comment</param>
            /// <param name="VideoName">Name of the video for which the comment is added</param>
            /// <param name="VideoSource">Source path of the video in the database</param>
            /// <param name="EmailID">Email id of the user who is in the logged in condition</param>
            public override void AddmfsVideoComments(int ModuleID, string UserName, string Comments, string IP,string VideoName,string VideoSource,string EmailID)
        {

            // Arguments are positional; VideoSource and EmailID come last to match the procedure's
            // parameter order.
            SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName(VideoAddComments), new object[] { ModuleID, UserName, Comments, IP, VideoName,VideoSource,EmailID });

        }

            /// <summary>
            /// This function will get all the comments in the database for that perticular module and that perticular video
            /// </summary>
            /// <param name="ModuleID">Id of the module which uses this functionality</param>
            /// <param name="VideoName">Name of the video for which the comment is added</param>
            /// <returns></returns>
            public override DataTable GetmfsAllVideoComments(int ModuleID, string VideoName)
        {
            DataSet ds = SqlHelper.ExecuteDataset(ConnectionString, GetFullyQualifiedName(VideoGetComments), new object[] { ModuleID, VideoName });

            // Assumes the procedure returns at least one result set; Tables[0] throws
            // IndexOutOfRangeException if it returns none, while an empty table means no comments.
            return ds.Tables[0];

        }

            /// <summary>
            /// This functions deletes the comments from the database for that perticular module and that perticular video
            /// </summary>
            /// <param name="ModuleID">Id of the module which uses this functionality</param>
            /// <param name="ID">Id in the database stored for that particular comment</param>
            public override void DeleteVideoComments(int ModuleID, int ID)
        {
            SqlHelper.ExecuteNonQuery(ConnectionString, GetFullyQualifiedName(VideoDeleteComments), new object[] { ModuleID, ID });
        }

        #endregion
    }
}
