using System;
using System.Collections.Generic;

namespace Mibemex.Business.Management
{
    public class clsManagement
    {
        /// <summary>
        /// The names of the columns that the last getChanges call found changed.
        /// </summary>
        public static List<string> lstChanges = new List<string>();

        public static void getChanges(object oldItem, object newItem, int area = 0, object related = null)
        {
            throw new NotImplementedException("Management");
        }
    }
}
