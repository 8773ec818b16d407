namespace RSSFeeds.Layouts
{
    public partial class My_RSS_Feeds
    {
        protected global::System.Web.UI.UserControl UserControlMyRSSFeed;
    }
}
