using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace DotNetNuke.Modules.eldaRen.Tests
{
    /// <summary>A browser on the example site that ./run.sh test starts: gets pages and posts them back with their hidden fields.</summary>
    public class Site
    {
        private static readonly string BaseUrl = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8090/";
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };

        private ByteArrayContent upload;
        private string uploadName;

        public string Page { get; private set; }
        public string Url { get; private set; }

        /// <summary>Signs in the stand-in's user (null: anonymous) and opens the control that ctl names.</summary>
        public Site(string user, string ctl = null)
        {
            Get("Default.aspx?user=" + user + (ctl == null ? "" : "&ctl=" + ctl));
        }

        public string Get(string path)
        {
            return Read(client.GetAsync(path).Result);
        }

        public byte[] Download(string path)
        {
            return client.GetByteArrayAsync(path).Result;
        }

        /// <summary>Posts the current page back as a browser does, with the event target and the fields given as name, value pairs;
        /// with a field __ASYNCPOST, as the UpdatePanel's partial post-back.</summary>
        public string Post(string eventTarget, params string[] fields)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Match hidden in Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                values[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            values["__EVENTTARGET"] = eventTarget;
            for (int i = 0; i + 1 < fields.Length; i += 2)
                values[fields[i]] = fields[i + 1];
            foreach (KeyValuePair<string, string> value in values)
                form.Add(new StringContent(value.Value), value.Key);
            if (upload != null)
                form.Add(upload, "edit.ascx$txtFileUpload", uploadName);
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Url) { Content = form };
            if (values.ContainsKey("__ASYNCPOST"))
                request.Headers.Add("X-MicrosoftAjax", "Delta=true");
            return Read(client.SendAsync(request).Result);
        }

        /// <summary>Uploads a file with the edit screen's Upload button.</summary>
        public string Upload(string fileName, byte[] content)
        {
            upload = new ByteArrayContent(content);
            uploadName = fileName;
            try
            {
                return Post("", "edit.ascx$btnUpload", "Upload");
            }
            finally
            {
                upload = null;
            }
        }

        private string Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri.ToString();
            Page = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + " " + Url + "\n" + Page);
            return Page;
        }

        /// <summary>Saves a settings screen (ctl, the control's file name) as an administrator; fields are (name without prefix, value) pairs.</summary>
        public static Site Save(string ctl, string control, params string[] fields)
        {
            Site admin = new Site("admin", ctl);
            string[] named = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
                named[i] = i % 2 == 0 ? control + "$" + fields[i] : fields[i];
            admin.Post(control + "$cmdSave", named);
            return admin;
        }

        public static Site SaveVideo(params string[] fields)
        {
            return Save("EditVideoModule", "edit.ascx", fields);
        }
    }
}
