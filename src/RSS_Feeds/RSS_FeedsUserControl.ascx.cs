/*
 * Shows the entries of every feed listed in a SharePoint list named RSS Feeds as a collapsible
 * tree. On the first request, RssFeedsList makes sure the list and its URL field exist, then
 * PopulateTreeViewControl reads the rows through GetRssFeeds, downloads and parses each feed, and
 * adds one root node per feed, one child per item and one description node under each child. Later
 * postbacks rebuild nothing and rely on the tree's view state, with TraverseTreeView reselecting
 * the item node whose value is held in ViewState under SelNode. GetNavigableUrl, UpdateDescription
 * and the sanitizer shape the text and links placed in nodes.
 */
using System;
using System.Web.UI;
using System.IO;
using System.ComponentModel;
using System.Web; 
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint; 
using System.Linq;
using System.Collections.Generic;
using System.Xml; 
using System.Data;
using RssFeeds;
using Ganss.Xss;


namespace RSSFeeds.RSS_Feeds
{
    public partial class RSS_FeedsUserControl : UserControl
    {
 
        /// <summary>
        /// Setup and tree building run only on the first request, and RssFeedsList must come before
        /// PopulateTreeViewControl because the list that GetRssFeeds reads may not exist yet; on
        /// postbacks the nodes come back from view state instead.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

                if (!Page.IsPostBack)
                {
                    RssFeedsList();

                    // An empty SelNode means no item node is to be reselected; the checks below
                    // skip TraverseTreeView when the entry is null or empty.
                    ViewState["SelNode"] = "";
                    PopulateTreeViewControl();
                    
                    
                }


                
                
                
                TreeView tv = Page.Master.FindControl("tvRssFeeds") as TreeView;

                                  
                  
                    if (ViewState["SelNode"] != null)
                      {
                      if (ViewState["SelNode"].ToString() != "")
                      {
                          TraverseTreeView();  
                      }
                    }

        
        }
        
        
        /// <summary>
        /// Reads the RSS Feeds list into a table of string columns Id, Title, RssFeedUrl and
        /// RssFeedUrlDesc. Any exception, such as a missing list, is caught and the table is
        /// returned as built so far, which can have no columns and no rows; the caller treats zero
        /// rows as nothing to show.
        /// </summary>
        private DataTable GetRssFeeds()
        {
        

            DataTable rssFeedsDataTable = new DataTable();

            try
            {

            // The site and web are opened anew from the context URL and disposed by the using
            // blocks, leaving the context's own objects untouched.
            using( SPSite objSPsite = new SPSite( SPContext.Current.Web.Url))
            {
                using(SPWeb objSpWeb = objSPsite.OpenWeb())
                {
                    
                SPList list = objSpWeb.Lists["RSS Feeds"];
                SPListItemCollection listItemsCollection;
                

                SPQuery query=new SPQuery();
                // CAML ordering on Created, descending, so the most recently added feed comes
                // first in the table and therefore first in the tree.
                query.Query = "<OrderBy><FieldRef Name=\"Created\" Ascending=\"FALSE\"></FieldRef></OrderBy>";  
                   
                 listItemsCollection = list.GetItems(query);
                
               
                    rssFeedsDataTable.Columns.Add("Id", typeof(string));
                    rssFeedsDataTable.Columns.Add("Title", typeof(string));
                    rssFeedsDataTable.Columns.Add("RssFeedUrl", typeof(string));
                    rssFeedsDataTable.Columns.Add("RssFeedUrlDesc", typeof(string));

                    if (listItemsCollection.Count > 0)
                    {
                        for (int curItemCount = 0; curItemCount < listItemsCollection.Count; curItemCount++)
                        {
                            SPListItem curItem = listItemsCollection[curItemCount];
                                                    
                            DataRow dr = rssFeedsDataTable.NewRow(); 
                            dr["Id"] = curItem["ID"].ToString();
                             dr["Title"] = curItem["Title"].ToString();
                             // The stored URL field text is split by SPFieldUrlValue into an
                             // address and an optional description.
                             SPFieldUrlValue objUrlValue = new SPFieldUrlValue(curItem["URL"].ToString());
                             dr["RssFeedUrl"] = objUrlValue.Url ;
                             // A link with an empty description falls back to its address, so
                             // RssFeedUrlDesc always holds some text when Url does.
                             if (objUrlValue.Description == "")
                                 dr["RssFeedUrlDesc"] = objUrlValue.Url; 
                             else 
                             dr["RssFeedUrlDesc"] = objUrlValue.Description;                            
                             
                             rssFeedsDataTable.Rows.Add(dr);


                        }

                    }

                    
                }
            }

            
            }
            catch
            {
                
            }
            return  rssFeedsDataTable;
        
        }

