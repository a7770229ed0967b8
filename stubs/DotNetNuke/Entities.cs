// Stand-in for the DNN host (DotNetNuke.dll): a plain replacement of the members the module calls, not DNN itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.UI;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;

namespace DotNetNuke.Entities.Modules
{
    public class ModuleInfo
    {
        public int ModuleID { get; set; }
        public int TabID { get; set; }
        public int PortalID { get; set; }
    }

    public interface IActionable
    {
        Actions.ModuleActionCollection ModuleActions { get; }
    }

    /// <summary>The base of a module's controls: the host hands in ModuleConfiguration.</summary>
    public class PortalModuleBase : UserControl
    {
        private int _actionId;

        public ModuleInfo ModuleConfiguration { get; set; }
        public int ModuleId { get { return ModuleConfiguration == null ? Null.NullInteger : ModuleConfiguration.ModuleID; } }
        public int TabId { get { return ModuleConfiguration == null ? Null.NullInteger : ModuleConfiguration.TabID; } }
        public int PortalId { get { return ModuleConfiguration == null ? Null.NullInteger : ModuleConfiguration.PortalID; } }
        public Hashtable Settings { get { return new ModuleController().GetModuleSettings(ModuleId); } }
        public UserInfo UserInfo { get { return UserController.GetCurrentUserInfo(); } }
        public PortalSettings PortalSettings { get { return new PortalSettings(); } }
        public string LocalResourceFile { get { return TemplateSourceDirectory + "/App_LocalResources/" + ID; } }

        public string EditUrl(string controlKey)
        {
            // DNN's EditUrl also adds the module id to the link; this stub appends only ?ctl= to
            // the one page.
            return Globals.NavigateURL(TabId) + "?ctl=" + controlKey;
        }

        public int GetNextActionID()
        {
            return ++_actionId;
        }
    }

    /// <summary>Keeps each module's settings in memory.</summary>
    public class ModuleController
    {
        /// <summary>
        /// Settings live only in this static dictionary for the life of the process, while DNN
        /// keeps module settings in its database.
        /// </summary>
        private static readonly Dictionary<int, Hashtable> settings = new Dictionary<int, Hashtable>();

        public Hashtable GetModuleSettings(int moduleId)
        {
            lock (settings)
            {
                Hashtable moduleSettings;
                return settings.TryGetValue(moduleId, out moduleSettings) ? new Hashtable(moduleSettings) : new Hashtable();
            }
        }

        public void UpdateModuleSetting(int moduleId, string settingName, string settingValue)
        {
            lock (settings)
            {
                if (!settings.ContainsKey(moduleId))
                    settings[moduleId] = new Hashtable();
                settings[moduleId][settingName] = settingValue;
            }
        }
    }
}

namespace DotNetNuke.Entities.Modules.Actions
{
    public class ModuleActionType
    {
        public const string AddContent = "AddContent.Action";
    }

    public class ModuleAction
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public SecurityAccessLevel Secure { get; set; }
    }

    public class ModuleActionCollection : List<ModuleAction>
    {
        /// <summary>
        /// This stub keeps only the id, title, url and access level, and drops the command name and
        /// argument, icon, visible and new-window flags, all of which DNN's ModuleAction keeps.
        /// </summary>
        public void Add(int id, string title, string cmdName, string cmdArg, string icon, string url, bool useActionEvent, SecurityAccessLevel secure, bool visible, bool newWindow)
        {
            Add(new ModuleAction { ID = id, Title = title, Url = url, Secure = secure });
        }
    }
}

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        public int UserID { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public bool IsSuperUser { get; set; }
        public string[] Roles { get; set; }

        public bool IsInRole(string role)
        {
            return Array.IndexOf(Roles, role) >= 0;
        }
    }

    /// <summary>The sign-in stand-in: a fixed set of users, one of whom the host signs in per request.</summary>
    public class UserController
    {
        public static readonly UserInfo[] Users =
        {
            new UserInfo { UserID = 1, Username = "host", Email = "host@example.com", IsSuperUser = true, Roles = new string[0] },
            new UserInfo { UserID = 2, Username = "admin", Email = "admin@example.com", Roles = new[] { "Administrators", "Registered Users" } },
            new UserInfo { UserID = 3, Username = "user", Email = "user@example.com", Roles = new[] { "Registered Users" } },
        };

        public static void SignIn(string userName)
        {
            HttpContext.Current.Items["UserInfo"] = Array.Find(Users, user => user.Username == userName);
        }

        public static UserInfo GetCurrentUserInfo()
        {
            HttpContext context = HttpContext.Current;
            return (context == null ? null : context.Items["UserInfo"] as UserInfo) ?? new UserInfo { UserID = -1, Roles = new string[0] };
        }
    }
}

namespace DotNetNuke.Entities.Portals
{
    public class PortalSettings
    {
        public string Email { get { return ConfigurationManager.AppSettings["PortalEmail"]; } }
        public string AdministratorRoleName { get { return "Administrators"; } }
        public string HomeDirectory { get { return VirtualPathUtility.ToAbsolute("~/Portals/0/"); } }
    }
}

namespace DotNetNuke.Entities.Host
{
    public class HostSettings
    {
        public static string GetHostSetting(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }
    }
}
