// Stand-in for the SharePoint host's web part zone (see README). Mono renders no WebPart and keeps
// the children a web part creates apart from its rendered controls, so the zone has each web part
// create its children, takes them into itself, and shows them in the web part's place.
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace Microsoft.SharePoint.WebPartPages
{
    public class WebPartZone : Control
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (WebPart part in Controls.OfType<WebPart>().ToList())
            {
                part.FindControl(string.Empty);
                int index = Controls.IndexOf(part);
                Controls.Remove(part);
                foreach (Control child in part.Controls.Cast<Control>().ToList())
                    Controls.AddAt(index++, child);
            }
        }
    }
}
