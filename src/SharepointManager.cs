using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint;
using System.Security.Permissions;

namespace RSSFeeds
{
   public class SharepointManager 
    {
        #region Web Methods

        /// <summary>
        /// Returns current site object
        /// </summary>
        /// <returns></returns>
        public static SPWeb GetCurrentWeb()
        {
            // Get Site reference
            SPSite oSite = SPContext.Current.Site;

            //Get current web
            SPWeb oWeb = oSite.OpenWeb();
            // The caller owns the returned web and must dispose it. It already allows unsafe
            // updates.
            oWeb.AllowUnsafeUpdates = true;
            return oWeb;
        }




        #endregion

        #region List Methods

        /// <summary>
        /// Creates new list
        /// </summary>
        /// <param name="listName"></param>
        /// <param name="listDescription"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Guid CreateNewList(string listName, string listDescription, SPListTemplateType type)
        {
            // Any failure returns Guid.Empty, and the error itself is not reported.
            Guid result = Guid.Empty;
            try
            {
                using (SPWeb oWeb = GetCurrentWeb())
                    result = oWeb.Lists.Add(listName, listDescription, type);
            }
            catch
            { 
            }

            return result;
        }

        /// <summary>
        /// Returns list
        /// </summary>
        /// <param name="listName"></param>
        /// <returns></returns>
        public static SPList GetList(string listName)
        {
            // Null when the list is not found or the lookup throws.
            SPList list = null;

            try
            {
                using (SPWeb web = GetCurrentWeb())
                    list = web.Lists[listName];
            }
            catch
            { 
            
            }
            return list;
        }
                

        /// <summary>
        /// Add new field in exisiting list
        /// </summary>
        /// <param name="listName"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool ManageList(string listName, SPField field)
        {
            // True only when the field was added by this call.
            bool result = false;                       

            SPList list = GetList(listName);
          if (list != null && list.Fields.GetField(field.InternalName) == null)
                {
                    list.Fields.Add(field);
                    result = true;
                }


            return result;
        }
        #endregion

        #region Item Methods

        /// <summary>
        /// Returns item
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="listName"></param>
        /// <returns></returns>
        public static SPListItem GetListItem(int itemId, string listName)
        {
            // Null only when the list cannot be found.
            SPList sList = GetList(listName);
            if (sList != null)
                return sList.Items.GetItemById(itemId);

            return null;
        }

        /// <summary>
        /// Updates item
        /// </summary>
        /// <param name="listItem"></param>
        /// <param name="listName"></param>
        public static void UpdateItem(SPListItem listItem, string listName)
        {
            SPList sList = GetList(listName);
            listItem.Update();
        }
        #endregion

        #region Calendar Methods
        /// <summary>
        /// Add event to calendar
        /// </summary>
        /// <param name="title"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="description"></param>
        /// <param name="location"></param>
        public static void AddCalendarEvent(string title, DateTime start, DateTime end, string description, string location)
        {
            
             //Get Site reference
            SPSite oSite = SPContext.Current.Site;

            //Get current web
            SPWeb oWeb = oSite.OpenWeb();
            oWeb.AllowUnsafeUpdates = true;

            //Specify calendar name
            SPList calendarList = oWeb.Lists["Calendar"];

            //Add new event
            SPListItem newEvent = calendarList.Items.Add();
            newEvent["Location"] = location;
            newEvent["Start Time"] = start;
            newEvent["End Time"] = end;
            newEvent["Description"] = description;
            newEvent["Title"] = title;

            // The event is assigned to the user making the request.
            SPUser assignedTo = oWeb.SiteUsers.GetByID(oWeb.CurrentUser.ID);

            if (assignedTo != null)
                newEvent["Assigned To"] = assignedTo.ID;

            // SystemUpdate saves the item without changing Modified or Editor.
            newEvent.SystemUpdate();
            oWeb.Close();
            
        }
        #endregion

         
         # region User Defined Methods

        /// <summary>
        /// To check whether a SPList exists or not
        /// </summary>
        /// <param name="web">SPWeb object</param>
        /// <param name="listName">SPList Name</param>
        /// <returns>true if object found else false</returns>
        public static bool ListExists(SPWeb web, string listName)
        {
            // Title match is ordinal and case-sensitive, and it enumerates every list in the web.
            return web.Lists.Cast<SPList>().Any(list => string.Equals(list.Title, listName));
        }

        /// <summary>
        /// To check whether a SPWeb exists or not
        /// </summary>
        /// <param name="site">SPSite object</param>
        /// <param name="webName">SPWeb Name</param>
        /// <returns>true if object found else false</returns>
        public static bool WebExists(SPSite site, string webName)
        {
            // AllWebs yields a new SPWeb on each access, so each one is disposed inside the
            // lambda. Any stops at the first match, so webs after it are never opened. Name
            // comparison is case-sensitive.
            return site.AllWebs.Cast<SPWeb>().Any(web => { using (web) return string.Equals(web.Name, webName); });
        }
         #endregion
    }
}
