/*
 * Lists the products a dialog can belong to; Mibemex is its only member.
 */
namespace Mibemex.Dialog.DialogInfo
{
    public enum DialogProduct
    {
        Mibemex
    }
}
