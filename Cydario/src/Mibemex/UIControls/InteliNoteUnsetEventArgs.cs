using System;

namespace Mibemex.UIControls
{
    /// <summary>
    /// An element unset on a screen whose InteliNote points are removed from the audited document
    /// when the visit is saved or a document is loaded.
    /// </summary>
    public class InteliNoteUnsetEventArgs : EventArgs
    {
        public string ElementID { get; set; }

        public int ElementTypeID { get; set; }

        public int CategoryID { get; set; }

        public string Ordinal { get; set; }

        public string OtherGUID { get; set; }
    }
}
