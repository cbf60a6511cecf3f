namespace Mibemex.DataAccess.Office.User_Security
{
    /// <summary>
    /// Access to the security settings (levels and permissions) of the office's users.
    /// </summary>
    public class UserSecurity
    {
    }
}
