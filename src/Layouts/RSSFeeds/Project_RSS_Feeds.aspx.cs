/*
 * A SharePoint layouts application page that holds one user control reference and does no work
 * when it loads.
 */
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace RSSFeeds.Layouts.RSSFeeds
{
    public class Project_RSS_Feeds : LayoutsPageBase
    {
        /// <summary>
        /// It is protected so ASP.NET can bind it to a markup control with the same ID.
        /// </summary>
        protected UserControl UserControlucProjectrss;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