        /// <summary>
        /// Builds the tree from GetRssFeeds rows. A feed that cannot be fetched or parsed is
        /// skipped by the per-feed catch and a failing item by the per-item catch, so one bad feed
        /// or entry does not stop the rest; an exception outside those leaves the tree as built so
        /// far.
        /// </summary>
        private void PopulateTreeViewControl()
        {
            try
            {
                // declaring local variables
                int count = 0;
                string title = string.Empty;
                TreeNode root = null;
                TreeNode child = null;
                HtmlSanitizer sanitizer = new HtmlSanitizer();
                DataTable rssFeedsDatatable = GetRssFeeds();

                // With no rows, whether the list is empty or could not be read, only the message
                // label is set and the tree stays empty.
                if (rssFeedsDatatable.Rows.Count > 0)
                {






                    #region MyRegion

                    

                    foreach (DataRow item in rssFeedsDatatable.Rows)
                    {
                        try
                        {
                            // Taking the Site URL
                            string siteUrl; 
                            

                            siteUrl = item["RssFeedUrl"].ToString();
                            string scheme = siteUrl.StartsWith("https://") ? "https://" : "http://";
                            siteUrl = siteUrl.Replace(scheme,"");
                            siteUrl = scheme +  siteUrl.Substring(0, siteUrl.IndexOf("/") + 1);


                            #region MyRegion


                            title = item["Title"].ToString();
                            
                            // Using element in this case will get the first element with name title from the feeds 
                          
                            // Load Xml Doc
                            XmlReaderSettings feedReaderSettings = new XmlReaderSettings();
                            // DTDs are parsed, with text from entity expansion capped at
                            // MaxCharactersFromEntities, and whitespace-only nodes are dropped
                            // from the loaded document.
                            feedReaderSettings.DtdProcessing = DtdProcessing.Parse;
                            feedReaderSettings.MaxCharactersFromEntities = 10000000;
                            feedReaderSettings.IgnoreWhitespace = true;
                            feedReaderSettings.XmlResolver = null;
                            XDocument rssFeedsXmlDoc;
                            // Each feed is downloaded and parsed in turn during the page request,
                            // before the next list row is handled.
                            using (XmlReader feedReader = XmlReader.Create(item["RssFeedUrl"].ToString(), feedReaderSettings))
                            {
                                rssFeedsXmlDoc = XDocument.Load(feedReader);
                            }
                            
                            // Fetch the item nodes from RSS Doc
                            var rssFeedsDomainObject =
                                                 from feed in rssFeedsXmlDoc.Descendants("item")
                                                 // Sorting the nodes based on Publish dates
                                                 orderby ConvertDateTime(feed.Element("pubDate") != null ? feed.Element("pubDate").Value : string.Empty) descending
                                                 select new Feeds
                                                 {
                                                     // Item node has child nodes to Title, Link, Description and PubDate
                                                     title = feed.Element("title") != null ? feed.Element("title").Value : string.Empty,
                                                     link = feed.Element("link") != null ? feed.Element("link").Value : string.Empty,
                                                     description = feed.Element("description") != null ? feed.Element("description").Value : string.Empty,
                                                     siteURL = siteUrl
                                                 };


                            // Converting to List
                            List<Feeds> myMashup = rssFeedsDomainObject.ToList(); 


                            #endregion
                            // Reset for each feed so that its first item creates and adds a new
                            // root node, while later items of the same feed reuse that root.
                            string preTitle = string.Empty;

                            // Iterating through row of the Rss Feeds.
                            foreach (Feeds it in myMashup)
                            {
                                try
                                {
                                   


                                    // The item title is HTML-encoded, and the description has
                                    // relative image sources made absolute and is then run through
                                    // the sanitizer before becoming node text.
                                    string rssTitle = HttpUtility.HtmlEncode(it.title);
                                    string rssDescription = sanitizer.Sanitize(UpdateDescription(siteUrl, it.description.Trim()));
                                    // Item links pass through GetNavigableUrl, so a link it
                                    // rejects gives the node an empty NavigateUrl.
                                    string rssLink = GetNavigableUrl(it.link);

                                        
                                        // populating the Rss Feed Title as Root Node
                                    if (preTitle != title)
                                    {
                                        // Node values come from count: a root gets count plus
                                        // Title, such as 0Title for the first feed, its item node
                                        // the bare count, and the description node count plus
                                        // Desc, so TraverseTreeView can find an item node by its
                                        // plain number.
                                        root = new TreeNode(HttpUtility.HtmlEncode(title), count.ToString() + "Title");
                                        root.SelectAction = TreeNodeSelectAction.Select;
                                        root.NavigateUrl = GetNavigableUrl(item["RssFeedUrl"].ToString());
                                        root.Target = "_blank";

                                    }
                                        // Populating each item node title as the Child Node
                                        child = new TreeNode(rssTitle, count.ToString());
                                        child.SelectAction = TreeNodeSelectAction.Select;
                                        child.NavigateUrl = rssLink; 
                                        child.Target = "_blank";

                                        child.Collapse();

                                        root.ChildNodes.Add(child);  
                                    




                                    root.Collapse();

                                        if (preTitle != title) 
                                        {
                                            // Adding the root only on a feed's first item puts
                                            // each feed into the tree once, while its later items
                                            // still attach through ChildNodes.
                                            tvRssFeeds.Nodes.Add(root); 
                                        }




                                    // For each RSS Feeds Title will have Count number of Child Nodes.
                                    TreeNode rssDescriptionNode = new TreeNode(rssDescription, count.ToString() + "Desc");
                                    child.ChildNodes.Add(rssDescriptionNode);
                                    // Setting the action, by default it will display NavigateUrl which will open the page in new window
                                    // As a good practice i have disabled the click action to the Description
                                    rssDescriptionNode.SelectAction = TreeNodeSelectAction.None;

                                    

                                    preTitle = title;  

                                    // count is never reset between feeds, so item values stay
                                    // distinct across the whole tree; for two feeds of three
                                    // items, the second feed's items get 3, 4 and 5.
                                    count++; // Increasing the  count in the tree view hirarchy
                                }
                                catch
                                {

                                }
                            }
                        }
                        catch
                        {

                        }
                    }



                    #endregion

                    // Collapsing all the Rss Feeds nodes
                    child.CollapseAll();
                    // Collapsing all the Items nodes
                    root.CollapseAll();

                }
                else
                {

                    try
                    {

                    lblMessage.Text = "There are no items to show in this view.";
                    
                    }
                    catch
                    {
                        

                    }
                }
            }

            catch
            {
               
                    
                
            }
            
        }
        
