/*
 * Drives the running site over HTTP, starting a fresh server from start.sh for each theory case so
 * its in-memory list starts empty. A loopback HttpListener serves two RSS feeds and a 404 for any
 * other name. The test waits until the page answers and follows the add link's postback. It then
 * adds three feeds through the list page's form and checks which links and images appear, and in
 * what order. The server's process group is terminated in finally, even when an assert fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace RSSFeeds.Tests
{
    // Each page's job on the site as ./start.sh serves it, with its feeds served on loopback.
    public class SiteTests
    {
        const string Site = "http://127.0.0.1:18080";
        const string ListPage = Site + "/Lists/RSS%20Feeds/AllItems.aspx";
        const string Feeds = "http://127.0.0.1:18090/";

        [Theory]
        [InlineData("/_layouts/RSSFeeds/Project_RSS_Feeds.aspx")]
        [InlineData("/_layouts/My_RSS_Feeds.aspx")]
        [InlineData("/")]
        public void PageShowsTheListsReadableFeedsNewestFirst(string page)
        {
            Process server = StartSite();
            try
            {
                using (HttpListener feeds = ServeFeeds())
                {
                    string html = WaitFor(Site + page);
                    Assert.Contains("There are no items to show in this view.", html);

                    // Takes the add link's UniqueID from its __doPostBack call, where the page
                    // HTML-encodes the quote as &#39;.
                    string addLink = Regex.Match(html, @"__doPostBack\(&#39;([^&]*\$hlkAddLink)").Groups[1].Value;
                    // Posting that ID as __EVENTTARGET fires the link; redirects are not followed,
                    // so the Location header itself must point at the list page.
                    using (HttpWebResponse response = Post(Site + page, html, "__EVENTTARGET", addLink))
                        Assert.Equal(new Uri(ListPage), new Uri(response.Headers["Location"]));

                    AddFeed("Older feed", Feeds + "older.xml");
                    // missing.xml gets a 404 from ServeFeeds, so this feed must be left off the
                    // page.
                    AddFeed("Unreadable feed", Feeds + "missing.xml");
                    AddFeed("Newer feed", Feeds + "newer.xml");
                    html = new WebClient().DownloadString(Site + page);

                    Assert.Contains(">Newer feed</a>", html);
                    Assert.DoesNotContain("Unreadable feed", html);
                    Assert.DoesNotContain("var story", html);
                    // Each match fills only one of the two groups, so joining them gives the link
                    // or image URL in page order.
                    string[] links = Regex.Matches(html, @"href=""([^""]*)"" target=""_blank""|<img src=""([^""]*)""").Cast<Match>()
                        .Select(m => m.Groups[1].Value + m.Groups[2].Value).ToArray();
                    // Each feed's URL comes first, then its stories newest first, each link
                    // followed by its image. The image's root-relative src is resolved against the
                    // feed's host, and the newer feed comes before the older one.
                    Assert.Equal(new[] {
                        Feeds + "newer.xml", Feeds + "newer/2", Feeds + "2.png", Feeds + "newer/1", Feeds + "1.png",
                        Feeds + "older.xml", Feeds + "older/2", Feeds + "2.png", Feeds + "older/1", Feeds + "1.png" }, links);
                }
            }
            finally
            {
                // setsid made the started process lead a process group with its own ID, so the
                // negated ID sends SIGTERM to the whole group, the server included.
                Process.Start("kill", "-TERM -- -" + server.Id).WaitForExit();
                server.WaitForExit();
            }
        }

        static Process StartSite()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder holding start.sh; if none is found the
            // parent becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "start.sh")))
                root = Path.GetDirectoryName(root);
            ProcessStartInfo start = new ProcessStartInfo("setsid", "bash start.sh") { WorkingDirectory = root, UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "18080";
            return Process.Start(start);
        }

        // Two items a feed, the newer one last, each description with an image on the feed's own host and a script.
        static HttpListener ServeFeeds()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(Feeds);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Ends the thread once GetContext fails, as when the listener is stopped;
                    // IsBackground keeps the thread from holding the test process open.
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    // "/older.xml" gives older; any other name, missing included, gets a 404.
                    string name = context.Request.Url.AbsolutePath.Trim('/').Replace(".xml", "");
                    if (name == "older" || name == "newer")
                    {
                        // Story 2's pubDate is later than story 1's, yet it comes last, so the
                        // page must sort to show it first.
                        byte[] feed = Encoding.UTF8.GetBytes("<rss version=\"2.0\"><channel>"
                            + Item(name, 1, "Tue, 01 Dec 2026 10:00:00 GMT") + Item(name, 2, "Thu, 03 Dec 2026 10:00:00 GMT") + "</channel></rss>");
                        context.Response.OutputStream.Write(feed, 0, feed.Length);
                    }
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static string Item(string feed, int number, string pubDate)
        {
            // The escaped description holds an img with a root-relative src and a script once the
            // XML is read; the page must keep the image and drop the script.
            return "<item><title>" + feed + " story " + number + "</title><link>" + Feeds + feed + "/" + number + "</link>"
                + "<description>Story &lt;img src=\"/" + number + ".png\"&gt;&lt;script&gt;var story = " + number + ";&lt;/script&gt;</description><pubDate>" + pubDate + "</pubDate></item>";
        }

        static string WaitFor(string url)
        {
            // Tries every 500 ms; the filter lets the 241st failure, about two minutes in,
            // propagate.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new WebClient().DownloadString(url);
                }
                catch (WebException) when (tries < 240)
                {
                    Thread.Sleep(500);
                }
            }
        }

        static void AddFeed(string title, string url)
        {
            // The list page is fetched anew for each add so the post carries its current hidden
            // fields.
            Post(ListPage, new WebClient().DownloadString(ListPage), "ctl00$PlaceHolderMain$txtTitle", title,
                "ctl00$PlaceHolderMain$txtUrl", url, "ctl00$PlaceHolderMain$btnAdd", "Add").Close();
        }

        // Posts the page's form back with its hidden fields and the names and values given.
        static HttpWebResponse Post(string url, string html, params string[] namesAndValues)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Only hidden inputs with attributes in exactly the order type, name, id, value are
            // taken.
            foreach (Match hidden in Regex.Matches(html, @"<input type=""hidden"" name=""([^""]*)"" id=""[^""]*"" value=""([^""]*)"""))
                fields[hidden.Groups[1].Value] = hidden.Groups[2].Value;
            // Names and values alternate; a given name replaces a hidden field of the same name.
            for (int i = 0; i < namesAndValues.Length; i += 2)
                fields[namesAndValues[i]] = namesAndValues[i + 1];
            byte[] form = Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            // Lets callers read a redirect's Location instead of following it.
            request.AllowAutoRedirect = false;
            request.ContentType = "application/x-www-form-urlencoded";
            using (Stream body = request.GetRequestStream())
                body.Write(form, 0, form.Length);
            return (HttpWebResponse)request.GetResponse();
        }
    }
}
