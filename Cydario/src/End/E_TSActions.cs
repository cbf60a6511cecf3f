using System;

namespace Cydario.End
{
    /// <summary>
    /// Audit trail actions: Insert | Delete is a change (3), UpdateIdentity | Insert an addition
    /// (9) and UpdateIdentity | Delete a removal (10).
    /// </summary>
    [Flags]
    public enum E_TSActions
    {
        Insert = 1,
        Delete = 2,
        UpdateIdentity = 8
    }
}
