using System;
using System.ComponentModel;

namespace Mibemex.Business.Calculator
{
    /// <summary>
    /// Works out the variance between the provider's and the reviewer's E&amp;M codes ("" when
    /// there is none to give, -10..10, or "WC"). Every input change recalculates unless the
    /// calculator is paused; the Resume that ends the last pause recalculates once.
    /// </summary>
    public class clsVarianceCalculator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int PauseCount;
        private DateTime _VisitDate;
        private string _ProviderCode;
        private string _ReviewerCode;
        private string _Variance = "";

        public DateTime VisitDate { get { return _VisitDate; } set { _VisitDate = value; CalculateVariance(); } }
        public string ProviderCode { get { return _ProviderCode; } set { _ProviderCode = value; CalculateVariance(); } }
        public string ReviewerCode { get { return _ReviewerCode; } set { _ReviewerCode = value; CalculateVariance(); } }

        public string Variance
        {
            get { return _Variance; }
            private set
            {
                if (_Variance != value)
                {
                    _Variance = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Variance"));
                }
            }
        }

        public void CalculateVariance(string providerCode, string reviewerCode)
        {
            _ProviderCode = providerCode;
            _ReviewerCode = reviewerCode;
            CalculateVariance();
        }

        public void CalculateVariance()
        {
            if (PauseCount > 0)
                return;
            // Without both codes there is no variance to give.
            if (string.IsNullOrEmpty(_ProviderCode) || string.IsNullOrEmpty(_ReviewerCode))
            {
                Variance = "";
                return;
            }
            // The base codes (before any "/add-on") of one E&M family (same first four characters)
            // differ by their level digit, provider less reviewer; other codes are "WC".
            string provider = _ProviderCode.Split('/')[0].Trim();
            string reviewer = _ReviewerCode.Split('/')[0].Trim();
            if (provider.Length == 5 && reviewer.Length == 5 && provider.Substring(0, 4) == reviewer.Substring(0, 4) && char.IsDigit(provider[4]) && char.IsDigit(reviewer[4]))
                Variance = (provider[4] - reviewer[4]).ToString();
            else
                Variance = "WC";
        }

        public void Pause()
        {
            PauseCount++;
        }

        public void Resume()
        {
            if (PauseCount > 0)
                PauseCount--;
            if (PauseCount == 0)
                CalculateVariance();
        }
    }
}
