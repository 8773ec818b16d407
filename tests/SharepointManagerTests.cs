/*
 * Runs SharepointManager against the stub object model. Its site comes from HttpContext.Current,
 * and its lists live in static fields for the whole test process. Lists made by one test therefore
 * remain for the others, so each test needs a list title of its own.
 */
using System;
using System.IO;
using System.Web;
using Microsoft.SharePoint;
using Xunit;

namespace RSSFeeds.Tests
{
    // SharepointManager's calls, in-process, on the site of a loopback request.
    public class SharepointManagerTests
    {
        public SharepointManagerTests()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1:8080/", ""), new HttpResponse(new StringWriter()));
        }

        [Fact]
        public void ListIsMadeOnceAndFoundByTitle()
        {
            Assert.NotEqual(Guid.Empty, SharepointManager.CreateNewList("Tasks", "Made once", SPListTemplateType.GenericList));

            Assert.True(SharepointManager.ListExists(SPContext.Current.Web, "Tasks"));
            Assert.Equal("Tasks", SharepointManager.GetList("Tasks").Title);
            // On a duplicate title the stub throws InvalidOperationException, and its indexer
            // throws ArgumentException for an unknown title; these asserts expect Guid.Empty and
            // null instead.
            Assert.Equal(Guid.Empty, SharepointManager.CreateNewList("Tasks", "Made twice", SPListTemplateType.GenericList));
            Assert.Null(SharepointManager.GetList("No such list"));
        }

        [Fact]
        public void ManageListAddsAFieldOnlyOnce()
        {
            SharepointManager.CreateNewList("Projects", "", SPListTemplateType.GenericList);

            Assert.True(SharepointManager.ManageList("Projects", new SPField("Region")));
            // The second add meets the stub's ArgumentException for a duplicate field; false is
            // expected for it, as for a missing list.
            Assert.False(SharepointManager.ManageList("Projects", new SPField("Region")));
            Assert.False(SharepointManager.ManageList("No such list", new SPField("Region")));

            Assert.True(SharepointManager.GetList("Projects").Fields.ContainsField("Region"));
        }

        [Fact]
        public void ItemIsReadChangedAndSaved()
        {
            SharepointManager.CreateNewList("Contacts", "", SPListTemplateType.GenericList);
            SPListItem added = SharepointManager.GetList("Contacts").Items.Add();
            added["Title"] = "Before";
            // The item has no ID until Update; Save then writes ID 1 and Created into the item's
            // own dictionary, so added["ID"] can be read next.
            added.Update();

            // The item is a copy of the stored row, so After is expected on a fresh read only
            // after UpdateItem.
            SPListItem item = SharepointManager.GetListItem((int)added["ID"], "Contacts");
            item["Title"] = "After";
            SharepointManager.UpdateItem(item, "Contacts");

            Assert.Equal("After", SharepointManager.GetListItem((int)added["ID"], "Contacts")["Title"]);
        }

        [Fact]
        public void CalendarEventIsAssignedToTheCurrentUser()
        {
            SharepointManager.CreateNewList("Calendar", "", SPListTemplateType.GenericList);
            DateTime start = new DateTime(2026, 12, 14, 9, 0, 0);

            SharepointManager.AddCalendarEvent("Review", start, start.AddHours(1), "Feeds review", "Room 2");

            SPListItemCollection events = SharepointManager.GetList("Calendar").Items;
            // Items with no query keeps insertion order, so the event just added is the last row.
            SPListItem added = events[events.Count - 1];
            Assert.Equal("Review", added["Title"]);
            Assert.Equal(start, added["Start Time"]);
            Assert.Equal(start.AddHours(1), added["End Time"]);
            Assert.Equal("Room 2", added["Location"]);
            Assert.Equal("Feeds review", added["Description"]);
            Assert.Equal(SPContext.Current.Web.CurrentUser.ID, added["Assigned To"]);
        }

        [Fact]
        public void WebExistsOnlyForTheSitesWebs()
        {
            // The stub's Web.Name is empty, and AllWebs holds just that one web.
            Assert.True(SharepointManager.WebExists(SPContext.Current.Site, SPContext.Current.Web.Name));
            Assert.False(SharepointManager.WebExists(SPContext.Current.Site, "No such web"));
        }
    }
}
