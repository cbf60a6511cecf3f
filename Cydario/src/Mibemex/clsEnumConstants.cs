namespace Mibemex
{
    public class clsEnumConstants
    {
        /// <summary>
        /// Audit trail action IDs of an element change: a value set (checked) or removed
        /// (unchecked), or a changed selection or text.
        /// </summary>
        public enum enumValueChangeType
        {
            StateChange = 3,
            TextChanged = 3,
            Checked = 9,
            Unchecked = 10
        }
    }
}
