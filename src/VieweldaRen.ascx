<%@ Control Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Modules.eldaRen.VieweldaRen" %>
<%@ Register TagPrefix="ajax" Namespace="AjaxControlToolkit" Assembly="AjaxControlToolkit" %>
<table id="Table1" runat="server" cellspacing="2" cellpadding="2">
    <tr>
        <td colspan="2">
            <input type="button" id="btnHdFlag" runat="server" visible="false" onclick="var player = flowplayer(0); player.play(player.getPlaylist().length - 1);" />
            <div id="divVideo" runat="server"></div>
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:Label ID="lblVideoDesc" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:UpdatePanel ID="updError" runat="server"><ContentTemplate><asp:Label ID="lblError" runat="server" CssClass="NormalRed" /></ContentTemplate></asp:UpdatePanel>
        </td>
    </tr>
    <tr id="trViewRate" runat="server">
        <td><asp:Label ID="lblAvgVideoRating" runat="server" /></td>
        <td><asp:UpdatePanel ID="updRates" runat="server"><ContentTemplate><asp:Panel ID="pnlStar" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
    </tr>
    <tr id="trViewRateCount" runat="server">
        <td><asp:Label ID="lblTotVotes" runat="server" /></td>
        <td><asp:UpdatePanel ID="updVotes" runat="server"><ContentTemplate><asp:Label ID="lblVotesCount" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
    </tr>
    <tr id="trGiveRate" runat="server">
        <td colspan="2">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <asp:Label ID="lblGiveRate" runat="server" Text="Rate this video:" />
                    <ajax:Rating ID="ratVideo" runat="server" MaxRating="5" EmptyStarCssClass="emptyRatingStar" FilledStarCssClass="filledRatingStar" OnChanged="ratVideo_Changed" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </td>
    </tr>
</table>
<table id="Table2" runat="server" cellspacing="2" cellpadding="2">
    <tr>
        <td>
            <asp:UpdatePanel ID="updDisplayComments" runat="server">
                <ContentTemplate><textarea id="txtComments" runat="server" rows="4" cols="60">Add Comments...</textarea></ContentTemplate>
            </asp:UpdatePanel>
        </td>
    </tr>
    <tr id="trCommentBox" runat="server">
        <td>
            <asp:UpdatePanel ID="updMaxLength" runat="server">
                <ContentTemplate>
                    <input type="text" id="commentsMaxLength" runat="server" value="500" size="3" readonly="readonly" /> characters left
                    <asp:Button ID="btnPostComment" runat="server" Text="Post Comment" OnClick="btnPostComment_Click" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </td>
    </tr>
    <tr>
        <td>
            <asp:UpdatePanel ID="updComments" runat="server">
                <ContentTemplate>
                    <asp:GridView ID="grdComments" runat="server" AutoGenerateColumns="false" AllowPaging="true" DataKeyNames="ID" GridLines="None"
                        OnPageIndexChanging="grdComments_PageIndexChanging" OnRowCreated="grdComments_onRowCreated">
                        <Columns>
                            <asp:BoundField DataField="ID" HeaderText="No." />
                            <asp:BoundField DataField="UserName" HeaderText="User" />
                            <asp:BoundField DataField="EmailID" HeaderText="Email" />
                            <asp:BoundField DataField="Comments" HeaderText="Comment" />
                            <asp:BoundField DataField="PostedDate" HeaderText="Posted" />
                            <asp:CommandField ShowDeleteButton="true" HeaderText="Action" />
                        </Columns>
                    </asp:GridView>
                </ContentTemplate>
            </asp:UpdatePanel>
        </td>
    </tr>
</table>
