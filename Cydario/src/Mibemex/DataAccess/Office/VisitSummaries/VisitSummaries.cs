using System;
using System.Collections.Generic;
using System.Data;
using Mibemex.DataAccess.Office.VisitMaster;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    /// <summary>
    /// Reads the visit summaries (one row per visit, with History, Exam, Decision and Notes columns).
    /// </summary>
    public class VisitSummaries
    {
        /// <summary>
        /// The summaries of the offices' visits audited between from and to, or only of the given
        /// visit with its split-visit pair.
        /// </summary>
        public DataTable GetVisitSummaries(IEnumerable<string> officeIDs, bool withSplitPair, DateTime? from, DateTime? to, clsVisitMasterData visit)
        {
            return new clsVisitSummaries(new clsOffice()).GetVisitSummaries(officeIDs, from, to, false, false, false, visit?.VisitID);
        }
    }
}
