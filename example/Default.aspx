<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Xml.Linq" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules" %>
<%@ Import Namespace="DotNetNuke.Entities.Users" %>
<script runat="server">
    // Does the DNN host's part for one module (ModuleID 1 on TabID 1 of portal 0) and no more.
    private const string Manifest = "~/DesktopModules/jalneVo/eldaRen.dnn";

    protected void Page_Init(object sender, EventArgs e)
    {
        // ?user=NAME signs in one of the stand-in's users and keeps them signed in; ?user= signs out.
        string user = Request.QueryString["user"];
        if (user != null)
            Response.Cookies.Add(new HttpCookie("user", user));
        else if (Request.Cookies["user"] != null)
            user = Request.Cookies["user"].Value;
        UserController.SignIn(user);

        // The control that ?ctl= names through the module's manifest, the view when none.
        string key = Request.QueryString["ctl"] ?? "";
        XElement control = XDocument.Load(Server.MapPath(Manifest)).Descendants("moduleControl").First(c => (string)c.Element("controlKey") == key);
        string controlSrc = (string)control.Element("controlSrc");
        PortalModuleBase module = (PortalModuleBase)LoadControl("~/" + controlSrc);
        module.ModuleConfiguration = new ModuleInfo { ModuleID = 1, TabID = 1, PortalID = 0 };
        module.ID = Path.GetFileName(controlSrc);
        ModulePane.Controls.Add(module);
    }
</script>
<!DOCTYPE html>
<html>
<head><title>eldaRen</title></head>
<body>
    <form id="Form" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:PlaceHolder ID="ModulePane" runat="server" />
    </form>
</body>
</html>
