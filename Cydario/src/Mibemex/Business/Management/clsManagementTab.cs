using System;
using System.Collections.Generic;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// What one tab of the Management window edits: the item type and its fields, how the office's
    /// items are read, saved and archived, and the area/table its changes are announced and
    /// audited under.
    /// </summary>
    public class clsManagementTab
    {
        public string Name;
        /// <summary>The area of the onDataChange event.</summary>
        public string Area;
        public int TableID;
        public Type DataType;
        /// <summary>The ID property; typed by the user when KeyEntered, else a new GUID.</summary>
        public string Key;
        public bool KeyEntered;
        /// <summary>Edited properties with their labels; the first Required ones may not be empty.</summary>
        public string[] Fields;
        public string[] Labels;
        public int Required;
        public Func<IEnumerable<object>> Load;
        public Action<object> Save;
        public Func<object, string> Display;
        /// <summary>Value lists (value, text) of fields chosen from a list.</summary>
        public Dictionary<string, Func<IEnumerable<KeyValuePair<object, string>>>> Choices = new Dictionary<string, Func<IEnumerable<KeyValuePair<object, string>>>>();
        public Func<object, bool> IsArchived;
        /// <summary>Archives (true) or restores the item; null where the tab deletes instead.</summary>
        public Action<object, bool> Archive;
        public Action<object> Delete;
    }
}
