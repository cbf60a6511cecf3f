namespace OfficeServer
{
    /// <summary>A permission (by its ID) a Mibemex user holds.</summary>
    public class UserPermissions
    {
        public string UserID { get; set; }
        public string PermissionID { get; set; }
    }
}
