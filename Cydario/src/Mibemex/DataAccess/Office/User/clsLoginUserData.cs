namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// The user a record was made by, as it was then.
    /// </summary>
    public class clsLoginUserData
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string UserDisplay { get; set; }

        public clsLoginUserData(iLoginUser user)
        {
            UserID = user.UserID;
            UserName = user.UserName;
            UserDisplay = user.UserDisplay;
        }
    }
}
