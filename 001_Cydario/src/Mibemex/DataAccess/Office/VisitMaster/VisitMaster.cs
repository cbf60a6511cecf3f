using System;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// Reads and writes visits with everything recorded on them.
    /// </summary>
    public class VisitMaster
    {
        /// <summary>The visit of the office with that ID, with its split-visit pair.</summary>
        public clsVisitMasterData GetVisitMaster(string visitID, string officeID)
        {
            throw new NotImplementedException("Save and open visits");
        }

        /// <summary>Adds the visit, or replaces the stored one (with its split-visit pair).</summary>
        public void SaveVisitMaster(clsVisitMasterData visit)
        {
            throw new NotImplementedException("Save and open visits");
        }
    }
}