        // For RSS Feeds Bases it doesnt work properly. As it does not store state of the treenode.
        // This method will help to get the node info and set to its selected state by TreeView     
        private void TraverseTreeView()
        { 
            TreeNode child;
            TreeNode child1;

            // Only the second level, the item nodes under each feed root, is searched, and every
            // one whose value equals SelNode is marked selected.
            for (int i = 0; i < tvRssFeeds.Nodes.Count; i++)
            {
                child = tvRssFeeds.Nodes[i];

                for (int j = 0; j < child.ChildNodes.Count; j++)
                {
                    child1 = child.ChildNodes[j];

                    if (child1.Value == ViewState["SelNode"].ToString()) 
                        child1.Selected = true;
                }
            }}

        /// <summary>
        /// This function will replace the source path from relative path to absoulte path. 
        /// </summary>
        /// <param name="siteUrl"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public string UpdateDescription(string siteUrl, string description)
        {
            // will only replace src="/ with "siteUrl + "/"
            return description.Replace("src=\"/", "src=\"" + siteUrl);
        }

        /// <summary>
        /// Returns the trimmed URL when it may be used as a link target and an empty string
        /// otherwise: null, empty or unparsable text, absolute URIs with a scheme other than http
        /// or https, and relative text with a colon before its first slash.
        /// </summary>
        private static string GetNavigableUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            string trimmed = url.Trim();
            Uri uri;
            if (!Uri.TryCreate(trimmed, UriKind.RelativeOrAbsolute, out uri))
                return string.Empty;

