using System;

namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// What changed: the area ("Patient", "Office", "Modifier", "Sync", …) and the action
    /// ("Created", "Edited", "Delete", "Save", …).
    /// </summary>
    public class DataChangeEventArg : EventArgs
    {
        public string Area { get; set; }
        public string Action { get; set; }
    }
}
