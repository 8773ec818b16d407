<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" CodeBehind="My_RSS_Feeds.aspx.cs" Inherits="RSSFeeds.Layouts.My_RSS_Feeds" %>
<%@ Register TagPrefix="uc" TagName="RSSFeeds" Src="~/_CONTROLTEMPLATES/RSSFeeds/RSS Feeds/RSS FeedsUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <uc:RSSFeeds ID="UserControlMyRSSFeed" runat="server" />
</asp:Content>
