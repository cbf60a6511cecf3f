namespace Mibemex.DataAccess.Provided.HistoryElements
{
    /// <summary>
    /// A history element (HPI, ROS or PFSH item) of the provided code sets.
    /// </summary>
    public class clsHistoryElementsData
    {
        public int HistoryElementID { get; set; }
        public string Element { get; set; }
    }
}
