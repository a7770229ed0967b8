// Stand-in for the DNN host (DotNetNuke.dll): plain versions of the controls the edit screens declare, not DNN's.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Services.FileSystem;

namespace DotNetNuke.UI.UserControls
{
    /// <summary>A field's caption.</summary>
    public class LabelControl : Label
    {
    }

    /// <summary>A link, or one of the portal's files (FileID=n).</summary>
    public class UrlControl : CompositeControl
    {
        private readonly TextBox link = new TextBox { ID = "link", Columns = 50 };
        private readonly DropDownList files = new DropDownList { ID = "file", EnableViewState = false };

        protected override void CreateChildControls()
        {
            files.Items.Add(new ListItem("", ""));
            foreach (FileInfo file in new FileController().GetFiles(0))
                files.Items.Add(new ListItem(file.FileName, "FileID=" + file.FileId));
            Controls.Add(link);
            Controls.Add(files);
        }

        /// <summary>The link when one is given, else the file chosen.</summary>
        public string Url
        {
            get
            {
                EnsureChildControls();
                return link.Text.Trim() != "" ? link.Text.Trim() : files.SelectedValue;
            }
            set
            {
                EnsureChildControls();
                bool isFile = value.StartsWith("FileID=");
                link.Text = isFile ? "" : value;
                files.ClearSelection();
                ListItem item = files.Items.FindByValue(isFile ? value : "");
                if (item != null)
                    item.Selected = true;
            }
        }
    }

    /// <summary>A multi-line box; like DNN's editor it hands its text out HTML-encoded.</summary>
    public class TextEditor : CompositeControl
    {
        private readonly TextBox box = new TextBox { ID = "text", TextMode = TextBoxMode.MultiLine, Rows = 6, Columns = 60 };

        protected override void CreateChildControls()
        {
            Controls.Add(box);
        }

        public string Text
        {
            get
            {
                EnsureChildControls();
                return HttpUtility.HtmlEncode(box.Text);
            }
            set
            {
                EnsureChildControls();
                box.Text = HttpUtility.HtmlDecode(value);
            }
        }
    }
}
