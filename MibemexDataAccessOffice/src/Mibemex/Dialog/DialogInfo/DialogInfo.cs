namespace Mibemex.Dialog.DialogInfo
{
    /// <summary>
    /// What frmError shows: its kind, title, reason, message, buttons and an optional web link.
    /// </summary>
    public class DialogInfo
    {
        public DialogType DlgType { get; set; }

        public DialogButtons DlgButtons { get; set; }

        public DialogProduct DlgProduct { get; set; }

        public string DlgTitle { get; set; }

        public string DlgReason { get; set; }

        public string DlgMessage { get; set; }

        public string LinkText { get; set; }

        public string LinkURL { get; set; }
    }
}
