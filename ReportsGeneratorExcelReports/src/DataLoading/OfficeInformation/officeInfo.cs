/*
 * One office's name and its provider totals, held as plain objects.
 */
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading.OfficeInformation
{
    public class officeInfo
    {
        public string name;
        // Holds providerSummaryData.providerTotalsClass entries.
        public List<object> providerVisitList = new List<object>();
    }
}
