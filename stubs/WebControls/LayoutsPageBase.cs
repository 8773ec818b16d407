// Stand-in for the SharePoint host (see README): the base of its application pages, a plain Page.
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    public class LayoutsPageBase : Page
    {
    }
}