            if (uri.IsAbsoluteUri && uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return string.Empty;

            // The bound is the first slash's index, or the full length when there is no slash. For
            // foo:bar there is no slash, so the bound is 7 and the colon at 3 rejects it; for
            // /path?x=a:b the slash is at 0, so the colon at 9 passes.
            if (!uri.IsAbsoluteUri && trimmed.IndexOf(':') >= 0 && trimmed.IndexOf(':') < Math.Max(trimmed.IndexOf('/'), 0) + (trimmed.IndexOf('/') < 0 ? trimmed.Length : 0))
                return string.Empty;

            return trimmed;
        }

        /// <summary>
        /// Converts the time to specific date time format. 
        /// </summary>
        /// <param name="pubDate"></param>
        /// <returns></returns>
        public DateTime ConvertDateTime(string pubDate)
        {
            DateTime pubDateTime;
            

            // Text that DateTime.TryParse cannot read, including the empty string given for a
            // missing pubDate, gets a fixed early DateTime built from a tick count, which in the
            // descending sort places such items after the dated ones.
            if (DateTime.TryParse(pubDate, out pubDateTime))
                return pubDateTime;
            else
                return new DateTime(2000);


        }

        /// <summary>
        /// Makes sure the current web has an RSS Feeds list, creating a generic list when none has
        /// that exact title, and on the first run adds a required URL field and shows URL, Created
        /// By and Created in the default view, newest first. The URL field check makes the field
        /// and view setup happen only once; any failure is caught and ignored.
        /// </summary>
        private void RssFeedsList()
        {
          

            // Check If you already have the List
            try
            {

                bool listExists = SharepointManager.ListExists(SPContext.Current.Web, "RSS Feeds");
               

                if (listExists == false)
                {
                    SharepointManager.CreateNewList("RSS Feeds", "RSS Feeds List", SPListTemplateType.GenericList);
                    

                }


                using( SPSite objSPSite = new SPSite( SPContext.Current.Web.Url))
                    {
                    using(SPWeb objSPWeb  = objSPSite.OpenWeb())
                    {

                        // Lets the list and view updates below be saved during a plain GET
                        // request.
                        objSPWeb.AllowUnsafeUpdates = true;

                        SPList list = objSPWeb.Lists["RSS Feeds"];
                                                                        

                        list.OnQuickLaunch = true;



                        bool isField = list.Fields.ContainsField("URL");

                        

                        if ((list != null) && (!isField))
                        {

                            

                           // Add URL field to RSS Feeds List
                            list.Fields.Add("URL", SPFieldType.URL, true);
                            list.Update();



                            // The default view gets the new URL column plus creator and creation
                            // time, with the same newest-first order used by GetRssFeeds.
                            SPView spView = list.DefaultView;
                            // Binding  URL field SPView
                            spView.ViewFields.Add("URL");
                            spView.ViewFields.Add("Created By");
                            spView.ViewFields.Add("Created");
                            
                            spView.Query = "<OrderBy><FieldRef Name='Created' Ascending='FALSE' /></OrderBy>";
                            // Update SPView
                            spView.Update();
                        }
                        
                                               


                    }

                    }

                }
            
            catch
            {

               
            }
        
        }







        /// <summary>
        /// Sends the user to the RSS Feeds list's AllItems page under the site collection URL so
        /// feeds can be added there; Response.Redirect ends the current response.
        /// </summary>
        protected void hlkAddLink_Click(object sender, EventArgs e)
        {
            SPSite mySite = SPContext.Current.Site;       // Return the top level site of root web   
            string myUrl = mySite.Url;                    // Return the absolute url of root web     
            Response.Redirect(myUrl + "/Lists/RSS Feeds/AllItems.aspx"); 
        }
    }

    }
