using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>A logged-in user, a Mibemex user or a Windows (AD) user.</summary>
    public interface iLoginUser
    {
        string UserID { get; }
        string UserName { get; }
        string UserDisplay { get; }
        bool IsMibemexUser { get; }
        Dictionary<string, clsOfficesData> OfficeLookup { get; }
        bool HasPermission(string permissionID);
        void ReplaceUserOffices(iLoginUser user);
    }
}
