namespace RSSFeeds.RSS_Feeds
{
    public partial class RSS_FeedsUserControl
    {
        protected global::System.Web.UI.UpdatePanel upnlRssFeeds;

        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.TreeView tvRssFeeds;

        protected global::System.Web.UI.WebControls.LinkButton hlkAddLink;
    }
}
