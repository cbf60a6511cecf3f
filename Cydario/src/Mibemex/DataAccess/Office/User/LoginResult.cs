/*
 * Lists the outcomes a login attempt can report, one value per case.
 */
namespace Mibemex.DataAccess.Office.User
{
    public enum LoginResult
    {
        success,
        failure,
        connectionError,
        alreadyLoggedIn,
        lockedUser,
        FailedServerPermissions,
        Cancelled
    }
}
