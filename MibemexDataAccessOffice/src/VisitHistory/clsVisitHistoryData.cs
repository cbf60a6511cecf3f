/*
 * Holds the entered value of one history item for a visit and notifies listeners when that value
 * changes. VisitID and HistoryItemID identify the item and raise no events.
 */
using System.ComponentModel;

namespace Mibemex.DataAccess.Office.VisitHistory
{
    /// <summary>
    /// The value given to one history element of a visit.
    /// </summary>
    public class clsVisitHistoryData : INotifyPropertyChanged
    {
        private string historyElementValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public string VisitID { get; set; }
        public int HistoryItemID { get; set; }

        public string HistoryElementValue
        {
            get { return historyElementValue; }
            set
            {
                if (historyElementValue != value)
                {
                    historyElementValue = value;
                    // Reports the change under the dotted path "VisitHistory.HistoryElementValue",
                    // not the bare property name, so listeners must match that exact string.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisitHistory.HistoryElementValue"));
                }
            }
        }
    }
}
