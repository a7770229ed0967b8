/*
 * Comment settings page for the module. On the first request it loads the portal's roles plus two
 * extra entries into an add list and a view list. It ticks the ones whose IDs appear in the stored
 * semicolon-separated settings, and fills the comment count and e-mail flag. Save joins the ticked
 * IDs back into 'id;' strings, writes them with the other two values under the same setting keys,
 * then returns to the page; Cancel returns without writing. Load and save share those keys and the
 * ';' format, so a change to one side needs the matching change to the other.
 */
namespace DotNetNuke.Modules.eldaRen
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Entities.Modules.Actions;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.Services.Localization;
    using DotNetNuke.Security.Roles;
    using Microsoft.ApplicationBlocks.Data;
    using DotNetNuke.Framework;

    using DotNetNuke.Common.Utilities;
    using DotNetNuke.Common;
    using DotNetNuke.UI.UserControls;
    /// <summary>
    /// The Edit class is used to manage the comment settings of the module.
    /// </summary>
    public class EditmfsVideoComments : PortalModuleBase
    {
        #region Controls

        /// <summary>
        /// These protected fields are bound by ID to the controls declared in the matching .ascx
        /// markup, so renaming one needs the same change there.
        /// </summary>
        protected LabelControl plViewPermissions;
        protected CheckBoxList chkViewRolesList;
        protected LabelControl plAddPermissions;
        protected CheckBoxList chkAddRolesList;
        protected LabelControl plNoOfComments;
        protected HtmlInputText txtNoOfComments;
        protected LabelControl plSendEmail;
        protected HtmlInputCheckBox chkSendEmail;
        protected LinkButton cmdSave;
        protected LinkButton cmdCancel;

        #endregion

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Roles are bound and ticked only on the first request; on a postback the lists
                // keep the user's ticks, which cmdSave_Click then reads.
                if (!Page.IsPostBack)
                {
                    if ((ModuleId > 0))
                    {
                        //Section -Roles to be rendered
                        RoleController objRoles = new RoleController();
                        System.Collections.ArrayList arrRoles = objRoles.GetPortalRoles(PortalId);

                        // Two entries that are not in the portal role list are appended last: -1
                        // for All Users and -3 for Unauthenticated Users. Their IDs are what end
                        // up in the saved settings.
                        RoleInfo objRoleInfo = new RoleInfo();
                        objRoleInfo.RoleName = "All Users";
                        objRoleInfo.RoleID = -1;
                        arrRoles.Add(objRoleInfo);

                        objRoleInfo = new RoleInfo();
                        objRoleInfo.RoleName = "Unauthenticated Users";
                        objRoleInfo.RoleID = -3;
                        arrRoles.Add(objRoleInfo);

                        chkAddRolesList.DataSource = arrRoles;
                        chkAddRolesList.DataBind();

                        chkViewRolesList.DataSource = arrRoles;
                        chkViewRolesList.DataBind();
                        //Compartative select
                        string rolesToBeSelected = Convert.ToString(Settings["rolesToAddComments"]);
                        // Saved text ends with ';', so appending '0' gives the last split piece
                        // the value 0 instead of an empty string: '1;-1;' becomes '1;-1;0' and
                        // splits into 1, -1 and 0.
                        rolesToBeSelected = rolesToBeSelected + "0";
                        string[] arrRolesSelect;

                        string matchValue = string.Empty;
                        if (rolesToBeSelected != null)
                        {
                            arrRolesSelect = rolesToBeSelected.Split(';');
                            // Each item is ticked if its Value equals any stored piece. The inner
                            // break stops at the first match, and items are never unticked here.
                            foreach (ListItem itemTmp in chkAddRolesList.Items)
                            {
                                matchValue = itemTmp.Value;
                                foreach (string roleTmp in arrRolesSelect)
                                {
                                    if (matchValue == roleTmp)
                                    {
                                        itemTmp.Selected = true;
                                        break;
                                    }
                                }
                            }
                        }
                        //Compartative select--end

                        //Roles on comment view
                        string viewRolesToBeSelected = Convert.ToString(Settings["rolesToViewComments"]);
                        viewRolesToBeSelected = viewRolesToBeSelected + "0";
                        if (viewRolesToBeSelected != null)
                        {
                            arrRolesSelect = viewRolesToBeSelected.Split(';');
                            matchValue = string.Empty;
                            foreach (ListItem itemTmp in chkViewRolesList.Items)
                            {
                                matchValue = itemTmp.Value;
                                foreach (string roleTmp in arrRolesSelect)
                                {
                                    if (matchValue == roleTmp)
                                    {
                                        itemTmp.Selected = true;
                                        break;
                                    }
                                }
                            }
                        }
                        //Number of comments which should be rendered
                        txtNoOfComments.Value = Convert.ToString(Settings["noOfComments"]);

                        //Is email to be sent
                        chkSendEmail.Checked = Convert.ToBoolean(Settings["sendEmail"]);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception while loading is shown as a module load error. This includes
                // Convert.ToBoolean meeting a stored sendEmail text other than True or False; a
                // missing setting arrives as null and simply gives false.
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
                //Save settings
                ModuleController objMod = new ModuleController();
                string itemValueID = "";
                // Builds 'id;' for each ticked item in list order, for example '1;-1;' when role 1
                // and All Users are ticked. With nothing ticked, the saved value is an empty
                // string.
                foreach (ListItem itemTmp in chkAddRolesList.Items)
                {
                    if (itemTmp.Selected)
                    {
                        itemValueID = itemValueID + itemTmp.Value + ";";
                    }
                }
                //View roles
                string itemValueViewID = "";
                foreach (ListItem itemTmp in chkViewRolesList.Items)
                {
                    if (itemTmp.Selected)
                    {
                        itemValueViewID = itemValueViewID + itemTmp.Value + ";";
                    }
                }

                // These keys and the ';' format must stay in step with what Page_Load reads back.
                // noOfComments is saved exactly as typed, with no numeric check.
                objMod.UpdateModuleSetting(ModuleId, "rolesToAddComments", itemValueID);
                objMod.UpdateModuleSetting(ModuleId, "rolesToViewComments", itemValueViewID);
                objMod.UpdateModuleSetting(ModuleId, "noOfComments", txtNoOfComments.Value);
                objMod.UpdateModuleSetting(ModuleId, "sendEmail", chkSendEmail.Checked.ToString());

                // All four settings are written before this redirect, which ends the response.
                Response.Redirect(Globals.NavigateURL(TabId), true);
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        #endregion

    }
}
