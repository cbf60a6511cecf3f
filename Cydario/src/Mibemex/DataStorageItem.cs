namespace Mibemex
{
    public class DataStorageItem
    {
        /// <summary>Audit trail action ID of a changed setting (selection or text).</summary>
        public const int CHANGE_OTHER_SETTINGS = 3;
    }
}
