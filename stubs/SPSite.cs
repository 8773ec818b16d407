// Stand-in for the SharePoint host's object model (SharePoint can't be had here; see README):
// the one site of the current HTTP request, its root web and its user.
using System;
using System.Collections.Generic;
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        public static SPContext Current
        {
            get { return new SPContext(); }
        }

        public SPSite Site
        {
            get { return new SPSite(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority)); }
        }

        public SPWeb Web
        {
            get { return Site.OpenWeb(); }
        }
    }

    public class SPSite : IDisposable
    {
        public SPSite(string url)
        {
            Url = url.TrimEnd('/');
        }

        public string Url { get; private set; }

        public IEnumerable<SPWeb> AllWebs
        {
            get { return new[] { OpenWeb() }; }
        }

        public SPWeb OpenWeb()
        {
            return new SPWeb(Url);
        }

        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        // The site's lists and users live in memory as long as the server runs.
        static readonly SPListCollection lists = new SPListCollection();
        static readonly SPUserCollection users = new SPUserCollection { new SPUser { ID = 1 } };

        internal SPWeb(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public string Name
        {
            get { return ""; }
        }

        public bool AllowUnsafeUpdates { get; set; }

        public SPListCollection Lists
        {
            get { return lists; }
        }

        public SPUserCollection SiteUsers
        {
            get { return users; }
        }

        public SPUser CurrentUser
        {
            get { return users[0]; }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    public class SPUser
    {
        public int ID { get; set; }
    }

    public class SPUserCollection : List<SPUser>
    {
        public SPUser GetByID(int id)
        {
            return Find(user => user.ID == id);
        }
    }
}
