// Stand-in for the SharePoint host's object model (SharePoint can't be had here; see README):
// lists found by title, with their fields, default view, items and CAML ordering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Imitates SharePoint lists in memory, found by title, with fields, a default view and item
    /// rows.
    /// </summary>
    public enum SPListTemplateType
    {
        GenericList
    }

    public enum SPFieldType
    {
        URL
    }

    public class SPListCollection : IEnumerable
    {
        readonly List<SPList> lists = new List<SPList>();

        public SPList this[string title]
        {
            get
            {
                SPList list = lists.Find(l => l.Title == title);
                if (list == null)
                    throw new ArgumentException("List does not exist: " + title);
                return list;
            }
        }

        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            if (lists.Exists(l => l.Title == title))
                throw new InvalidOperationException("A list with the title " + title + " already exists.");
            SPList list = new SPList(title);
            lists.Add(list);
            return list.ID;
        }

        public IEnumerator GetEnumerator()
        {
            return lists.GetEnumerator();
        }
    }

    public class SPList
    {
        readonly List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        int lastId;

        internal SPList(string title)
        {
            ID = Guid.NewGuid();
            Title = title;
            Fields = new SPFieldCollection();
            DefaultView = new SPView();
        }

        public Guid ID { get; private set; }

        public string Title { get; private set; }

        public bool OnQuickLaunch { get; set; }

        public SPFieldCollection Fields { get; private set; }

        public SPView DefaultView { get; private set; }

        public SPListItemCollection Items
        {
            get { return GetItems(new SPQuery()); }
        }

        /// <summary>
        /// Does nothing here, unlike SharePoint, where it commits the list's changes.
        /// </summary>
        public void Update()
        {
        }

        public SPListItemCollection GetItems(SPQuery query)
        {
            IEnumerable<Dictionary<string, object>> ordered = rows;
            // Only the OrderBy of the CAML query is read here; SharePoint also filters by its
            // Where, which this stub ignores.
            if (!string.IsNullOrEmpty(query.Query))
            {
                // The last FieldRef is sorted first, so that the first one ends as the main order.
                foreach (XElement fieldRef in XElement.Parse("<Query>" + query.Query + "</Query>").Elements("OrderBy").Elements("FieldRef").Reverse())
                {
                    string name = (string)fieldRef.Attribute("Name");
                    Func<Dictionary<string, object>, object> key = row => row.ContainsKey(name) ? row[name] : null;
                    ordered = "FALSE".Equals((string)fieldRef.Attribute("Ascending"), StringComparison.OrdinalIgnoreCase)
                        ? ordered.OrderByDescending(key) : ordered.OrderBy(key);
                }
            }
            return new SPListItemCollection(this, ordered.Select(row => new SPListItem(this, row)).ToList());
        }

        internal void Save(Dictionary<string, object> values)
        {
            if (!values.ContainsKey("ID"))
            {
                values["ID"] = ++lastId;
                values["Created"] = DateTime.Now;
            }
            int index = rows.FindIndex(row => row["ID"].Equals(values["ID"]));
            if (index < 0)
                rows.Add(new Dictionary<string, object>(values));
            else
                rows[index] = new Dictionary<string, object>(values);
        }
    }

    public class SPField
    {
        public SPField(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; private set; }
    }

    public class SPFieldCollection
    {
        readonly List<SPField> fields = new List<SPField>();

        public bool ContainsField(string fieldName)
        {
            return GetField(fieldName) != null;
        }

        public SPField GetField(string fieldName)
        {
            return fields.Find(field => field.InternalName == fieldName);
        }

        public void Add(SPField field)
        {
            if (ContainsField(field.InternalName))
                throw new ArgumentException("A field named " + field.InternalName + " already exists.");
            fields.Add(field);
        }

        /// <summary>
        /// Type and required are ignored here, unlike SharePoint, which makes a field of that type.
        /// </summary>
        public void Add(string fieldName, SPFieldType type, bool required)
        {
            Add(new SPField(fieldName));
        }
    }

    public class SPView
    {
        public SPView()
        {
            ViewFields = new StringCollection();
        }

        public StringCollection ViewFields { get; private set; }

        public string Query { get; set; }

        /// <summary>
        /// Does nothing here, unlike SharePoint, where it saves the view's changes.
        /// </summary>
        public void Update()
        {
        }
    }

    public class SPQuery
    {
        public string Query { get; set; }
    }
}
