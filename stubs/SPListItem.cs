// Stand-in for the SharePoint host's object model (SharePoint can't be had here; see README):
// list items, whose changes are saved by Update, and the stored form of a URL field.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Imitates SharePoint list items as dictionaries copied from a list's rows and written back by
    /// Update.
    /// </summary>
    public class SPListItemCollection
    {
        readonly SPList list;
        readonly List<SPListItem> items;

        internal SPListItemCollection(SPList list, List<SPListItem> items)
        {
            this.list = list;
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public SPListItem this[int index]
        {
            get { return items[index]; }
        }

        public SPListItem GetItemById(int id)
        {
            return items.First(item => id.Equals(item["ID"]));
        }

        public SPListItem Add()
        {
            return new SPListItem(list, new Dictionary<string, object>());
        }
    }

    public class SPListItem
    {
        readonly SPList list;
        readonly Dictionary<string, object> values;

        internal SPListItem(SPList list, Dictionary<string, object> row)
        {
            this.list = list;
            values = new Dictionary<string, object>(row);
        }

        public object this[string fieldName]
        {
            // An unknown field gives null here, unlike SharePoint, which throws.
            get
            {
                object value;
                values.TryGetValue(fieldName, out value);
                return value;
            }
            set { values[fieldName] = value; }
        }

        public void Update()
        {
            list.Save(values);
        }

        public void SystemUpdate()
        {
            Update();
        }
    }

    public class SPFieldUrlValue
    {
        // A URL field is stored as "url, description".
        public SPFieldUrlValue(string fieldValue)
        {
            int separator = fieldValue.IndexOf(", ");
            Url = separator < 0 ? fieldValue : fieldValue.Substring(0, separator);
            Description = separator < 0 ? "" : fieldValue.Substring(separator + 2);
        }

        public string Url { get; private set; }

        public string Description { get; private set; }
    }
}
