<%-- Stand-in for the SharePoint host's list page of "RSS Feeds" (see README): shows the list's items and adds one. --%>
<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" %>
<%@ Import Namespace="Microsoft.SharePoint" %>
<script runat="server">
    SPList RssFeeds
    {
        get { return SPContext.Current.Web.Lists["RSS Feeds"]; }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        SPListItem item = RssFeeds.Items.Add();
        item["Title"] = txtTitle.Text;
        item["URL"] = txtUrl.Text + ", " + txtDescription.Text;
        item.Update();
    }
</script>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <table>
        <tr><th>Title</th><th>URL</th><th>Created</th></tr>
        <% SPListItemCollection items = RssFeeds.GetItems(new SPQuery { Query = RssFeeds.DefaultView.Query });
           for (int i = 0; i < items.Count; i++) { %>
        <tr><td><%: items[i]["Title"] %></td><td><%: items[i]["URL"] %></td><td><%: items[i]["Created"] %></td></tr>
        <% } %>
    </table>
    Title <asp:TextBox ID="txtTitle" runat="server" />
    URL <asp:TextBox ID="txtUrl" runat="server" />
    Description <asp:TextBox ID="txtDescription" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
</asp:Content>
