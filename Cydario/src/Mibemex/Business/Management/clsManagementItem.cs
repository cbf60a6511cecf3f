namespace Mibemex.Business.Management
{
    /// <summary>An item in a Management tab's list: the data shown by the tab's display text.</summary>
    public class clsManagementItem
    {
        public readonly object Data;
        public readonly bool Archived;
        private readonly string text;

        public clsManagementItem(object data, clsManagementTab tab)
        {
            Data = data;
            Archived = tab.IsArchived != null ? tab.IsArchived(data) : (bool?)tab.DataType.GetProperty("Archive")?.GetValue(data) ?? false;
            text = tab.Display(data) + (Archived ? " (Archived)" : "");
        }

        public override string ToString()
        {
            return text;
        }
    }
}
