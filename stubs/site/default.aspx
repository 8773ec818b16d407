<%-- Stand-in for the SharePoint host's home page (see README): a web part page holding the RSS_Feeds web part. --%>
<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="WebPartPages" Namespace="Microsoft.SharePoint.WebPartPages" Assembly="Microsoft.SharePoint" %>
<%@ Register TagPrefix="RSSFeeds" Namespace="RSSFeeds.RSS_Feeds" Assembly="RSSFeeds" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <WebPartPages:WebPartZone ID="Main" runat="server">
        <RSSFeeds:RSS_Feeds ID="RSS_Feeds" runat="server" />
    </WebPartPages:WebPartZone>
</asp:Content>
