/*
 * Layouts page whose empty load handler leaves all behavior to its hosted user control.
 */
using System;
using System.Web.UI;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;

namespace RSSFeeds.Layouts
{
    public partial class My_RSS_Feeds : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
