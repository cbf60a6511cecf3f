using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Points
{
    /// <summary>
    /// Writes the points marked on audited-document pages.
    /// </summary>
    public class clsPoints
    {
        /// <summary>Deletes the point (a note on a page).</summary>
        public void DeleteNote(string pointID)
        {
            using (efOffice ef_Office = new clsOffice().GetEntity(false))
            {
                ef_Office.RemoveRange(ef_Office.Set<OfficeServer.Points>().Where(o => o.PointID == pointID));
                ef_Office.SaveChanges();
            }
        }
    }
}
