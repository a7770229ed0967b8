<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Xml.Linq" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules.Actions" %>
<%@ Import Namespace="DotNetNuke.Entities.Users" %>
<%@ Import Namespace="DotNetNuke.Services.Search" %>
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

        ModuleInfo moduleInfo = new ModuleInfo { ModuleID = 1, TabID = 1, PortalID = 0 };
        XDocument manifest = XDocument.Load(Server.MapPath(Manifest));
        string key = Request.QueryString["ctl"] ?? "";
        if (key == "Search")
        {
            // As the search indexer does: the business controller that the manifest names, called with the module.
            string controllerClass = (string)manifest.Descendants("businessControllerClass").First();
            ISearchable controller = (ISearchable)Activator.CreateInstance(Type.GetType(controllerClass, true));
            foreach (SearchItemInfo item in controller.GetSearchItems(moduleInfo))
                ModulePane.Controls.Add(new LiteralControl("<h3>" + Server.HtmlEncode(item.Title) + "</h3><p>" + Server.HtmlEncode(item.Description) + "</p><p>" + item.PubDate + "</p><pre>" + Server.HtmlEncode(item.Content) + "</pre>"));
            return;
        }

        // The control that ?ctl= names through the module's manifest, the view when none.
        XElement control = manifest.Descendants("moduleControl").First(c => (string)c.Element("controlKey") == key);
        string controlSrc = (string)control.Element("controlSrc");
        PortalModuleBase module = (PortalModuleBase)LoadControl("~/" + controlSrc);
        module.ModuleConfiguration = moduleInfo;
        module.ID = Path.GetFileName(controlSrc);
        ModulePane.Controls.Add(module);

        // The module's actions, as links for editors (administrators and super users).
        UserInfo editor = UserController.GetCurrentUserInfo();
        IActionable actionable = module as IActionable;
        if (actionable != null && (editor.IsSuperUser || editor.IsInRole(module.PortalSettings.AdministratorRoleName)))
        {
            foreach (ModuleAction action in actionable.ModuleActions)
            {
                ActionMenu.Controls.Add(new HyperLink { Text = action.Title, NavigateUrl = action.Url });
                ActionMenu.Controls.Add(new LiteralControl(" "));
            }
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>eldaRen</title></head>
<body>
    <form id="Form" runat="server">
        <asp:ScriptManager ID="ScriptManager" runat="server" />
        <asp:PlaceHolder ID="ActionMenu" runat="server" />
        <asp:PlaceHolder ID="ModulePane" runat="server" />
    </form>
</body>
</html>
