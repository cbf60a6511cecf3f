namespace Mibemex.Dialog.DialogInfo
{
    /// <summary>
    /// The buttons frmError shows. None and Ok show OK like OK does; Left shows OK at the left.
    /// </summary>
    public enum DialogButtons
    {
        OK,
        Ok,
        None,
        Left,
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
