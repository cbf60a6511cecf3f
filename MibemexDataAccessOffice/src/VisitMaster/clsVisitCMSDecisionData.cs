using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// The CMS (1995/1997) medical decision making of a visit: the levels of its three parts and
    /// the risk table (gzipped XML). Changes are reported with the property's name.
    /// </summary>
    public class clsVisitCMSDecisionData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int? intOptionLevel;
        private int? intDataLevel;
        private int? intRiskLevel;

        public int? OptionLevel
        {
            get { return intOptionLevel; }
            set { if (intOptionLevel != value) { intOptionLevel = value; OnPropertyChanged(); } }
        }

        public int? DataLevel
        {
            get { return intDataLevel; }
            set { if (intDataLevel != value) { intDataLevel = value; OnPropertyChanged(); } }
        }

        public int? RiskLevel
        {
            get { return intRiskLevel; }
            set { if (intRiskLevel != value) { intRiskLevel = value; OnPropertyChanged(); } }
        }

        public byte[] Risk { get; set; }

        /// <summary>The decision screen's counts and checks (1 or 0), comma separated, in the screen's order.</summary>
        public string Elements { get; set; }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
