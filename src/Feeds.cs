/*
 * Holds one parsed feed item: its title, link and description, plus the site address of the feed
 * it came from, as plain get/set properties over private fields; the RSS user control creates one
 * per item element and reads it back while building tree nodes.
 */
using System.Runtime;
using System.Web;
using System.Web.UI.WebControls;
using System.Linq.Expressions;


namespace RssFeeds
{
   public class Feeds
    {
        string _title;
        string _description;

        string _link;
        string _siteUrl; 
     

        public Feeds()
        {

        }

        

        public string title
        {
            get { return _title; }
            set { _title = value; }
           
        }

     
        

        public string description
        {
            get { return _description; }
            set { _description = value; }
            
        }
                
        
        
        public string link
        {
            get { return _link; }
            set { _link = value; }
            
        }

        public string siteURL
        {
            get { return _siteUrl; }
            set { _siteUrl = value; }

        }


       

    }
}
