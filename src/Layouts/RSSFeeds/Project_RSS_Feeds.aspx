<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" CodeBehind="Project_RSS_Feeds.aspx.cs" Inherits="RSSFeeds.Layouts.RSSFeeds.Project_RSS_Feeds" %>
<%@ Register TagPrefix="uc" TagName="RSSFeeds" Src="~/_CONTROLTEMPLATES/RSSFeeds/RSS Feeds/RSS FeedsUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <uc:RSSFeeds ID="UserControlucProjectrss" runat="server" />
</asp:Content>
