using System;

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
            throw new NotImplementedException("InteliNote documents");
        }
    }
}
