/*
 * Five delegates share the sender-plus-EventArgs signature, so one method can be bound to any of
 * them.
 */
using System;

namespace Mibemex.Business.End
{
    public delegate void ButtonNoClick(Object sender, EventArgs eventargs);
    public delegate void ButtonYesClick(Object sender, EventArgs eventargs);
    public delegate void DownClick(Object sender, EventArgs eventargs);
    /// <summary>
    /// A separate type from Cydario.Audit_Prep.RemoveClick despite the identical name and
    /// signature.
    /// </summary>
    public delegate void RemoveClick(Object sender, EventArgs eventargs);
    public delegate void UpClick(Object sender, EventArgs eventargs);
}
