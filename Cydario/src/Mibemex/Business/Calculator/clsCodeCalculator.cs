using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mibemex.Business.Questions;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.Business.Calculator
{
    /// <summary>
    /// Works out the reviewer's E&amp;M code from the visit's patient, service type, levels, times
    /// and questions. Every input change recalculates unless the calculator is paused; the Resume
    /// that ends the last pause recalculates once.
    /// </summary>
    public class clsCodeCalculator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with PropertyChanged("Code"): Mono's data binding of the code label listens for it.</summary>
        public event EventHandler CodeChanged;

        private int PauseCount;
        private clsPatientData Patient;
        private DateTime _VisitDate;
        private bool _StatusNew;
        private clsServiceTypesData _ServiceType;
        private int? _HistoryLevel;
        private int? _ExamLevel;
        private int? _DecisionLevel;
        private bool _IsFacility;
        private bool _RequireMDM;
        private bool _PreferTime;
        private bool _PrimaryCareException2022;
        private int _FaceToFaceTime;
        private int _ClinicalTime;
        private int _PsychTime;
        private int _CounselingTime;
        private bool _UseTypicalTimeSpent;
        private string _Code = "";
        private List<clsCPTCodeData> CPTCodes;
        private List<clsCPTCodeLevelsData> CPTCodeLevels;

        /// <summary>
        /// The calculated code; bound to the code labels.
        /// </summary>
        public string Code
        {
            get { return _Code; }
            private set
            {
                if (_Code != value)
                {
                    _Code = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Code"));
                    CodeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The calculated code without its add-ons.
        /// </summary>
        public string BaseCode { get; private set; } = "";

        /// <summary>
        /// Why no code was met; None while there is a code. Set before Code changes.
        /// </summary>
        public CodeErrorCause ErrorCause
        {
            get { return _ErrorCause; }
            private set
            {
                if (_ErrorCause != value)
                {
                    _ErrorCause = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ErrorCause"));
                }
            }
        }
        private CodeErrorCause _ErrorCause;

        /// <summary>
        /// The question-type validators of the current visit.
        /// </summary>
        public clsQuestionData Questions { get; } = new clsQuestionData();

        public DateTime VisitDate { get { return _VisitDate; } set { _VisitDate = value; Calculate(); } }
        public bool StatusNew { get { return _StatusNew; } set { _StatusNew = value; Calculate(); } }
        public clsServiceTypesData ServiceType { get { return _ServiceType; } set { _ServiceType = value; Calculate(); } }
        public int? HistoryLevel { get { return _HistoryLevel; } set { _HistoryLevel = value; Calculate(); } }
        public int? ExamLevel { get { return _ExamLevel; } set { _ExamLevel = value; Calculate(); } }
        public int? DecisionLevel { get { return _DecisionLevel; } set { _DecisionLevel = value; Calculate(); } }
        public bool IsFacility { get { return _IsFacility; } set { _IsFacility = value; Calculate(); } }
        public bool RequireMDM { get { return _RequireMDM; } set { _RequireMDM = value; Calculate(); } }
        public bool PreferTime { get { return _PreferTime; } set { _PreferTime = value; Calculate(); } }
        public bool PrimaryCareException2022 { get { return _PrimaryCareException2022; } set { _PrimaryCareException2022 = value; Calculate(); } }
        public int FaceToFaceTime { get { return _FaceToFaceTime; } set { _FaceToFaceTime = value; Calculate(); } }
        public int ClinicalTime { get { return _ClinicalTime; } set { _ClinicalTime = value; Calculate(); } }
        public int PsychTime { get { return _PsychTime; } set { _PsychTime = value; Calculate(); } }
        public int CounselingTime { get { return _CounselingTime; } set { _CounselingTime = value; Calculate(); } }
        public bool UseTypicalTimeSpent { get { return _UseTypicalTimeSpent; } set { _UseTypicalTimeSpent = value; Calculate(); } }

        public void SetPatient(clsPatientData patient, bool isNewPatient)
        {
            Patient = patient;
            _StatusNew = isNewPatient;
            Calculate();
        }

        /// <summary>
        /// Takes every input from the visit and its service type.
        /// </summary>
        public void LoadVisit(clsVisitMasterData visit, clsServiceTypesData service)
        {
            Patient = visit.Patient;
            _StatusNew = visit.IsNewPatient;
            _VisitDate = visit.VisitDate;
            _ServiceType = service;
            _IsFacility = visit.RVUFacility;
            _PrimaryCareException2022 = visit.HasPrimaryCareException;
            _HistoryLevel = visit.Final.HistoryLevel;
            _ExamLevel = visit.Final.ExamLevel;
            _DecisionLevel = visit.Final.DecisionLevel;
            _RequireMDM = visit.Final.MDMRequired;
            _PreferTime = visit.Final.PreferTime;
            _UseTypicalTimeSpent = visit.Final.TimeBased;
            // Blank times are stored as -1.
            _FaceToFaceTime = Math.Max(visit.Final.FaceToFaceTime ?? 0, 0);
            _ClinicalTime = Math.Max(visit.Final.ClinicalStaffTime, 0);
            _PsychTime = Math.Max(visit.Final.PsychTime, 0);
            _CounselingTime = Math.Max(visit.Final.CounselingTime, 0);
            Calculate();
        }

        public void ClearOutputs()
        {
            ErrorCause = CodeErrorCause.None;
            Code = "";
            BaseCode = "";
        }

        public void Pause()
        {
            PauseCount++;
        }

        /// <summary>
        /// Ends one pause, or every pause when ForceResume is set, and recalculates once none is
        /// left.
        /// </summary>
        public void Resume(bool ForceResume)
        {
            PauseCount--;
            if (ForceResume || PauseCount <= 0)
            {
                PauseCount = 0;
                Calculate();
            }
        }

        private void Calculate()
        {
            if (PauseCount > 0)
                return;
            if (_ServiceType == null)
            {
                ClearOutputs();
                return;
            }
            CPTCodes = CPTCodes ?? new CPTCodes().GetCPTCodes();
            CPTCodeLevels = CPTCodeLevels ?? new CPTCodes().GetCPTCodeLevels();
            BaseCode = PickCode(CPTCodes, CPTCodeLevels, _ServiceType.ServiceTypeID, _VisitDate, _StatusNew,
                _HistoryLevel ?? 0, _ExamLevel ?? 0, _DecisionLevel ?? 0, _FaceToFaceTime, _PreferTime || _UseTypicalTimeSpent, _RequireMDM);
            ErrorCause = BaseCode != "" ? CodeErrorCause.None
                : !CPTCodes.Any(o => o.ServiceTypeID == _ServiceType.ServiceTypeID) ? CodeErrorCause.NoCodesForServiceType
                : _PreferTime || _UseTypicalTimeSpent ? CodeErrorCause.Time : CodeErrorCause.AspectsOfWork;
            Code = BaseCode;
        }

        /// <summary>
        /// The highest code of the service type, on the visit date, whose levels the visit meets:
        /// all three for a code of a new patient or initial service, two of three (the decision
        /// among them when MDM is required) otherwise, and the decision alone where the code asks
        /// for no history or exam (2021 office codes). With byTime the minutes decide instead.
        /// Codes of the patient's status are taken when there are any; a service whose codes ask
        /// for no levels gives its only code.
        /// </summary>
        public static string PickCode(IEnumerable<clsCPTCodeData> codes, IEnumerable<clsCPTCodeLevelsData> levels, int serviceTypeID, DateTime visitDate, bool isNew,
            int history, int exam, int decision, int minutes, bool byTime, bool requireMDM)
        {
            var serviceCodes = codes.Where(o => o.ServiceTypeID == serviceTypeID && o.BeginDate <= visitDate && o.EndDate >= visitDate).ToList();
            if (serviceCodes.Any(o => isNew ? o.New : o.Established))
                serviceCodes = serviceCodes.Where(o => isNew ? o.New : o.Established).ToList();

            var candidates = (from c in serviceCodes
                              join l in levels.Where(o => o.ServiceTypeID == serviceTypeID && o.BeginDate <= visitDate && o.EndDate >= visitDate) on c.Code equals l.Code
                              select new { c, l }).ToList();
            if (candidates.Count == 0)
                return serviceCodes.Count == 1 ? serviceCodes[0].Code : "";

            string best = "";
            foreach (var o in candidates.OrderBy(o => o.l.Minutes ?? 0).ThenBy(o => o.c.Code))
            {
                bool met;
                if (byTime)
                {
                    met = minutes > 0 && minutes >= (o.l.Minutes ?? int.MaxValue);
                }
                else if (o.l.HistoryLevel == null && o.l.ExamLevel == null)
                {
                    met = decision >= (o.l.DecisionLevel ?? 0);
                }
                else
                {
                    bool historyMet = history >= (o.l.HistoryLevel ?? 0);
                    bool examMet = exam >= (o.l.ExamLevel ?? 0);
                    bool decisionMet = decision >= (o.l.DecisionLevel ?? 0);
                    int count = (historyMet ? 1 : 0) + (examMet ? 1 : 0) + (decisionMet ? 1 : 0);
                    met = o.c.New ? count == 3 : count >= 2 && (decisionMet || !requireMDM);
                }
                if (met)
                    best = o.c.Code;
            }
            return best;
        }
    }
}
