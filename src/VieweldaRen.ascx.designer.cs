namespace DotNetNuke.Modules.eldaRen
{
    public partial class VieweldaRen
    {
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnHdFlag;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divVideo;
        protected System.Web.UI.WebControls.Label lblVideoDesc;
        protected System.Web.UI.UpdatePanel updError;
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.HtmlControls.HtmlTableRow trViewRate;
        protected System.Web.UI.WebControls.Label lblAvgVideoRating;
        protected System.Web.UI.UpdatePanel updRates;
        protected System.Web.UI.WebControls.Panel pnlStar;
        protected System.Web.UI.HtmlControls.HtmlTableRow trViewRateCount;
        protected System.Web.UI.WebControls.Label lblTotVotes;
        protected System.Web.UI.UpdatePanel updVotes;
        protected System.Web.UI.WebControls.Label lblVotesCount;
        protected System.Web.UI.HtmlControls.HtmlTableRow trGiveRate;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.Label lblGiveRate;
        protected AjaxControlToolkit.Rating ratVideo;
        protected System.Web.UI.HtmlControls.HtmlTable Table2;
        protected System.Web.UI.UpdatePanel updDisplayComments;
        protected System.Web.UI.HtmlControls.HtmlTextArea txtComments;
        protected System.Web.UI.HtmlControls.HtmlTableRow trCommentBox;
        protected System.Web.UI.UpdatePanel updMaxLength;
        protected System.Web.UI.HtmlControls.HtmlInputText commentsMaxLength;
        protected System.Web.UI.WebControls.Button btnPostComment;
        protected System.Web.UI.UpdatePanel updComments;
        protected System.Web.UI.WebControls.GridView grdComments;
    }
}
