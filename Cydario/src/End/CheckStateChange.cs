using System;

namespace Cydario.End
{
    /// <summary>
    /// Raised by an End entry's "Same as Provider" buttons and its single procedure check box.
    /// </summary>
    public delegate void CheckStateChange(object sender, EventArgs e);
}
