/*
 * Edit page for the module's video. On the first request BindSettings copies the stored settings
 * into the form. Save checks that a source and a name are given, then writes every field as a
 * module setting, resolving the source, HD source and thumbnail into playable paths under their
 * View keys, and returns to the page. Upload either saves .flv and .swf files straight into the
 * portal home folder under a free name, or stores another video format in the control's
 * OriginalVideo folder. In that second case it runs ffmpeg.exe and then flvtool2.exe from the
 * control's folder to produce a .flv in the home folder. ulError holds the error list shown to the
 * user, and chkSelHd decides whether the HD row is displayed.
 */
namespace DotNetNuke.Modules.eldaRen
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Xml.Linq;
    using System.IO;

    using DotNetNuke.Common;
    using DotNetNuke.Common.Utilities;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Entities.Modules.Actions;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.Services.FileSystem;
    using DotNetNuke.Services.Localization;
    using DotNetNuke.Framework;
    using DotNetNuke.UI.UserControls;

    using Microsoft.ApplicationBlocks.Data;

    using System.Diagnostics;

    /// <summary>
    /// The edit control manages the video source, upload and playback settings of the module.
    /// </summary>
    public class EditeldaRen : PortalModuleBase
    {
        #region Controls

        /// <summary>
        /// These protected fields are bound by ID to controls in the .ascx markup. The trShowHd and
        /// trThumbnail rows are shown or hidden through their CSS display style.
        /// </summary>
        protected HtmlGenericControl pnlOptions;
        protected LabelControl plUploadVideo;
        protected FileUpload txtFileUpload;
        protected Button btnUpload;
        protected LabelControl plVideoSource;
        protected UrlControl txtVideoSource;
        protected LabelControl plSelectHd;
        protected HtmlInputCheckBox chkSelHd;
        protected HtmlTableRow trShowHd;
        protected LabelControl plHDVideoSource;
        protected UrlControl txtHDVideoSource;
        protected LabelControl plVideoName;
        protected TextBox txtVideoName;
        protected LabelControl plTags;
        protected TextBox txtTags;
        protected LabelControl plVideoDescription;
        protected TextEditor txtVideoDesc;
        protected LabelControl plWidth;
        protected TextBox txtWidth;
        protected LabelControl plHeight;
        protected TextBox txtHeight;
        protected LabelControl plAutoThumbnail;
        protected HtmlInputCheckBox chkAutoThumbnail;
        protected HtmlTableRow trThumbnail;
        protected LabelControl plThumbnail;
        protected HiddenField HiddenField1;
        protected UrlControl txtThumbnail;
        protected HiddenField oldThumbnailUrl;
        protected LabelControl plAutoStart;
        protected DropDownList cboAutoStart;
        protected LabelControl plRepeat;
        protected DropDownList cboRepeat;
        protected LabelControl plBuffering;
        protected DropDownList cboBuffering;
        protected LabelControl plStreaming;
        protected DropDownList cboStreaming;
        protected LabelControl plMute;
        protected DropDownList cboMute;
        protected LabelControl plFullScreen;
        protected DropDownList cboFullScreen;
        protected LabelControl plControlBarHide;
        protected DropDownList cboAutoHide;
        protected HtmlGenericControl ulError;
        protected LinkButton cmdSave;
        protected LinkButton cmdCancel;

        #endregion

        private int ItemId = Null.NullInteger;

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    if ((ModuleId > 0))
                    {
                        this.BindSettings();

                        ulError.InnerHtml = string.Empty;
                    }
                }
                // On a postback the HD row is shown whenever the HD box is ticked, so a row that
                // BindSettings hid with display:none appears once the user has ticked the box.
                if (Page.IsPostBack)
                {
                    if (chkSelHd.Checked)
                        trShowHd.Style.Add(HtmlTextWriterStyle.Display, "");
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(Globals.NavigateURL(TabId));
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void cmdSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation runs first, and nothing is written unless both the source and the
                // name pass. On failure the same messages are shown in ulError.
                if (validateVideo() == string.Empty)
                {
                    //Save Settings/Contents
                    ModuleController objMod = new ModuleController();
                    int fileID;
                    string fileLoc;
                    FileController objFileCont = new FileController();
                    DotNetNuke.Services.FileSystem.FileInfo objFile = new DotNetNuke.Services.FileSystem.FileInfo();

                    //Standard Version
                    objMod.UpdateModuleSetting(ModuleId, "videoSource", txtVideoSource.Url);
                    // The raw control value is always stored under videoSource. videoSourceView
                    // gets a path the player can use: an http or https link as is, or a FileID
                    // reference turned into HomeDirectory + folder + file name. Any other value
                    // leaves videoSourceView as it was.
                    if (txtVideoSource.Url.Contains("http://") || txtVideoSource.Url.Contains("https://"))
                    {
                        objMod.UpdateModuleSetting(ModuleId, "videoSourceView", txtVideoSource.Url);
                    }
                    else if (txtVideoSource.Url.Contains("FileID="))
                    {
                        // Substring(7) drops the seven characters of 'FileID=', so 'FileID=42'
                        // gives 42. This holds only when the value starts with that prefix, and a
                        // non-number makes Convert.ToInt32 throw into the catch below.
                        fileID = Convert.ToInt32(txtVideoSource.Url.Substring(7));
                        objFile = objFileCont.GetFileById(fileID, PortalId);
                        fileLoc = objFile.Folder + objFile.FileName;
                        fileLoc = PortalSettings.HomeDirectory + fileLoc;
                        objMod.UpdateModuleSetting(ModuleId, "videoSourceView", fileLoc);
                    }
                    //HD Video
                    objMod.UpdateModuleSetting(ModuleId, "hdVideoSource", txtHDVideoSource.Url);
                    // The HD source follows the same two cases and writes hdVideoSourceView.
                    if (txtHDVideoSource.Url.Contains("http://") || txtHDVideoSource.Url.Contains("https://"))
                    {
                        objMod.UpdateModuleSetting(ModuleId, "hdVideoSourceView", txtHDVideoSource.Url);
                    }
                    else if (txtHDVideoSource.Url.Contains("FileID="))
                    {
                        fileID = Convert.ToInt32(txtHDVideoSource.Url.Substring(7));
                        objFile = objFileCont.GetFileById(fileID, PortalId);
                        fileLoc = objFile.Folder + objFile.FileName;
                        fileLoc = PortalSettings.HomeDirectory + fileLoc;
                        objMod.UpdateModuleSetting(ModuleId, "hdVideoSourceView", fileLoc);
                    }
                    // hdFlag is ON only when the HD value is longer than 7 characters: an empty
                    // value or a bare 'FileID=' gives OFF, while 'FileID=5' gives ON.
                    // validateVideo uses the same length threshold for the main source.
                    if(txtHDVideoSource.Url.Length > 7)
                        objMod.UpdateModuleSetting(ModuleId, "hdFlag", "ON");
                    else
                        objMod.UpdateModuleSetting(ModuleId, "hdFlag", "OFF");
                    //Thumbnail
                    objMod.UpdateModuleSetting(ModuleId, "thumbnail", txtThumbnail.Url);
                    // The thumbnail is resolved the same way into thumbnailView.
                    if (txtThumbnail.Url.Contains("http://") || txtThumbnail.Url.Contains("https://"))
                    {
                        objMod.UpdateModuleSetting(ModuleId, "thumbnailView", txtThumbnail.Url);
                    }
                    else if (txtThumbnail.Url.Contains("FileID="))
                    {
                        fileID = Convert.ToInt32(txtThumbnail.Url.Substring(7));
                        objFile = objFileCont.GetFileById(fileID, PortalId);
                        fileLoc = objFile.Folder + objFile.FileName;
                        fileLoc = PortalSettings.HomeDirectory + fileLoc;
                        objMod.UpdateModuleSetting(ModuleId, "thumbnailView", fileLoc);
                    }

                    objMod.UpdateModuleSetting(ModuleId, "videoName", txtVideoName.Text);
                    objMod.UpdateModuleSetting(ModuleId, "videoDesc", txtVideoDesc.Text);
                    // Height and width are stored as typed, with no numeric check.
                    objMod.UpdateModuleSetting(ModuleId, "height", txtHeight.Text);
                    objMod.UpdateModuleSetting(ModuleId, "width", txtWidth.Text);
                    objMod.UpdateModuleSetting(ModuleId, "autoStart", cboAutoStart.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "repeat", cboRepeat.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "buffering", cboBuffering.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "streaming", cboStreaming.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "autoThumbnail", chkAutoThumbnail.Checked.ToString());
                    objMod.UpdateModuleSetting(ModuleId, "selectHd", chkSelHd.Checked.ToString());
                    // Stores the save time as DateTime.Now text in the server's current culture
                    // format.
                    objMod.UpdateModuleSetting(ModuleId, "modDataTime", DateTime.Now.ToString());
                    objMod.UpdateModuleSetting(ModuleId, "tag", txtTags.Text);
                    objMod.UpdateModuleSetting(ModuleId, "mute", cboMute.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "fullScreen", cboFullScreen.SelectedValue);
                    objMod.UpdateModuleSetting(ModuleId, "autoHide", cboAutoHide.SelectedValue);

                    // This redirect overload ends the response, after all the settings above have
                    // been written.
                    Response.Redirect(Globals.NavigateURL(TabId));
                }
                else
                {
                    ulError.InnerHtml = validateVideo();
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        #endregion

        #region Private methods
        private void BindSettings()
        {
            // Each field is filled from its stored setting; a missing key gives an empty string
            // through Convert.ToString.
            txtVideoSource.Url = Convert.ToString(Settings["videoSource"]);

            txtHDVideoSource.Url = Convert.ToString(Settings["hdVideoSource"]);

            txtVideoName.Text = Convert.ToString(Settings["videoName"]);

            txtVideoDesc.Text = Convert.ToString(Settings["videoDesc"]);

            txtThumbnail.Url = Convert.ToString(Settings["thumbnail"]);

            txtHeight.Text = Convert.ToString(Settings["height"]);
            txtWidth.Text = Convert.ToString(Settings["width"]);

            // Setting SelectedValue to a value missing from a drop-down's list throws. An
            // unexpected stored value for any drop-down therefore lands in the catch, and every
            // assignment after it, including tags and both check boxes, is skipped.
            try
            {
                cboAutoStart.SelectedValue = Convert.ToString(Settings["autoStart"]);
                cboRepeat.SelectedValue = Convert.ToString(Settings["repeat"]);
                cboBuffering.SelectedValue = Convert.ToString(Settings["buffering"]);
                cboStreaming.SelectedValue = Convert.ToString(Settings["streaming"]);

                txtTags.Text = Convert.ToString(Settings["tag"]);
                cboMute.SelectedValue = Convert.ToString(Settings["mute"]);
                cboFullScreen.SelectedValue = Convert.ToString(Settings["fullScreen"]);
                cboAutoHide.SelectedValue = Convert.ToString(Settings["autoHide"]);

                // Any stored value other than 'False', including a missing one, ticks auto
                // thumbnail and hides the thumbnail row. Saving writes bool.ToString, so the
                // stored value is 'True' or 'False'.
                if (Convert.ToString(Settings["autoThumbnail"]) != "False")
                {
                    chkAutoThumbnail.Checked = true;
                    trThumbnail.Style.Add(HtmlTextWriterStyle.Display, "none");
                }
                else
                {
                    chkAutoThumbnail.Checked = false;
                    trThumbnail.Style.Add(HtmlTextWriterStyle.Display, "");
                }

                // The HD box works the other way round: only the exact text 'True' ticks it and
                // shows the HD row, so a new module starts with the HD row hidden.
                if (Convert.ToString(Settings["selectHd"]) != "True")
                {
                    chkSelHd.Checked = false;
                    trShowHd.Style.Add(HtmlTextWriterStyle.Display, "none");
                }
                else
                {
                    chkSelHd.Checked = true;
                    trShowHd.Style.Add(HtmlTextWriterStyle.Display, "");
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            // An empty FileName means no file was posted, and nothing happens.
            if (txtFileUpload.FileName != string.Empty)
            {
                // The extension includes its dot, for example '.FLV' for 'Clip.FLV', and is
                // compared without regard to case.
                string uploadExtension = System.IO.Path.GetExtension(System.IO.Path.GetFileName(txtFileUpload.FileName));
                if (string.Equals(uploadExtension, ".flv", StringComparison.OrdinalIgnoreCase) || string.Equals(uploadExtension, ".swf", StringComparison.OrdinalIgnoreCase))
                {
                    string tmp_Name = System.IO.Path.GetFileName(txtFileUpload.FileName);
                    string fileSourcePath = Server.MapPath(PortalSettings.HomeDirectory + tmp_Name);
                    int fileLastPos;
                    string destName = "";
                    string extension = "";
                    int x = 0;
                    // Finds a free name by adding a counter before the extension. The counter is
                    // appended to the already changed name, so with 'a.flv' and 'a1.flv' taken,
                    // the tries are 'a1.flv' and then 'a12.flv'.
                    while (File.Exists(fileSourcePath))
                    {
                        x++;
                        fileLastPos = tmp_Name.LastIndexOf(".");
                        destName = tmp_Name.Substring(0, fileLastPos);
                        extension = tmp_Name.Substring(fileLastPos + 1);
                        tmp_Name = destName + x + "." + extension;
                        fileSourcePath = Server.MapPath(PortalSettings.HomeDirectory + tmp_Name);
                    }

                    // The file is saved under the free name in the portal home folder; no module
                    // setting is changed here.
                    txtFileUpload.SaveAs(fileSourcePath);
                }
                else if (!new string[] { ".avi", ".mpg", ".mpeg", ".mp4", ".m4v", ".mov", ".wmv", ".asf", ".3gp", ".mkv", ".webm", ".ogv" }.Contains(uploadExtension, StringComparer.OrdinalIgnoreCase))
                {
                    // OriginalVideo/ lies under the web root: only video files are kept there for the conversion.
                    ulError.InnerHtml = "<li>Please upload a video file.</li>";
                    return;
                }
                else if (!ReturnVideo(txtFileUpload.FileName))
                {
                    // Other video formats go through ReturnVideo, which saves and converts the
                    // file. This message appears only when it returns false, which happens when
                    // saving the upload fails.
                    ulError.InnerHtml = "<li>The video could not be saved.</li>";
                    return;
                }

                // Returns to the EditVideoModule control after a direct save or a conversion, but
                // not after an error.
                Response.Redirect(EditUrl("EditVideoModule"));
                
            
            }
        }

        /// <summary>
        /// Returns false only when saving into OriginalVideo fails. The results of the conversion
        /// steps are not checked, so true means the source file was saved and both tools have run.
        /// </summary>
        private bool ReturnVideo(string fileName)
        {
            int tmp = 0;

            // sourcePath is the OriginalVideo folder under the control's folder, and destPath is
            // the portal home folder, both as physical paths.
            string sourcePath = Server.MapPath(this.TemplateSourceDirectory + "/" + "OriginalVideo" + "/");
            string destPath = Server.MapPath(PortalSettings.HomeDirectory);
            string fileSourcePath = Server.MapPath(this.TemplateSourceDirectory + "/" + "OriginalVideo" + "/" + fileName);
            // The output name is the upload name with its extension replaced by .flv; for example,
            // 'clip.mp4' becomes 'clip.flv' in the home folder.
            string fileDestPath = Server.MapPath(PortalSettings.HomeDirectory + fileName.Remove(fileName.LastIndexOf(".")) + ".flv");

            // While that .flv exists, a counter is placed before the extension of the upload name
            // itself and both paths are rebuilt. So 'clip.mp4' tries 'clip1.mp4' and then
            // 'clip12.mp4', giving 'clip1.flv' and 'clip12.flv'.
            while (File.Exists(fileDestPath))
            {
                tmp++;
                int fileLastPos = fileName.LastIndexOf(".");
                string destName = fileName.Substring(0, fileLastPos);
                string extension = fileName.Substring(fileLastPos + 1);
                fileName = destName + tmp + "." + extension;
                fileSourcePath = Server.MapPath(this.TemplateSourceDirectory + "/" + "OriginalVideo" + "/"+ fileName);
                fileDestPath = Server.MapPath(PortalSettings.HomeDirectory + fileName.Remove(fileName.LastIndexOf(".")) + ".flv");
            }

            // Delete all the files in the original Video folder before uploading new file.
            string[] originalFiles = System.IO.Directory.GetFiles(sourcePath, "*.*");
            // A failed delete is ignored, so one locked file does not stop the upload. The folder
            // then holds the file saved next, plus any file that could not be removed.
            foreach (string file in originalFiles)
            {
                if (System.IO.File.Exists(file))
                {
                    try
                    {
                        System.IO.File.Delete(file);
                    }
                    catch { }
                }
            }

            //Save File
            try
            {
                txtFileUpload.SaveAs(fileSourcePath);
            }
            catch
            {
                return false;
            }

            //Convert the video to an flv
            string savedPath = this.TemplateSourceDirectory + "/" + "OriginalVideo" + "/" + fileName;
            // The posted size in bytes is compared with the length of the file found at the saved
            // path before ffmpeg is started.
            int savedBytes = txtFileUpload.PostedFile.ContentLength;
            System.IO.FileInfo fi = new System.IO.FileInfo(Server.MapPath(savedPath));
            while (!fi.Exists) { }
            long actualBytes = fi.Length;
            while (savedBytes != actualBytes) { 
            }

            // ffmpeg gets the saved file after -i and the .flv path in the home folder as its
            // output. Each path is quoted so that a name with spaces stays one argument.
            string arguments = " -i " + "\"" + sourcePath + "\\" + fileName + "\"" + " " + "\"" + destPath + "\\" + fileName.Remove(fileName.LastIndexOf(".")) + ".flv" + "\"";
            // The conversion must finish before flvtool2 runs, because that step works on the .flv
            // that ffmpeg writes.
            ConvertNow(arguments);

            // flvtool2 is run with -U on the converted .flv in the home folder.
            string arguments2 = " -U " + "\"" + destPath + "\\" + fileName.Remove(fileName.LastIndexOf(".")) + ".flv" + "\"";
            ConvertStreamNow(arguments2);

            return true;
        }

        /// <summary>
        /// Starts ffmpeg.exe from the control's folder with no window and no redirected output. It
        /// returns only after the process has exited, so the caller can use the output file next.
        /// </summary>
        private void ConvertNow(string cmd)
        {
            string exePath;

            exePath = Server.MapPath(this.TemplateSourceDirectory + "/" + "ffmpeg.exe");
            Process p1 = new Process();
            p1.StartInfo.FileName = exePath;
            p1.StartInfo.Arguments = cmd;
            p1.StartInfo.UseShellExecute = false;
            p1.StartInfo.CreateNoWindow = true;
            p1.StartInfo.RedirectStandardOutput = false;
            p1.Start();

            //try to avoid file_locked issues
            while (!p1.HasExited)
            { }
            
            // Close frees the Process object's resources; the program itself has already exited by
            // this point.
            p1.Close();
        }

        /// <summary>
        /// Runs flvtool2.exe from the control's folder in the same way as ConvertNow, returning
        /// only after the process has exited.
        /// </summary>
        private void ConvertStreamNow(string cmd)
        {
            string exePath;

            exePath = Server.MapPath(this.TemplateSourceDirectory + "/" + "flvtool2.exe");
            Process p2 = new Process();
            p2.StartInfo.FileName = exePath;
            p2.StartInfo.Arguments = cmd;
            p2.StartInfo.UseShellExecute = false;
            p2.StartInfo.CreateNoWindow = true;
            p2.StartInfo.RedirectStandardOutput = false;
            p2.Start();
            //try to avoid file_locked issues
            
            while (!p2.HasExited)
            { }

            p2.Close();
        }
    
        /// <summary>
        /// Checks that the video file and the video name are provided
        /// </summary>
        private string validateVideo()
        {
            // Returns an empty string when both checks pass, otherwise one or two '<li>' items
            // that the caller puts into ulError. A source shorter than 8 characters, such as an
            // empty one or a bare 'FileID=', counts as missing.
            string errMessage = string.Empty;
            if (txtVideoSource.Url.Length < 8)
                errMessage = "<li>Please provide the video file.</li>";
            if (txtVideoName.Text.Trim() == string.Empty)
                errMessage += "<li>Please provide the video name.</li>";
            return errMessage;
        }
        #endregion

    }
}
