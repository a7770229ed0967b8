// Stand-in for AjaxControlToolkit's Rating: MaxRating stars, those up to CurrentRating filled; unless
// ReadOnly, clicking star n posts back (a partial post-back inside an UpdatePanel) and raises Changed.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// RatingEventArgs carries nothing in this stub, so a Changed handler has to read
    /// CurrentRating; the toolkit's RatingEventArgs carries the chosen value.
    /// </summary>
    public class RatingEventArgs : EventArgs
    {
    }

    public delegate void RatingEventHandler(object sender, RatingEventArgs e);

    public class Rating : WebControl, IPostBackEventHandler
    {
        public event RatingEventHandler Changed;

        public int MaxRating
        {
            get { return (int?)ViewState["MaxRating"] ?? 5; }
            set { ViewState["MaxRating"] = value; }
        }

        public int CurrentRating
        {
            get { return (int?)ViewState["CurrentRating"] ?? 0; }
            set { ViewState["CurrentRating"] = value; }
        }

        public bool ReadOnly
        {
            get { return (bool?)ViewState["ReadOnly"] ?? false; }
            set { ViewState["ReadOnly"] = value; }
        }

        public string FilledStarCssClass
        {
            get { return (string)ViewState["FilledStarCssClass"]; }
            set { ViewState["FilledStarCssClass"] = value; }
        }

        public string EmptyStarCssClass
        {
            get { return (string)ViewState["EmptyStarCssClass"]; }
            set { ViewState["EmptyStarCssClass"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int star = 1; star <= MaxRating; star++)
            {
                bool filled = star <= CurrentRating;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, filled ? FilledStarCssClass : EmptyStarCssClass);
                if (!ReadOnly)
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, star.ToString(), true));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(filled ? "&#9733;" : "&#9734;");
                writer.RenderEndTag();
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            if (ReadOnly)
                return;
            CurrentRating = int.Parse(eventArgument);
            if (Changed != null)
                Changed(this, new RatingEventArgs());
        }
    }
}
