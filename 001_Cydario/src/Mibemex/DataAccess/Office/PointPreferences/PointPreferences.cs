using System;
using System.Data;
using System.Linq;
using System.Threading;
using Mibemex.DataAccess.Office.Office;
using OfficeServer;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    /// <summary>
    /// Reads an office's point preferences and the points its providers earned.
    /// </summary>
    public class PointPreferences
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's point preferences, or null when it has none.</summary>
        public clsPointPreferencesData GetPointPreferences(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Set<OfficeServer.PointPreferences>().FirstOrDefault(o => o.OfficeID == officeID);
            }
        }

        /// <summary>
        /// The points each provider of the office earned with visits audited between begin and end
        /// (columns ProviderID, Points and Data, the provider).
        /// </summary>
        public DataTable GetAppliedPoints(DateTime begin, DateTime end, clsOfficesData office, CancellationTokenSource cancellation)
        {
            throw new NotImplementedException("Provider points");
        }
    }
}
