/*
 * Renders a video player module page: a Flowplayer embed built from module settings, a five-star
 * rating display with a rating control, and a paged comment grid with a posting box. Page_Load
 * rebuilds the player, the description, the star display and the comment box on every request, but
 * binds the comment grid only on the first load; the event handlers rebind it after each change.
 * Each feature is gated by its own semicolon-separated list of role IDs in Settings, with portal
 * administrators and super users always let through by IsAdmin. Comments and ratings are stored
 * and read through the module controller, keyed by ModuleId plus the "videoName" setting.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Services.Localization;
using System.Web;
using System.Threading;
namespace DotNetNuke.Modules.eldaRen
{
    /// <summary>
    /// Module Name: eldaRen
    /// Description: This is the View Control which displays the video content
    /// </summary>
    public partial class VieweldaRen : PortalModuleBase, IActionable
    {

        #region "Page_Load"
        /// <summary>
        /// Page Load Method which contains all the display methods
        /// </summary>
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Clears any validation message left from the previous request, since the error
                // label only gets text when validateVideo fails for an admin.
                lblError.Text = string.Empty;
                BindFlashPlayer();
                // The description is HTML-decoded before it goes into the Label, whose text is not
                // encoded again, so encoded markup in the setting is rendered as HTML.
                lblVideoDesc.Text = System.Web.HttpUtility.HtmlDecode(Convert.ToString(Settings["videoDesc"]));
                DisplayRatingStars();
                DisplayAddComments();
                // The grid's page size and first binding are set only on the initial GET; on
                // postbacks the paging, posting and deleting handlers call DisplayComments
                // themselves.
                if (!IsPostBack)
                {
                    if (Convert.ToString(Settings["noOfComments"]) != "")
                    {
                        // A non-numeric "noOfComments" makes Convert.ToInt16 throw, which lands in
                        // the catch below and is reported as a module load error.
                        grdComments.PageSize = Convert.ToInt16(Settings["noOfComments"]);
                    }
                    else
                    {
                        grdComments.PageSize = 5;
                    }
                    DisplayComments();
                }
                // The UpdatePanels and the toolkit Rating control declared for this control need a
                // ScriptManager on the page, so one is registered when ASP.NET AJAX is available.
                if (DotNetNuke.Framework.AJAX.IsInstalled())
                {
                    DotNetNuke.Framework.AJAX.RegisterScriptManager();
                }
                // RowDeleting is wired in code rather than markup, and event handlers are not kept
                // across requests, so it must be attached on every load, postbacks included, for
                // the delete click to reach the handler.
                grdComments.RowDeleting += new GridViewDeleteEventHandler(grdComments_RowDeleting);
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        #endregion

        #region "Control Events"
        /// <summary>
        /// Event that fires on adding a comment
        /// </summary>
        protected void btnPostComment_Click(System.Object sender, System.EventArgs e)
        {
            // The text "Add Comments..." is the placeholder that the box is reset to after a
            // successful post, so it is treated like empty or whitespace-only input and nothing is
            // saved or reported.
            if (this.txtComments.Value == "Add Comments..." || this.txtComments.Value == "" || this.txtComments.Value.Trim() == string.Empty)
            { }
            else
            {
                try
                {
                    // A comment is only stored when a video name is configured, because comments
                    // are filed under ModuleId plus that name; otherwise only admins see why
                    // nothing happened.
                    if (validateVideo() == string.Empty)
                    {
                        Entity.zalnebexVideoComments_Entity objmfsVideoCommentsEntity = new Entity.zalnebexVideoComments_Entity();
                        Controller.eldaRen_Controller objmfsVideoCommentsController = new Controller.eldaRen_Controller();
                        objmfsVideoCommentsEntity.ModuleId = ModuleId;
                        objmfsVideoCommentsEntity.IP = Request.UserHostAddress;
                        // Anonymous visitors have no username or email, so fixed labels are stored
                        // in their place.
                        if (UserInfo.Username == string.Empty || UserInfo.Username == null)
                            objmfsVideoCommentsEntity.UserName = "Anonymous User";
                        else
                            objmfsVideoCommentsEntity.UserName = UserInfo.Username;
                        if (UserInfo.Email == string.Empty || UserInfo.Email == null)
                            objmfsVideoCommentsEntity.EmailID = "Anonymous Email";
                        else
                            objmfsVideoCommentsEntity.EmailID = UserInfo.Email;
                        objmfsVideoCommentsEntity.VideoName = Convert.ToString(Settings["videoName"]);
                        objmfsVideoCommentsEntity.VideoSource = Convert.ToString(Settings["videoSource"]);
                        objmfsVideoCommentsEntity.Comments = txtComments.Value;
                        objmfsVideoCommentsController.AddmfsVideoComments(objmfsVideoCommentsEntity);
                        // Rebinds the grid right away so the new comment appears in this same
                        // postback.
                        DisplayComments();
                        // Convert.ToBoolean treats a missing setting as false, but any value other
                        // than "true" or "false" (ignoring case) throws and is caught below after
                        // the comment has already been saved.
                        if (Convert.ToBoolean(Settings["sendEmail"]))
                        {
                            string strMsgBody;
                            strMsgBody = objmfsVideoCommentsEntity.UserName + " " + Localization.GetString("plSendEmailBody", LocalResourceFile) + objmfsVideoCommentsEntity.VideoName + " Video.\n' " + txtComments.Value + " '";
                            // The addresses are read here on the request thread and captured by
                            // the anonymous delegate, so the background thread works from these
                            // copies.
                            string strAdminEmail, strHostEmail, strUserEmail;
                            strAdminEmail = PortalSettings.Email;
                            strHostEmail = DotNetNuke.Entities.Host.HostSettings.GetHostSetting("HostEmail");
                            strUserEmail = UserInfo.Email;
                            // Blocks the request thread for two seconds before the mail thread is
                            // started.
                            System.Threading.Thread.Sleep(2000);
                            ThreadStart threadDelegate = delegate()
                            {
                                sendEmail(strMsgBody, strAdminEmail, strUserEmail, strHostEmail);
                            };
                            // The mail is sent on a separate thread so the postback response does
                            // not wait on the SMTP server.
                            new Thread(threadDelegate).Start();
                        }
                        // Resets the remaining-character counter to the same 500 limit that
                        // DisplayAddComments passes to the client script, and puts the placeholder
                        // text back in the box.
                        commentsMaxLength.Value = "500";
                        txtComments.Value = "Add Comments...";
                    }
                    else
                    {
                        // Non-admins get no message when the video name is missing; the post is
                        // silently ignored for them.
                        if (IsAdmin())
                            lblError.Text = validateVideo();
                    }
                }
                catch (Exception ex)
                {
                    Exceptions.ProcessModuleLoadException(this, ex);
                }
            }
        }

        /// <summary>
        /// Event that fires on Grid Index change
        /// </summary>
        protected void grdComments_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // The grid keeps no data between requests, so after moving to the new page index it
            // has to be rebound or it would render empty.
            grdComments.PageIndex = e.NewPageIndex;
            DisplayComments();
        }

        /// <summary>
        /// Event that fires when creating row in gridview
        /// </summary>
        protected void grdComments_onRowCreated(Object sender, GridViewRowEventArgs e)
        {
            // Adds a client-side hover highlight to every row, header and footer included, since
            // no row type is checked.
            e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor='#EEEEEE';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor='';");
        }

        /// <summary>
        /// Event that fires when deleting a comment
        /// </summary>
        private void grdComments_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The delete column is only hidden for non-admins in DisplayComments, so the
            // permission is checked again here and the delete is cancelled for anyone else.
            if (!IsAdmin())
            {
                e.Cancel = true;
                return;
            }
            Entity.zalnebexVideoComments_Entity objmfsVideoCommentsEntity = new Entity.zalnebexVideoComments_Entity();
            Controller.eldaRen_Controller objmfsVideoCommentsController = new Controller.eldaRen_Controller();
            int commentId = 0;
            // The first data key of the clicked row holds the comment ID; if it does not parse,
            // commentId stays 0 and the delete is still issued with that ID.
            int.TryParse(grdComments.DataKeys[e.RowIndex].Values[0].ToString(),out commentId);
            objmfsVideoCommentsEntity.ID = commentId;
            objmfsVideoCommentsEntity.ModuleId = ModuleId;
            // ModuleId is sent along with the ID, so the delete is scoped to this module instance.
            objmfsVideoCommentsController.DeleteVideoComments(objmfsVideoCommentsEntity);
            DisplayComments();
        }
        /// <summary>
        /// This Event is used to set the rating of the videos and adds the rating to the database
        /// </summary>
        protected void ratVideo_Changed(Object sender, AjaxControlToolkit.RatingEventArgs e)
        {
            try
            {
                // Ratings are filed under the configured video name, so, as with comments, nothing
                // is saved when it is empty.
                if (validateVideo() == string.Empty)
                {
                    Entity.zalnebexVideoRating_Entity objmfsVideoRatingEntity = new Entity.zalnebexVideoRating_Entity();
                    Controller.eldaRen_Controller objmfsVideoRatingController = new Controller.eldaRen_Controller();

                    objmfsVideoRatingEntity.ModuleId = ModuleId;
                    objmfsVideoRatingEntity.VideoName = Convert.ToString(Settings["videoName"]);
                    objmfsVideoRatingEntity.IP = Request.UserHostAddress;
                   
                    // The value comes from the Rating control's current state after the user's
                    // click.
                    objmfsVideoRatingEntity.Rate = Convert.ToInt32(ratVideo.CurrentRating);
                    if (UserInfo.UserID.ToString() == string.Empty || UserInfo.UserID.ToString() == null)
                        objmfsVideoRatingEntity.UserId = "Anonymous User";
                    else
                        objmfsVideoRatingEntity.UserId = UserInfo.UserID.ToString();
                    // Saves one rating row holding the IP, user ID string and the chosen value.
                    objmfsVideoRatingController.AddmfsVideoRating(objmfsVideoRatingEntity);
                    lblGiveRate.Text = "Thanks For Rating";
                    // Making the control read-only and switching its filled-star CSS class shows
                    // the vote as saved and blocks a second click in this rendering.
                    ratVideo.ReadOnly = true;
                    ratVideo.FilledStarCssClass = "Saved";
                    // Redraws the average and vote count so the new vote shows in the same
                    // postback; DisplayRatingStars clears the star panel first, so the stars from
                    // Page_Load are not doubled.
                    DisplayRatingStars();
                }
                else
                {
                    if (IsAdmin())
                        lblError.Text = validateVideo();
                }
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        #endregion

        #region "Display"
        /// <summary>
        /// This method is used to display the video and video related Stuffs
        /// </summary>        
        private void BindFlashPlayer()
        {
            try
            {
                StringBuilder strHtml = new StringBuilder("");
                divVideo.InnerHtml = string.Empty;
                // Every player option is read as a raw string and later pasted straight into
                // JavaScript, so values like "autoStart" must already be valid script literals
                // such as true or false.
                string strFlvSourceView = Convert.ToString(Settings["videoSourceView"]);
                string strHdFlvSourceView = Convert.ToString(Settings["hdVideoSourceView"]);
                string strImageSourceView = Convert.ToString(Settings["thumbnailView"]);
                string strFlvrep = Convert.ToString(Settings["repeat"]);
                string height;
                // Width and height default to 500 by 400 pixels when the settings are empty.
                if (Convert.ToString(Settings["height"]) == string.Empty)
                {
                    height = "400";
                }
                else
                {
                    height = Convert.ToString(Settings["height"]);
                }
                string width;
                if (Convert.ToString(Settings["width"]) == string.Empty)
                {
                    width = "500";
                }
                else
                {
                    width = Convert.ToString(Settings["width"]);
                }
                string strFlvauto = Convert.ToString(Settings["autoStart"]);
                string strFlvbuffer = Convert.ToString(Settings["buffering"]);
                string strFlvmute = Convert.ToString(Settings["mute"]);
                string strFlvfull = Convert.ToString(Settings["fullScreen"]);
                string strFlvhide = Convert.ToString(Settings["autoHide"]);
                string strFlvthumb = Convert.ToString(Settings["autoThumbnail"]);
                string strFlvStreaming = Convert.ToString(Settings["streaming"]);
                                                               

                // Registers the Flowplayer library and the module script with the page; the same
                // two scripts are also written as tags inside the generated HTML below.
                Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "flowplayer-3.2.3.min.js", ResolveClientUrl("FlowPlayer/flowplayer-3.2.3.min.js"));
                Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "eldaRen.js", ResolveClientUrl("Js/eldaRen.js"));
                strHtml.Append("<script src='" + ResolveClientUrl("FlowPlayer/flowplayer-3.2.3.min.js") + "' type='text/javascript'></script>\n");
                strHtml.Append("<script src='" + ResolveClientUrl("Js/eldaRen.js") + "' type='text/javascript'></script>\n");

                // The anchor is the player container, sized from the settings; suffixing the id
                // with ModuleId keeps it unique when several instances of the module share a page.
                strHtml.Append("<a href='' style='display:block;width:" + width + "px;height:" + height + "px;' id='player" + ModuleId + "'>\n");
                strHtml.Append("</a>\n");
                strHtml.Append("<script type='text/javascript' language ='javascript'>");
                // Starts the flowplayer(id, flash options, player config) call. For example,
                // autoStart "true" with buffering "false" yields a clip block of autoPlay:true,
                // loop:'true', autoBuffering:false.
                strHtml.Append("flowplayer('player" + ModuleId + "',{src:'" + ResolveClientUrl("FlowPlayer/flowplayer-3.2.3.swf") + "',wmode:'opaque'},");
                strHtml.Append("{ \n");
                strHtml.Append("clip:{ \n");
                // Pseudo-streaming is switched on only for the exact lowercase string "true", and
                // the matching plugin is added further down.
                if (strFlvStreaming == "true")
                    strHtml.Append("provider: 'pseudo', \n");
                if (strFlvauto != string.Empty)
                {
                    strHtml.Append("autoPlay:" + strFlvauto + ", \n");
                }
                strHtml.Append("loop:'true', \n");
                if (strFlvbuffer != string.Empty)
                {
                    strHtml.Append("autoBuffering:" + strFlvbuffer + " \n");
                }
                strHtml.Append("},\n");
                strHtml.Append("playlist: [ \n");
                // A thumbnail URL is put first in the playlist with autoPlay so the image shows
                // before the video, unless "autoThumbnail" is exactly "True"; note the capital T,
                // unlike the "true" checks nearby.
                if (strImageSourceView != string.Empty && strFlvthumb != "True")
                {
                    strHtml.Append("{ url:'" + strImageSourceView + "', autoPlay:true, scaling:'orig'},");
                }
                
                // With repeat on, each clip restarts itself just before it finishes.
                if (strFlvrep == "true")
                    strHtml.Append("{ url:'" + strFlvSourceView + "',onBeforeFinish: function(){this.stop();this.play();} }");                    
                else
                    strHtml.Append("{ url:'" + strFlvSourceView + "'}");
                // The HD clip is added as a further playlist entry only when both "hdFlag" is "ON"
                // and "selectHd" is "True"; the HD button is shown only in that case.
                if (Convert.ToString(Settings["hdFlag"]) == "ON" && Convert.ToString(Settings["selectHd"]) == "True")
                {
                    if (strFlvrep == "true")
                        strHtml.Append(",{ url:'" + strHdFlvSourceView + "',onBeforeFinish: function(){this.stop();this.play();}}");
                    else
                        strHtml.Append(",{ url:'" + strHdFlvSourceView + "'}");
                    this.btnHdFlag.Value = "HD ON";
                    this.btnHdFlag.Visible = true;
                }
                strHtml.Append("], \n");
                strHtml.Append("plugins: { \n");
                if (strFlvStreaming == "true")
                    strHtml.Append("pseudo: { url:'" + ResolveClientUrl("FlowPlayer/flowplayer.pseudostreaming-3.2.5.swf") + "'},");
                strHtml.Append("controls: { \n");
                // Each control-bar option is emitted only when set, so the player's own default
                // applies otherwise; "stop:true" closes the block without a trailing comma.
                if (strFlvmute != string.Empty)
                {
                    strHtml.Append("mute:" + strFlvmute + ", \n");
                }
                if (strFlvfull != string.Empty)
                {
                    strHtml.Append("fullscreen:" + strFlvfull + ", \n");
                }
                if (strFlvhide != string.Empty)
                {
                    strHtml.Append("autoHide:" + strFlvhide + ", \n");
                }
                strHtml.Append("stop:true \n");
                strHtml.Append("}\n");
                strHtml.Append("}\n");
                strHtml.Append("}\n");
                strHtml.Append(");\n");
                strHtml.Append("</script>");
                // The whole player markup and script replace the div's contents on each call.
                divVideo.InnerHtml = strHtml.ToString();
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        /// <summary>
        /// This Method is Used To Display The Rating Of the Video In Human Readable Format
        /// </summary>
        private void DisplayRatingStars()
        {
            try
            {
                // The give-rating row is shown to users allowed by "rolesToRate" and to admins.
                if (UserHasPermissionToRate() || IsAdmin())
                    trGiveRate.Visible = true;
                else
                    trGiveRate.Visible = false;
                if (UserHasPermissionToViewRate() || IsAdmin())
                {
                    lblAvgVideoRating.Text = "Average Video Rating:";
                    lblTotVotes.Text = "Total No of Votes:";
                    Entity.zalnebexVideoRating_Entity objmfsVideoRatingEntity = new Entity.zalnebexVideoRating_Entity();
                    Controller.eldaRen_Controller objmfsVideoRatingController = new Controller.eldaRen_Controller();

                    objmfsVideoRatingEntity.ModuleId = ModuleId;
                    objmfsVideoRatingEntity.VideoName = Convert.ToString(Settings["videoName"]);
                    // The vote count and the average are both fetched for this module and the
                    // configured video name.
                    lblVotesCount.Text = objmfsVideoRatingController.GetmfsVideoRatingVotes(objmfsVideoRatingEntity).ToString();
                    // Clears stars added earlier in the same request, since this method also runs
                    // again after a rating is saved.
                    pnlStar.Controls.Clear();
                    double videoRatingAverage = objmfsVideoRatingController.GetmfsVideoRatingAverage(objmfsVideoRatingEntity);
                    double the_floor = System.Math.Floor(videoRatingAverage);
                    Image img;
                    // Draws one full star for each whole point of the average; for 3.4 the floor
                    // is 3, giving three full stars.
                    for (int i = 0; i < Convert.ToInt32(the_floor); i++)
                    {
                        img = new Image();
                        img.AlternateText = "Whole Star";
                        img.ImageUrl = this.TemplateSourceDirectory + "/RatingStars/star_on.gif";
                        pnlStar.Controls.Add(img);
                    }
                    double the_difference;
                    // When the floor is 5 the five full stars are already drawn, so no partial or
                    // empty stars are added.
                    if (the_floor != 5.0)
                    {
                        // The fraction is rounded to one decimal before choosing the partial star:
                        // 0.0 to 0.2 gives an empty star, 0.3 to 0.6 a half star, and 0.7 and
                        // above, including a fraction like 0.97 that rounds to 1.0, a full star.
                        the_difference = Math.Round(videoRatingAverage - the_floor, 1);
                        if (the_difference >= 0 && the_difference <= 0.2)
                        {
                            img = new Image();
                            img.AlternateText = "Empty Star";
                            img.ImageUrl = this.TemplateSourceDirectory + "/RatingStars/star_off.gif";
                            pnlStar.Controls.Add(img);
                        }
                        else if (the_difference >= 0.3 && the_difference <= 0.6)
                        {
                            img = new Image();
                            img.AlternateText = "Half Star";
                            img.ImageUrl = this.TemplateSourceDirectory + "/RatingStars/star_half.gif";
                            pnlStar.Controls.Add(img);
                        }
                        else
                        {
                            img = new Image();
                            img.AlternateText = "Whole Star";
                            img.ImageUrl = this.TemplateSourceDirectory + "/RatingStars/star_on.gif";
                            pnlStar.Controls.Add(img);
                        }
                        img = null;
                        // The partial star counts as one slot, so 4 minus the floor empty stars
                        // always make five in total; 3.4 gives three full, one half and one empty
                        // star, and an average of 0 gives five empty stars.
                        int list = (4 - Convert.ToInt32(the_floor));
                        for (int i = 0; i < list; i++)
                        {
                            img = new Image();
                            img.AlternateText = "Empty Star";
                            img.ImageUrl = this.TemplateSourceDirectory + "/RatingStars/star_off.gif";
                            pnlStar.Controls.Add(img);
                        }
                    }
                }
                else
                {
                    // Users without view permission lose both the average row and the vote-count
                    // row, while the give-rating row follows its own check above.
                    this.trViewRate.Visible = false;
                    this.trViewRateCount.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        /// <summary>
        /// This method checks whether the current user has permission to give voting
        /// </summary>        
        private bool UserHasPermissionToRate()
        {
            // "rolesToRate" is a semicolon-separated list of role IDs; an empty setting grants the
            // right to no one, and only IsAdmin in the callers lets admins through.
            string vRoles = Convert.ToString(Settings["rolesToRate"]);
            if (vRoles == string.Empty)
            {
                return false;
            }
            string[] vRolesVector = vRoles.Split(';');
            // Any occurrence of "-1" in the text grants access to everyone, so the loop below
            // never sees that entry.
            if (vRoles.IndexOf("-1") > -1)
            {
                return true;//every one
            }
            else if (vRoles.IndexOf("-3") > -1 && UserInfo.UserID == -1)
            {
                return true;//unauthenticated users
            }
            else
            {
                // For the remaining case the IDs are turned into role names so PortalSecurity can
                // test the current user's membership. For example, "-3;5;7" for a signed-in user
                // skips -3 and tests the names of roles 5 and 7.
                DotNetNuke.Security.Roles.RoleInfo vRoleinfo;
                StringBuilder vRoleText = new StringBuilder();

                DotNetNuke.Security.Roles.RoleController vRoleController = new DotNetNuke.Security.Roles.RoleController();
                foreach (string vRoleid in vRolesVector)
                {
                    // The "-3" entry only admits anonymous users, which was handled above, so it
                    // is skipped here; a signed-in user needs another listed role.
                    if (vRoleid != string.Empty && vRoleid != "-3")
                    {
                        // int.Parse throws on any non-numeric entry; the callers' catch blocks
                        // report it as a module load error.
                        vRoleinfo = vRoleController.GetRole(int.Parse(vRoleid), this.PortalId);
                        vRoleText.Append(vRoleinfo.RoleName);
                        vRoleText.Append(";");
                    }
                }
                // The names are joined as "name;name;", the format IsInRoles checks membership
                // against.
                return PortalSecurity.IsInRoles(vRoleText.ToString());
            }
        }

        /// <summary>
        /// This method checks whether the current user has permission to view
        /// rating
        /// </summary>        
        private bool UserHasPermissionToViewRate()
        {
            // Same rules as UserHasPermissionToRate, applied to the "rolesToViewRate" list.
            string vRoles = Convert.ToString(Settings["rolesToViewRate"]);
            if (vRoles == string.Empty)
            {
                return false;
            }
            string[] vRolesVector = vRoles.Split(';');
            if (vRoles.IndexOf("-1") > -1)
            {
                return true;//every one
            }
            else if (vRoles.IndexOf("-3") > -1 && UserInfo.UserID == -1)
            {
                return true;//unauthenticated users
            }
            else
            {
                DotNetNuke.Security.Roles.RoleInfo vRoleinfo;
                StringBuilder vRoleText = new StringBuilder();

                DotNetNuke.Security.Roles.RoleController vRoleController = new DotNetNuke.Security.Roles.RoleController();
                foreach (string vRoleid in vRolesVector)
                {
                    if (vRoleid != string.Empty && vRoleid != "-3")
                    {
                        vRoleinfo = vRoleController.GetRole(int.Parse(vRoleid), this.PortalId);
                        vRoleText.Append(vRoleinfo.RoleName);
                        vRoleText.Append(";");
                    }
                }
                return PortalSecurity.IsInRoles(vRoleText.ToString());
            }
        }

        /// <summary>
        /// This method is used to check whether user has permission to Add Comments
        /// </summary>        
        private void DisplayAddComments()
        {
            try
            {
                if (UserHasPermissionToComment() || IsAdmin())
                {
                    // The client handlers on the box keep the remaining-character count in
                    // commentsMaxLength against a 500-character limit, and swap the placeholder
                    // text in and out on focus and blur.
                    txtComments.Attributes.Add("onkeydown", "validateComments('" + txtComments.ClientID + "','" + commentsMaxLength.ClientID + "',500)");
                    txtComments.Attributes.Add("onkeyup", "validateComments('" + txtComments.ClientID + "','" + commentsMaxLength.ClientID + "',500)");
                    txtComments.Attributes.Add("onfocus", "activateCommentBox('" + txtComments.ClientID + "')");
                    txtComments.Attributes.Add("onblur", "commentBox('" + txtComments.ClientID + "')");
                    txtComments.Visible = true;
                    btnPostComment.Visible = true;
                }
                else
                {
                    // The whole comment box row is hidden too, so users without the right see no
                    // empty posting area.
                    txtComments.Visible = false;
                    btnPostComment.Visible = false;
                    trCommentBox.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        /// <summary>
        /// This method checks whether the current user has permission to give comments
        /// </summary>        
        private bool UserHasPermissionToComment()
        {
            // Same rules as UserHasPermissionToRate, applied to the "rolesToAddComments" list.
            string vRoles = Convert.ToString(Settings["rolesToAddComments"]);
            if (vRoles == string.Empty)
            {
                return false;
            }
            string[] vRolesVector = vRoles.Split(';');
            if (vRoles.IndexOf("-1") > -1)
            {
                return true;//every one
            }
            else if (vRoles.IndexOf("-3") > -1 && UserInfo.UserID == -1)
            {
                return true;//unauthenticated users
            }
            else
            {
                DotNetNuke.Security.Roles.RoleInfo vRoleinfo;
                StringBuilder vRoleText = new StringBuilder();

                DotNetNuke.Security.Roles.RoleController vRoleController = new DotNetNuke.Security.Roles.RoleController();
                foreach (string vRoleid in vRolesVector)
                {
                    if (vRoleid != string.Empty && vRoleid != "-3")
                    {
                        vRoleinfo = vRoleController.GetRole(int.Parse(vRoleid), this.PortalId);
                        vRoleText.Append(vRoleinfo.RoleName);
                        vRoleText.Append(";");
                    }
                }
                return PortalSecurity.IsInRoles(vRoleText.ToString());
            }
        }
        /// <summary>
        /// This method checks whether the current user has permission to view
        /// the comments
        /// </summary>        
        private bool UserHasPermissionToViewComment()
        {
            // Same rules as UserHasPermissionToRate, applied to the "rolesToViewComments" list.
            string vRoles = Convert.ToString(Settings["rolesToViewComments"]);
            if (vRoles == string.Empty)
            {
                return false;
            }
            string[] vRolesVector = vRoles.Split(';');
            if (vRoles.IndexOf("-1") > -1)
            {
                return true;//every one
            }
            else if (vRoles.IndexOf("-3") > -1 && UserInfo.UserID == -1)
            {
                return true;//unauthenticated users
            }
            else
            {
                DotNetNuke.Security.Roles.RoleInfo vRoleinfo;
                StringBuilder vRoleText = new StringBuilder();

                DotNetNuke.Security.Roles.RoleController vRoleController = new DotNetNuke.Security.Roles.RoleController();
                foreach (string vRoleid in vRolesVector)
                {
                    if (vRoleid != string.Empty && vRoleid != "-3")
                    {
                        vRoleinfo = vRoleController.GetRole(int.Parse(vRoleid), this.PortalId);
                        vRoleText.Append(vRoleinfo.RoleName);
                        vRoleText.Append(";");
                    }
                }
                return PortalSecurity.IsInRoles(vRoleText.ToString());
            }
        }
        /// <summary>
        /// This is used to display the comments
        /// </summary>
        protected void DisplayComments()
        {
            // Users without view rights get no binding at all, so the grid stays empty for them.
            if (UserHasPermissionToViewComment() || IsAdmin())
            {
                Controller.eldaRen_Controller objmfsVideoCommentsController = new Controller.eldaRen_Controller();
                Entity.zalnebexVideoComments_Entity objmfsVideoCommentsEntity = new Entity.zalnebexVideoComments_Entity();
                string strDate = string.Empty;
                
                objmfsVideoCommentsEntity.ModuleId = ModuleId;
                objmfsVideoCommentsEntity.VideoName = Convert.ToString(Settings["videoName"]);
                //hide action column for normal user
                if (!IsAdmin())
                {
                    // Column index 5 is the action column holding the delete command; it is hidden
                    // for non-admins, and RowDeleting checks the permission again on the server.
                    grdComments.Columns[5].Visible = false;
                }
                // Loads every comment stored for this module and video name; the GridView pages
                // the full list itself using the PageIndex set by the paging handler.
                grdComments.DataSource = objmfsVideoCommentsController.GetmfsAllVideoComments(objmfsVideoCommentsEntity);
                grdComments.DataBind();
            }
        }

        /// <summary>
        /// Custom method Checks whether the login user has the permission to add content
        /// </summary>
        /// <returns>Returns true/false</returns>
        private bool IsAdmin()
        {
            // Administrators of this portal and host super users pass; every permission check in
            // this control also accepts this result.
            return UserInfo.IsInRole(PortalSettings.AdministratorRoleName) || UserInfo.IsSuperUser;
        }

        /// <summary>
        /// Video Name Validation
        /// </summary>
        /// <returns>Returns Error Message string if any</returns>
        private string validateVideo()
        {
            string vError = string.Empty;
            // Only the video name is checked, because it is the key under which ratings and
            // comments are stored and read.
            if (Convert.ToString(Settings["videoName"]) == string.Empty)
                vError = "Please provide video name in edit video player option";
            return vError;
        }


        /// <summary>
        /// This method is used to send mail
        /// </summary>
        private void sendEmail(string strMsgBody, string strAdminEmail, string strUserEmail, string strHostEmail)
        {
            // SMTP settings are read from host settings on each send, on the background thread
            // that runs this method.
            string smtpServer = DotNetNuke.Entities.Host.HostSettings.GetHostSetting("SMTPServer");
            string smtpAuthentication = DotNetNuke.Entities.Host.HostSettings.GetHostSetting("SMTPAuthentication");
            string smtpUsername = DotNetNuke.Entities.Host.HostSettings.GetHostSetting("SMTPUsername");
            string smtpPassword = DotNetNuke.Entities.Host.HostSettings.GetHostSetting("SMTPPassword");

            try
            {
                // The first attempt uses the commenter's email as the sender and the portal admin
                // address as the recipient; SendMail returns an empty string on success and an
                // error text on failure.
                string messageSendingStatus = DotNetNuke.Services.Mail.Mail.SendMail(strUserEmail, strAdminEmail, "", "New Comment Added", strMsgBody, "", "", smtpServer, @smtpAuthentication, @smtpUsername, @smtpPassword);
                if (messageSendingStatus != string.Empty)
                {
                    // If the first send failed, it is retried with the host email as the sender.
                    // The @ prefixes are only verbatim identifiers and do not change the values.
                    messageSendingStatus = DotNetNuke.Services.Mail.Mail.SendMail(strHostEmail, strAdminEmail, "", "New Comment Added", strMsgBody, "", "", smtpServer, @smtpAuthentication, @smtpUsername, @smtpPassword);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion


        /// <summary>
        /// Checks whether audit information is to be displayed
        /// </summary>

        public bool DisplayAudit()
        {
            bool flag = false;
            // Only the exact string "Y" turns auditing on; a missing setting yields null and
            // false.
            if ((string)Settings["auditinfo"] == "Y")
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// This method for assigning the Action to the Action Button
        /// </summary>
        public ModuleActionCollection ModuleActions
        {
            get
            {
                // Builds the module's action menu with three entries, each needing Edit access,
                // pointing to the video settings, rating and comment edit controls;
                // GetNextActionID gives each entry a unique ID.
                ModuleActionCollection Actions = new ModuleActionCollection();
                Actions.Add(GetNextActionID(), Localization.GetString(DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", EditUrl("EditVideoModule"), false, DotNetNuke.Security.SecurityAccessLevel.Edit, true, false);
                Actions.Add(GetNextActionID(), Localization.GetString("mfEditVideoRating", LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", EditUrl("EditRating"), false, DotNetNuke.Security.SecurityAccessLevel.Edit, true, false);
                Actions.Add(GetNextActionID(), Localization.GetString("mfEditVideoComments", LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", EditUrl("EditComments"), false, DotNetNuke.Security.SecurityAccessLevel.Edit, true, false);
                return Actions;
            }
        }
    }
}
