/*
 * Rating settings page for the module, built like the comment settings page. On the first request
 * it localizes the clear-rating link and loads the portal's roles plus All Users (-1) and
 * Unauthenticated Users (-3) into two checkbox lists. It then ticks those whose IDs appear in the
 * stored rolesToRate and rolesToViewRate strings. Save writes the ticked IDs back as 'id;' strings
 * under those keys and returns to the page, while Cancel returns without writing. The clear-rating
 * link passes a rating object carrying only this ModuleId to the controller's ClearmfsVideoRating.
 */
namespace DotNetNuke.Modules.eldaRen
{
    using System;
    using System.Data;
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
    /// The Edit class is used to manage the rating settings of the module.
    /// </summary>
    public class EditmfsVideoRating : PortalModuleBase
    {
        #region Controls

        /// <summary>
        /// These protected fields are bound by ID to the controls in the matching .ascx markup, so
        /// renaming one needs the same change there.
        /// </summary>
        protected LabelControl plViewRatePermissions;
        protected CheckBoxList chkViewRolesList;
        protected LabelControl plAddRatePermissions;
        protected CheckBoxList chkAddRolesList;
        protected LabelControl plClearAllRating;
        protected LinkButton lbnClearRating;
        protected LinkButton cmdSave;
        protected LinkButton cmdCancel;

        #endregion

        private int ItemId = Null.NullInteger;

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding and ticking happen only on the first request; on a postback the lists
                // keep the user's ticks for cmdSave_Click to read.
                if (!Page.IsPostBack)
                {
                    if ((ModuleId > 0))
                    {
                        // The link text comes from the control's local resource file under the key
                        // lbnClearRating.Text.
                        lbnClearRating.Text = Localization.GetString("lbnClearRating.Text", this.LocalResourceFile);

                        //Section -Roles to be rendered
                        RoleController objRoles = new RoleController();
                        System.Collections.ArrayList arrRoles = objRoles.GetPortalRoles(PortalId);

                        // Two entries outside the portal role list are appended last, -1 for All
                        // Users and -3 for Unauthenticated Users, and these IDs are what get saved
                        // when they are ticked.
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
                        //Compartative select
                        string rolesToBeSelected = Convert.ToString(Settings["rolesToRate"]);
                        // Saved text ends with ';', so appending '0' turns the last split piece
                        // into 0 instead of an empty string: '3;-1;' becomes '3;-1;0' and splits
                        // into 3, -1 and 0.
                        rolesToBeSelected = rolesToBeSelected + "0";
                        string[] arrRolesSelect;

                        string matchValue = string.Empty;
                        if (rolesToBeSelected != null)
                        {
                            arrRolesSelect = rolesToBeSelected.Split(';');
                            // An item is ticked when its Value equals any stored piece. The break
                            // stops at the first match, and nothing is unticked here.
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
                        //Roles on rate view
                        chkViewRolesList.DataSource = arrRoles;
                        // The view list is bound to the same role list after the add list's ticks
                        // are set; each list keeps its own selection.
                        chkViewRolesList.DataBind();
                        string viewRolesToBeSelected = Convert.ToString(Settings["rolesToViewRate"]);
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
                    }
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
                //Save settings
                ModuleController objMod = new ModuleController();
                string itemValueID= "";
                // For ticks on roles 2 and -3 the result is '2;-3;'. With nothing ticked an empty
                // string is saved, which Page_Load turns into '0' on the next load.
                foreach (ListItem itemTmp in chkAddRolesList.Items)
                {
                    if (itemTmp.Selected)
                    {
                        itemValueID = itemValueID + itemTmp.Value + ";";
                    }
                }
                //View roles -Rate
                string itemValueViewID = "";
                foreach (ListItem itemTmp in chkViewRolesList.Items)
                {
                    if (itemTmp.Selected)
                    {
                        itemValueViewID = itemValueViewID + itemTmp.Value + ";";
                    }
                }

                // These keys must match the ones Page_Load reads, and the ';' format must stay the
                // same on both sides.
                objMod.UpdateModuleSetting(ModuleId, "rolesToRate", itemValueID);
                objMod.UpdateModuleSetting(ModuleId, "rolesToViewRate", itemValueViewID);
                // Both settings are written before this redirect, which ends the response.
                Response.Redirect(Globals.NavigateURL(TabId), true);
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// Clears through the controller, using only the module ID set on the entity. No redirect
        /// follows, so the postback renders this page again.
        /// </summary>
        protected void lbnClearRating_Click(object sender, EventArgs e)
        {
            try
            {
                DotNetNuke.Modules.eldaRen.Entity.zalnebexVideoRating_Entity objmfsVideoRating = new DotNetNuke.Modules.eldaRen.Entity.zalnebexVideoRating_Entity();
                DotNetNuke.Modules.eldaRen.Controller.eldaRen_Controller objeldaRen_Ctr = new DotNetNuke.Modules.eldaRen.Controller.eldaRen_Controller();
                objmfsVideoRating.ModuleId = this.ModuleId;
                objeldaRen_Ctr.ClearmfsVideoRating(objmfsVideoRating);
            }
            catch (Exception exc)
            {
                // A failure in the controller call is shown as a module load error instead of
                // breaking the page.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion
    }
}
