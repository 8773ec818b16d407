using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebPartPages;
namespace RSSFeeds.RSS_Feeds
{
    /// <summary>
    /// Hidden from the Visual Studio toolbox. The part is added through its project item instead.
    /// </summary>
    [ToolboxItemAttribute(false)]
    public class RSS_Feeds : System.Web.UI.WebControls.WebParts.WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/RSSFeeds/RSS Feeds/RSS FeedsUserControl.ascx";

        protected override void CreateChildControls()
        {
            // LoadControl resolves this virtual path at runtime, so the user control must be
            // deployed at exactly that location.
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}
