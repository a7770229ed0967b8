<%@ Control Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Modules.eldaRen.EditmfsVideoRating" %>
<%@ Register TagPrefix="dnn" Namespace="DotNetNuke.UI.UserControls" Assembly="DotNetNuke" %>
<table cellspacing="2" cellpadding="2">
    <tr>
        <td><dnn:LabelControl ID="plViewRatePermissions" runat="server" Text="Roles that may view ratings:" /></td>
        <td><asp:CheckBoxList ID="chkViewRolesList" runat="server" DataTextField="RoleName" DataValueField="RoleID" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plAddRatePermissions" runat="server" Text="Roles that may rate:" /></td>
        <td><asp:CheckBoxList ID="chkAddRolesList" runat="server" DataTextField="RoleName" DataValueField="RoleID" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plClearAllRating" runat="server" Text="Clear all ratings:" /></td>
        <td><asp:LinkButton ID="lbnClearRating" runat="server" OnClick="lbnClearRating_Click" /></td>
    </tr>
</table>
<p>
    <asp:LinkButton ID="cmdSave" runat="server" Text="Update" OnClick="cmdSave_Click" />
    <asp:LinkButton ID="cmdCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="cmdCancel_Click" />
</p>
