using System;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// The security level a user belongs to.
    /// </summary>
    public class clsSecurityLevelData
    {
        public DateTime RevisionDate { get; set; }
    }
}
