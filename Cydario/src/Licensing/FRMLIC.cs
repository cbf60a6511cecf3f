using System.Windows.Forms;

namespace Cydario.Licensing
{
    /// <summary>
    /// No member is zero, so a default ResponseAction matches none of these and needs handling.
    /// </summary>
    public enum ResponseAction
    {
        Continue = 1,
        UserRetry = 2,
        Register = 3,
        SelectActivation = 4,
        Deactivate=5,
    }

    public interface iActivationDialog
    {
        /// <summary>
        ///  Activate dialog and set parent
        /// </summary>
        /// <param name="parentForm"></param>
        void SetAccept(Form parentForm);

        /// <summary>
        /// Activate dialog, give focus to Accept activation button
        /// </summary>
        void GrantFocus();

        /// <summary>
        /// Settable by callers, so the dialog's active state can be changed without going through
        /// SetAccept or GrantFocus.
        /// </summary>
        bool isActive { get; set; }

        string TitleText{ get;}
    }
}
