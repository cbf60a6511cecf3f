/*
 * Lists dialog kinds; frmError.GetIcon maps them to error, warning or question icons, or to the
 * information icon for all others.
 */
namespace Mibemex.Dialog.DialogInfo
{
    public enum DialogType
    {
        None,
        Information,
        Advise,
        Success,
        OK,
        Ok,
        Question,
        Warning,
        Error,
        Exception,
        System_Error,
        Critical,
        DLG_STOP,
        User,
        AdministratorPanel,
        UNIVERSAL_LOL
    }
}
