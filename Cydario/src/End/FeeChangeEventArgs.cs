using System;

namespace Cydario.End
{
    /// <summary>
    /// The fee, RVU and units of an End entry before and after a recalculation.
    /// </summary>
    public class FeeChangeEventArgs : EventArgs
    {
        public double OldFee { get; set; }
        public double NewFee { get; set; }
        public double OldRVU { get; set; }
        public double NewRVU { get; set; }
        public bool isEM { get; set; }
        public bool isProvider { get; set; }
        public int OldUnits { get; set; }
        public int NewUnits { get; set; }
    }
}
