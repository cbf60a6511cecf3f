using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.Business.Management
{
    public class clsManagement
    {
        /// <summary>
        /// The names of the columns that the last getChanges call found changed.
        /// </summary>
        public static List<string> lstChanges = new List<string>();

        /// <summary>
        /// Fills lstChanges with the names of the text, number, date and flag properties whose
        /// values differ between the old and new item (the revision bookkeeping left out).
        /// </summary>
        public static void getChanges(object oldItem, object newItem, int area = 0, object related = null)
        {
            lstChanges = new List<string>();
            if (oldItem == null || newItem == null)
            {
                return;
            }
            foreach (var property in oldItem.GetType().GetProperties().Where(o => o.CanRead && o.GetIndexParameters().Length == 0
                && (o.PropertyType == typeof(string) || o.PropertyType.IsValueType) && o.Name != "Revision" && o.Name != "RevisionDate"))
            {
                var other = newItem.GetType().GetProperty(property.Name);
                if (other != null && !Equals(property.GetValue(oldItem), other.GetValue(newItem)))
                {
                    lstChanges.Add(property.Name);
                }
            }
        }
    }
}
