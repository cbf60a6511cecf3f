using System.Collections.Generic;
using System.Data;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    /// <summary>
    /// The data of a visit report: the offices, the visit summary rows and whether other services are used.
    /// </summary>
    public class VisitSummaryObject
    {
        public List<clsOfficesData> offices;
        public List<DataRow> visits;
        public bool blnUserOtherServices;
    }
}
