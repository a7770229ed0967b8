<%@ Control Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Modules.eldaRen.EditmfsVideoComments" %>
<%@ Register TagPrefix="dnn" Namespace="DotNetNuke.UI.UserControls" Assembly="DotNetNuke" %>
<table cellspacing="2" cellpadding="2">
    <tr>
        <td><dnn:LabelControl ID="plViewPermissions" runat="server" Text="Roles that may view comments:" /></td>
        <td><asp:CheckBoxList ID="chkViewRolesList" runat="server" DataTextField="RoleName" DataValueField="RoleID" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plAddPermissions" runat="server" Text="Roles that may add comments:" /></td>
        <td><asp:CheckBoxList ID="chkAddRolesList" runat="server" DataTextField="RoleName" DataValueField="RoleID" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plNoOfComments" runat="server" Text="Comments a page:" /></td>
        <td><input type="text" id="txtNoOfComments" runat="server" size="4" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plSendEmail" runat="server" Text="Send email on a new comment:" /></td>
        <td><input type="checkbox" id="chkSendEmail" runat="server" /></td>
    </tr>
</table>
<p>
    <asp:LinkButton ID="cmdSave" runat="server" Text="Update" OnClick="cmdSave_Click" />
    <asp:LinkButton ID="cmdCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="cmdCancel_Click" />
</p>
