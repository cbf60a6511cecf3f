/*
 * Offices keyed by integer, each with a name and provider totals.
 */
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading.OfficeInformation
{
    public class officeInformationData
    {
        public Dictionary<int, officeInfo> dictOffices = new Dictionary<int, officeInfo>();
    }
}
