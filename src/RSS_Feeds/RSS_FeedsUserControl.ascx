<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RSS_FeedsUserControl.ascx.cs" Inherits="RSSFeeds.RSS_Feeds.RSS_FeedsUserControl" %>
<asp:UpdatePanel ID="upnlRssFeeds" runat="server">
    <ContentTemplate>
        <asp:Label ID="lblMessage" runat="server" />
        <asp:TreeView ID="tvRssFeeds" runat="server" />
        <asp:LinkButton ID="hlkAddLink" runat="server" Text="Add Link" OnClick="hlkAddLink_Click" />
    </ContentTemplate>
</asp:UpdatePanel>
