using System;

namespace Cydario.End
{
    /// <summary>
    /// Raised when an End entry's text changes.
    /// </summary>
    public delegate void TextChange(object sender, EventArgs eventargs);
}
