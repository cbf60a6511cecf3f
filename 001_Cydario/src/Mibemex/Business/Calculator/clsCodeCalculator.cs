using System;
using System.ComponentModel;
using Mibemex.Business.Questions;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.VisitMaster;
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
                }
            }
        }

        /// <summary>
        /// The calculated code without its add-ons.
        /// </summary>
        public string BaseCode { get; private set; } = "";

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
            _VisitDate = visit.VisitDate;
            _StatusNew = visit.IsNewPatient;
            _ServiceType = service;
            _HistoryLevel = visit.Final.HistoryLevel;
            _ExamLevel = visit.Final.ExamLevel;
            _DecisionLevel = visit.Final.DecisionLevel;
            _IsFacility = visit.RVUFacility;
            _RequireMDM = visit.Final.MDMRequired;
            _PreferTime = visit.Final.PreferTime;
            _PrimaryCareException2022 = visit.HasPrimaryCareException;
            _FaceToFaceTime = visit.Final.FaceToFaceTime;
            _ClinicalTime = visit.Final.ClinicalStaffTime;
            _PsychTime = visit.Final.PsychTime;
            _CounselingTime = visit.Final.CounselingTime;
            _UseTypicalTimeSpent = visit.Final.TimeBased;
            Calculate();
        }

        public void ClearOutputs()
        {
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
            // Without a service type, or with no level and no time entered yet (a new visit),
            // there is nothing to code.
            if (_ServiceType == null || (_HistoryLevel == null && _ExamLevel == null && _DecisionLevel == null && _FaceToFaceTime <= 0))
            {
                ClearOutputs();
                return;
            }
            throw new NotImplementedException("Code calculator");
        }
    }
}
