using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    public class clsServiceTypesData
    {
        public int ServiceTypeID { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public byte TimeTypeID { get; set; }
        public string ServiceType { get; set; }
        public clsServiceTypesData Parent { get; set; }
        public int ParentID { get; set; }
        public int ServiceLevel { get; set; }
        public int HistoryScreenID { get; set; }
        public bool IsProblemWithDocumentation { get; set; }
        public string HelpText { get; set; }

        /// <summary>The service types above this one, by ID.</summary>
        public Dictionary<int, clsServiceTypesData> Parents
        {
            get
            {
                var parents = new Dictionary<int, clsServiceTypesData>();
                for (clsServiceTypesData parent = Parent; parent != null; parent = parent.Parent)
                {
                    parents[parent.ServiceTypeID] = parent;
                }
                return parents;
            }
        }

        /// <summary>Whether this service type is the given one or lies under it.</summary>
        public bool isChildOf(int serviceTypeID)
        {
            return ServiceTypeID == serviceTypeID || ParentID == serviceTypeID || Parents.ContainsKey(serviceTypeID);
        }

        /// <summary>
        /// Whether the provided service type with this ID is a "problem with documentation" service,
        /// from the service types read after login (MibemexVariables "ServiceTypes").
        /// </summary>
        public static bool CheckProblemWithDocumentation(int serviceTypeID)
        {
            IEnumerable<clsServiceTypesData> services = MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes");
            return services != null && services.Any(o => o.ServiceTypeID == serviceTypeID && o.IsProblemWithDocumentation);
        }
    }
}
