// Stand-in for the DNN host (DotNetNuke.dll): a plain replacement of the members the module calls, not DNN itself.
using System;
using System.Collections;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Security
{
    public enum SecurityAccessLevel
    {
        Edit
    }

    public class PortalSecurity
    {
        /// <summary>Whether the signed-in user is in one of the roles, given by name and separated by ';'.</summary>
        public static bool IsInRoles(string roles)
        {
            UserInfo user = UserController.GetCurrentUserInfo();
            if (user.IsSuperUser)
                return true;
            foreach (string role in roles.Split(';'))
            {
                if (role == "All Users" || (role == "Unauthenticated Users" && user.UserID == -1) || (role != "" && user.IsInRole(role)))
                    return true;
            }
            return false;
        }
    }
}

namespace DotNetNuke.Security.Roles
{
    public class RoleInfo
    {
        public int RoleID { get; set; }
        public string RoleName { get; set; }
    }

    public class RoleController
    {
        private static readonly string[] portalRoles = { "Administrators", "Registered Users", "Subscribers" };

        public ArrayList GetPortalRoles(int portalId)
        {
            ArrayList roles = new ArrayList();
            for (int roleId = 0; roleId < portalRoles.Length; roleId++)
                roles.Add(new RoleInfo { RoleID = roleId, RoleName = portalRoles[roleId] });
            return roles;
        }

        public RoleInfo GetRole(int roleId, int portalId)
        {
            return roleId >= 0 && roleId < portalRoles.Length ? new RoleInfo { RoleID = roleId, RoleName = portalRoles[roleId] } : null;
        }
    }
}
