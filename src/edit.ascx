<%@ Control Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Modules.eldaRen.EditeldaRen" %>
<%@ Register TagPrefix="dnn" Namespace="DotNetNuke.UI.UserControls" Assembly="DotNetNuke" %>
<div id="pnlOptions" runat="server">
<table cellspacing="2" cellpadding="2">
    <tr>
        <td><dnn:LabelControl ID="plUploadVideo" runat="server" Text="Upload video:" /></td>
        <td><asp:FileUpload ID="txtFileUpload" runat="server" /> <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plVideoSource" runat="server" Text="Video file:" /></td>
        <td><dnn:UrlControl ID="txtVideoSource" runat="server" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plSelectHd" runat="server" Text="HD video:" /></td>
        <td><input type="checkbox" id="chkSelHd" runat="server" onclick="document.getElementById(this.id.replace('chkSelHd', 'trShowHd')).style.display = this.checked ? '' : 'none';" /></td>
    </tr>
    <tr id="trShowHd" runat="server">
        <td><dnn:LabelControl ID="plHDVideoSource" runat="server" Text="HD video file:" /></td>
        <td><dnn:UrlControl ID="txtHDVideoSource" runat="server" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plVideoName" runat="server" Text="Video name:" /></td>
        <td><asp:TextBox ID="txtVideoName" runat="server" Columns="50" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plTags" runat="server" Text="Tags (separated by ;):" /></td>
        <td><asp:TextBox ID="txtTags" runat="server" Columns="50" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plVideoDescription" runat="server" Text="Description:" /></td>
        <td><dnn:TextEditor ID="txtVideoDesc" runat="server" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plWidth" runat="server" Text="Width:" /></td>
        <td><asp:TextBox ID="txtWidth" runat="server" Columns="6" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plHeight" runat="server" Text="Height:" /></td>
        <td><asp:TextBox ID="txtHeight" runat="server" Columns="6" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plAutoThumbnail" runat="server" Text="Automatic thumbnail:" /></td>
        <td><input type="checkbox" id="chkAutoThumbnail" runat="server" onclick="document.getElementById(this.id.replace('chkAutoThumbnail', 'trThumbnail')).style.display = this.checked ? 'none' : '';" /></td>
    </tr>
    <tr id="trThumbnail" runat="server">
        <td><dnn:LabelControl ID="plThumbnail" runat="server" Text="Thumbnail:" /><asp:HiddenField ID="HiddenField1" runat="server" /></td>
        <td><dnn:UrlControl ID="txtThumbnail" runat="server" /><asp:HiddenField ID="oldThumbnailUrl" runat="server" /></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plAutoStart" runat="server" Text="Auto play:" /></td>
        <td><asp:DropDownList ID="cboAutoStart" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plRepeat" runat="server" Text="Repeat:" /></td>
        <td><asp:DropDownList ID="cboRepeat" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plBuffering" runat="server" Text="Auto buffering:" /></td>
        <td><asp:DropDownList ID="cboBuffering" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plStreaming" runat="server" Text="Pseudo-streaming:" /></td>
        <td><asp:DropDownList ID="cboStreaming" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plMute" runat="server" Text="Mute button:" /></td>
        <td><asp:DropDownList ID="cboMute" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plFullScreen" runat="server" Text="Full screen button:" /></td>
        <td><asp:DropDownList ID="cboFullScreen" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
    <tr>
        <td><dnn:LabelControl ID="plControlBarHide" runat="server" Text="Hide control bar:" /></td>
        <td><asp:DropDownList ID="cboAutoHide" runat="server"><asp:ListItem Value="" /><asp:ListItem Value="true" /><asp:ListItem Value="false" /></asp:DropDownList></td>
    </tr>
</table>
</div>
<ul id="ulError" runat="server" class="NormalRed"></ul>
<p>
    <asp:LinkButton ID="cmdSave" runat="server" Text="Update" OnClick="cmdSave_Click" />
    <asp:LinkButton ID="cmdCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="cmdCancel_Click" />
</p>
