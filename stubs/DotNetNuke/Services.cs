// Stand-in for the DNN host (DotNetNuke.dll): a plain replacement of the members the module calls, not DNN itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;

namespace DotNetNuke.Services.Exceptions
{
    public class Exceptions
    {
        /// <summary>Shows the error in the module and writes it to the server's output; a redirect's ThreadAbortException passes.</summary>
        public static void ProcessModuleLoadException(Control ctrl, Exception exc)
        {
            if (exc is ThreadAbortException)
                return;
            Console.Error.WriteLine(exc);
            ctrl.Controls.Add(new LiteralControl("<div class=\"NormalRed\">" + HttpUtility.HtmlEncode(exc.Message) + "</div>"));
        }
    }
}

namespace DotNetNuke.Services.Localization
{
    public class Localization
    {
        /// <summary>The key's value in resourceFile + ".resx", or null.</summary>
        public static string GetString(string key, string resourceFile)
        {
            // Reads only the neutral .resx, loaded afresh on each call, with no culture-specific
            // file or cache as in DNN.
            string path = HttpContext.Current.Server.MapPath(resourceFile + ".resx");
            if (!File.Exists(path))
                return null;
            XElement data = XDocument.Load(path).Root.Elements("data").FirstOrDefault(d => (string)d.Attribute("name") == key);
            return data == null ? null : (string)data.Element("value");
        }
    }
}

namespace DotNetNuke.Services.Search
{
    public interface ISearchable
    {
        SearchItemInfoCollection GetSearchItems(ModuleInfo ModInfo);
    }

    public class SearchItemInfo
    {
        public SearchItemInfo(string title, string description, int author, DateTime pubDate, int moduleId, string searchKey, string content, string guid, int image)
        {
            Title = title;
            Description = description;
            Author = author;
            PubDate = pubDate;
            ModuleId = moduleId;
            SearchKey = searchKey;
            Content = content;
            GUID = guid;
            ImageFileId = image;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public int Author { get; set; }
        public DateTime PubDate { get; set; }
        public int ModuleId { get; set; }
        public string SearchKey { get; set; }
        public string Content { get; set; }
        public string GUID { get; set; }
        public int ImageFileId { get; set; }
    }

    public class SearchItemInfoCollection : List<SearchItemInfo>
    {
    }
}

namespace DotNetNuke.Services.Mail
{
    public class Mail
    {
        /// <summary>Sends through the SMTP server "host:port"; returns "" or the error's message. The module passes no bcc, attachment or body type.</summary>
        public static string SendMail(string mailFrom, string mailTo, string bcc, string subject, string body, string attachment, string bodyType, string smtpServer, string smtpAuthentication, string smtpUsername, string smtpPassword)
        {
            try
            {
                string[] server = smtpServer.Split(':');
                SmtpClient client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25);
                // Only "1" sets credentials in this stub; DNN also takes "2" to sign in with the
                // process's Windows credentials.
                if (smtpAuthentication == "1")
                    client.Credentials = new NetworkCredential(smtpUsername, smtpPassword);
                using (MailMessage message = new MailMessage(mailFrom, mailTo, subject, body))
                    client.Send(message);
                return "";
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
        }
    }
}

namespace DotNetNuke.Services.FileSystem
{
    public class FileInfo
    {
        public int FileId { get; set; }
        public string Folder { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>The files in the portal's home directory; a file's id comes from its name alone, so adding a file changes no other id.</summary>
    public class FileController
    {
        public FileInfo GetFileById(int fileId, int portalId)
        {
            return GetFiles(portalId).Find(file => file.FileId == fileId);
        }

        /// <summary>
        /// portalId is ignored, and the list comes from the files straight in the one home
        /// directory, not from DNN's file table.
        /// </summary>
        public List<FileInfo> GetFiles(int portalId)
        {
            string home = HttpContext.Current.Server.MapPath(new PortalSettings().HomeDirectory);
            return Directory.GetFiles(home).Select(Path.GetFileName).OrderBy(name => name)
                .Select(name => new FileInfo { FileId = name.Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) & int.MaxValue, Folder = "", FileName = name }).ToList();
        }
    }
}
