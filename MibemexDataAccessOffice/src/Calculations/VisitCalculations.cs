/*
 * Keeps fee and RVU totals and accuracy counts for one visit by comparing procedures and diagnoses
 * entered on the provider side with those entered on the reviewer side. Each incoming item is
 * routed by its Provider flag into one of two clsCalculationProcedureSet instances. A
 * clsCalculationPair built over both sets supplies the differences and accuracy figures. Change
 * notifications from the sets and the pair are re-raised from this object, so bindings only need
 * to watch this class. Both constructors run an Initialize overload, which rebuilds the sets and
 * pair, loads data while paused, then resumes and runs one full calculation.
 */
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Calculations
{
    public class VisitCalculations : clsNotifier, IDisposable
    {
        /// <summary>
        /// Nesting depth of Pause calls. CalculationPaused is true while it is above zero, and the
        /// change notification is raised only when the state flips.
        /// </summary>
        int PauseCount;
        public bool CalculationPaused
        {
            get { return this.PauseCount > 0; }
        }

        private void Pause()
        {
            // A zero or negative count is normalised to 1 and announced. Deeper nesting only
            // increments the count silently.
            if (this.PauseCount <= 0)
            {
                this.PauseCount = 1;
                base.OnPropertyChanged(nameof(CalculationPaused));
            }
            else
                this.PauseCount++;
        }

        /// <summary>
        /// With force, the count drops straight to zero whatever the nesting, as both Initialize
        /// overloads do. For example, after two Pause calls the count is 2. Resume() leaves 1 with
        /// no event, and a second Resume() reaches 0 and notifies. At a count of 0 a call still
        /// sets 0 and raises the notification.
        /// </summary>
        private void Resume(bool force = false)
        {
            if (this.PauseCount <= 1 || force)
            {
                this.PauseCount = 0;
                base.OnPropertyChanged(nameof(CalculationPaused));
            }
            else
                this.PauseCount--;
        }

        /// <summary>
        /// ProviderSet holds items whose Provider flag is true and ReviewerSet the rest; the pair
        /// compares them. All three are replaced together by InitializeDictionaries.
        /// </summary>
        clsCalculationProcedureSet ProviderSet, ReviewerSet;
        clsCalculationPair ProviderReviewerPair;
        /// <summary>
        /// Detaches this object's handlers from the current set and pair instances. Of the three,
        /// only the pair has Dispose called here.
        /// </summary>
        public void Dispose()
        {
            if (ProviderReviewerPair != null)
            {
                ProviderReviewerPair.PropertyChanged -= ProviderReviewerPair_PropertyChanged;
                ProviderReviewerPair.Dispose();
            }
            if (ProviderSet != null)
                ProviderSet.PropertyChanged -= this.ProviderSet_PropertyChanged;
            if (this.ReviewerSet != null)
                this.ReviewerSet.PropertyChanged -= ReviewerSet_PropertyChanged;
        }

        private bool _doActiveFSTotalsCalculation;
        /// <summary>
        /// The value is pushed into the existing sets and is also read by InitializeDictionaries
        /// when it constructs new sets. Setting it before Initialize therefore governs the freshly
        /// built sets.
        /// </summary>
        public bool doActiveFSTotalsCalculation
        {
            get { return this._doActiveFSTotalsCalculation; }
            set
            {
                this._doActiveFSTotalsCalculation = value;
                if(this.ProviderSet != null)
                    this.ProviderSet.doActiveFSTotalsCalculation = value;
                if (this.ReviewerSet != null)
                    this.ReviewerSet.doActiveFSTotalsCalculation = value;
            }
        }



        /// <summary>
        /// Both out documents come back null when their input sequence is null or empty; otherwise
        /// each holds a table element with one row per item. This path turns
        /// doActiveFSTotalsCalculation off.
        /// </summary>
        public VisitCalculations(IEnumerable<iBaseVisitProcedure> procedures, IEnumerable<iBaseVisitDiagnosis> diagnoses, out XDocument procedureDocument, out XDocument diagnosisDocument, bool VisitWideDx = false)
        {
            // Must come before Initialize, because InitializeDictionaries passes the current value
            // into the new sets.
            this.doActiveFSTotalsCalculation = false;
            Initialize(procedures, diagnoses, out procedureDocument, out diagnosisDocument, VisitWideDx);
        }
        public VisitCalculations(clsVisitMasterData data, bool VisitWideDx = false)
        {
            // The master-data path turns doActiveFSTotalsCalculation on before the sets are built.
            this.doActiveFSTotalsCalculation = true;
            Initialize(data, VisitWideDx);
        }

        private void Calculation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e.PropertyName);
        }


        #region CRUD
        /// <summary>
        /// Discards all accumulated state and rebuilds everything from data, including a fresh pair
        /// and fresh sets.
        /// </summary>
        public void RecalculateAll(clsVisitMasterData data, bool newVisitWideDiagnosis = false)
        {
            InitializeDictionaries();
            Initialize(data, newVisitWideDiagnosis);
        }
        void RunInitialCalculations()
        {
            ProviderReviewerPair.CalculateAll();
        }
        /// <summary>
        /// Only data.Procedures is walked here, each entry being routed through
        /// InitializeProcedure.
        /// </summary>
        void Initialize(clsVisitMasterData data, bool VisitWideDx = false)
        {
            // Loading runs with CalculationPaused true. Resume(true) then clears any outer nesting
            // before the single CalculateAll pass.
            Pause();
            // Written to the field directly, so no VisitWideDiagnosis notification is raised
            // during initialisation.
            this._VisitWideDiagnosis = VisitWideDx;
            InitializeDictionaries();

            foreach (clsVisitProceduresData procedure in data.Procedures)
                this.InitializeProcedure(procedure);

            Resume(true);
            RunInitialCalculations();
        }
        void Initialize(IEnumerable<iBaseVisitProcedure> procedures, IEnumerable<iBaseVisitDiagnosis> diagnoses, out XDocument procedureDocument, out XDocument diagnosisDocument, bool VisitWideDx = false)
        {
            Pause();
            this._VisitWideDiagnosis = VisitWideDx;
            InitializeDictionaries();
            // Any() and the foreach each enumerate procedures, so the sequence is read twice.
            if (procedures != null && procedures.Any())
            {
                procedureDocument = new XDocument();
                XElement root = new XElement("table");
                foreach (iBaseVisitProcedure procedure in procedures)
                {
                    this.InitializeProcedure(procedure);
                    // Each field becomes a child element holding the value's XML string form, so
                    // booleans are written as true or false.
                    root.Add(new XElement("row",
                        new XElement("Provider", procedure.Provider),
                        new XElement("Ordinal", procedure.Ordinal),
                        new XElement("Code", procedure.Code),
                        new XElement("Description", procedure.Description),
                        new XElement("modifier", procedure.modifier),
                        new XElement("fee", procedure.fee),
                        new XElement("RVU", procedure.RVU),
                        new XElement("Units", procedure.Units),
                        new XElement("SingleProcedure", procedure.SingleProcedure)));
                }
                procedureDocument.Add(root);
            }
            else
                procedureDocument = null;

            // Diagnoses are loaded into the sets and mirrored into their own table in the same
            // pass; an empty or null sequence yields a null document.
            if (diagnoses != null && diagnoses.Any())
            {
                diagnosisDocument = new XDocument();
                var root = new XElement("table");
                foreach (iBaseVisitDiagnosis diagnosis in diagnoses)
                {
                    this.AddInitialDiagnosis(diagnosis);
                    root.Add(new XElement("row",
                        new XElement("Provider", diagnosis.Provider),
                        new XElement("Ordinal", diagnosis.Ordinal),
                        new XElement("ProcedureCode", diagnosis.ProcedureCode),
                        new XElement("DiagnosisCode", diagnosis.DiagnosisCode),
                        new XElement("DiagnosisDescription", diagnosis.DiagnosisDescription),
                        new XElement("Version", diagnosis.Version),
                        new XElement("DiagnosisOrdinal", diagnosis.DiagnosisOrdinal)));
                }
                diagnosisDocument.Add(root);
            }
            else
                diagnosisDocument = null;

            Resume(true);
            RunInitialCalculations();
        }
        /// <summary>
        /// The first set gets true and the second false, marking the provider and reviewer sides.
        /// The pair receives this object and both sets, then all three are subscribed so their
        /// notifications reach this class.
        /// </summary>
        void InitializeDictionaries()
        {
            ProviderSet = new clsCalculationProcedureSet(true, this.doActiveFSTotalsCalculation);
            ReviewerSet = new clsCalculationProcedureSet(false, this.doActiveFSTotalsCalculation);
            ProviderReviewerPair = new clsCalculationPair(this, ProviderSet, ReviewerSet);
            ProviderSet.PropertyChanged += ProviderSet_PropertyChanged;
            ReviewerSet.PropertyChanged += ReviewerSet_PropertyChanged;
            ProviderReviewerPair.PropertyChanged += ProviderReviewerPair_PropertyChanged;
        }
        /// <summary>
        /// Pair notifications are forwarded unchanged, matching names such as EMFeeDiff or
        /// DxAccurate exposed below.
        /// </summary>
        private void ProviderReviewerPair_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e.PropertyName);
        }
        private void ProviderSet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the six total names are forwarded, prefixed so they match this class's
            // properties; for example EMFee becomes ProviderEMFee. Any other property change from
            // the set is dropped.
            switch (e.PropertyName)
            {
                case "EMFee":
                case "EMRVU":
                case "OtherFee":
                case "OtherRVU":
                case "TotalFee":
                case "TotalRVU":
                    base.OnPropertyChanged("Provider" + e.PropertyName);
                    break;
            }
        }
        private void ReviewerSet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "EMFee":
                case "EMRVU":
                case "OtherFee":
                case "OtherRVU":
                case "TotalFee":
                case "TotalRVU":
                    // The reviewer side is exposed with a User prefix, so TotalRVU becomes
                    // UserTotalRVU.
                    base.OnPropertyChanged("User" + e.PropertyName);
                    break;
            }
        }

        void AddInitialDiagnosis(iBaseVisitDiagnosis dx)
        {
            this.UpdateDiagnosisCollections(dx);
        }
        /// <summary>
        /// Routes by the diagnosis's Provider flag, in the same way procedures are routed.
        /// </summary>
        void UpdateDiagnosisCollections(iBaseVisitDiagnosis dx)
        {
            if (dx.Provider)
                this.ProviderSet.UpdateDiagnosisCollections(dx);
            else
                this.ReviewerSet.UpdateDiagnosisCollections(dx);
        }
        #endregion CRUD

        #region Public Properties

        /// <summary>
        /// Every User-prefixed value is read from ReviewerSet, and every Provider-prefixed value
        /// from ProviderSet.
        /// </summary>
        public decimal UserEMFee
        {
            get { return this.ReviewerSet.EMFee; }
        }

        public decimal ProviderEMFee
        {
            get { return this.ProviderSet.EMFee; }
        }

        /// <summary>
        /// Diff values come from the pair rather than being computed here.
        /// </summary>
        public decimal EMFeeDiff
        {
            get { return this.ProviderReviewerPair.EMFeeDiff; }
        }

        public decimal UserEMRVU
        {
            get { return this.ReviewerSet.EMRVU; }
        }

        public decimal ProviderEMRVU
        {
            get { return this.ProviderSet.EMRVU; }
        }

        public decimal EMRVUDiff
        {
            get { return this.ProviderReviewerPair.EMRVUDiff; }
        }


        public decimal UserOtherFee
        {
            get { return this.ReviewerSet.OtherFee; }
        }

        public decimal ProviderOtherFee
        {
            get { return this.ProviderSet.OtherFee; }
        }

        public decimal OtherFeeDiff
        {
            get { return this.ProviderReviewerPair.OtherFeeDiff; }
        }

        public decimal UserOtherRVU
        {
            get { return this.ReviewerSet.OtherRVU; }
        }

        public decimal ProviderOtherRVU
        {
            get { return this.ProviderSet.OtherRVU; }
        }
        public decimal OtherRVUDiff
        {
            get { return this.ProviderReviewerPair.OtherRVUDiff; }
        }


        public decimal ProviderTotalFee
        {
            get { return this.ProviderSet.TotalFee; }
        }

        public decimal UserTotalFee
        {
            get { return this.ReviewerSet.TotalFee; }
        }

        public decimal ProviderTotalRVU
        {
            get { return this.ProviderSet.TotalRVU; }
        }

        public decimal UserTotalRVU
        {
            get { return this.ReviewerSet.TotalRVU; }
        }

        public decimal TotalFeeDiff
        {
            get { return this.ProviderReviewerPair.TotalFeeDiff; }
        }

        public decimal TotalRVUDiff
        {
            get { return this.ProviderReviewerPair.TotalRVUDiff; }
        }

        /// <summary>
        /// Procedure, modifier and diagnosis accuracy counts and percentages are all delegated to
        /// the pair.
        /// </summary>
        public int ProcedureAccurate
        {
            get { return this.ProviderReviewerPair.ProcedureAccurate; }
        }

        public int ProcedureTotal
        {
            get { return this.ProviderReviewerPair.ProcedureTotal; }
        }

        public double ProcedureAccuratePercent
        {
            get { return this.ProviderReviewerPair.ProcedureAccuratePercent; }
        }



        public int ModAccurate
        {
            get { return ProviderReviewerPair.ModAccurate; }
        }

        public int ModTotal
        {
            get { return ProviderReviewerPair.ModTotal; }
        }

        public double ModAccuratePercent
        {
            get { return ProviderReviewerPair.ModAccuratePercent; }
        }

        private bool _VisitWideDiagnosis;
        public bool VisitWideDiagnosis
        {
            get { return this._VisitWideDiagnosis; }
            // SetNotifyField raises the notification; setting this property does not rebuild any
            // calculations.
            set { base.SetNotifyField(ref this._VisitWideDiagnosis, value, nameof(VisitWideDiagnosis)); }
        }



        public int DxAccurate
        {
            get { return this.ProviderReviewerPair.DxAccurate; }
        }

        public int DxTotal
        {
            get { return this.ProviderReviewerPair.DxTotal; }
        }

        public double DxAccuratePercent
        {
            get { return this.ProviderReviewerPair.DxAccuratePercent; }
        }
        #endregion Public Properties

        #region Procedures
        /// <summary>
        /// Routes by the wrapper's Provider value, whereas the overload below routes by the source
        /// object's Provider flag.
        /// </summary>
        void InitializeProcedure(clsVisitProceduresData proc)
        {
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (cp.Provider)
                this.ProviderSet.InitializeProcedure(cp);
            else
                ReviewerSet.InitializeProcedure(cp);
        }
        void InitializeProcedure(iBaseVisitProcedure proc)
        {
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (proc.Provider)
                this.ProviderSet.InitializeProcedure(cp);
            else
                ReviewerSet.InitializeProcedure(cp);
        }
        /// <summary>
        /// Of the mutators here, only this one pauses and then explicitly calls TriggerCalculations
        /// on the pair. The non-forced Resume keeps an outer pause in effect if calls are nested.
        /// </summary>
        public void SetProcedure(clsVisitProceduresData proc)
        {
            Pause();
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (cp.Provider)
                this.ProviderSet.SetProcedure(cp);
            else
                this.ReviewerSet.SetProcedure(cp);
            Resume();
            ProviderReviewerPair.TriggerCalculations();
        }
        /// <summary>
        /// Removing a procedure, and the modifier and diagnosis updates below, just forward to the
        /// matching set with no pause or explicit trigger here.
        /// </summary>
        public void RemoveProcedure(clsVisitProceduresData proc)
        {
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (cp.Provider)
                this.ProviderSet.RemoveProcedure(cp);
            else
                this.ReviewerSet.RemoveProcedure(cp);
        }

        public void SetModifiers(clsVisitProceduresData proc)
        {
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (cp.Provider)
                this.ProviderSet.SetModifiers(cp);
            else
                this.ReviewerSet.SetModifiers(cp);
        }

        public void SetDiagnoses(clsVisitProceduresData proc)
        {
            CalculationProcedure cp = new CalculationProcedure(proc);
            if (cp.Provider)
                this.ProviderSet.SetDiagnoses(cp);
            else
                this.ReviewerSet.SetDiagnoses(cp);
        }
        #endregion Procedures

        #region Diagnosis
        /// <summary>
        /// Diagnoses added after initialisation go to the set selected by their Provider flag.
        /// </summary>
        public void AddDiagnosis(clsVisitDiagnosisData dx)
        {
            if (dx.Provider)
                this.ProviderSet.AddDiagnosis(dx);
            else
                this.ReviewerSet.AddDiagnosis(dx);
        }
        public void RemoveDiagnosis(clsVisitDiagnosisData dx)
        {
            if (dx.Provider)
                this.ProviderSet.RemoveDiagnosis(dx);
            else
                this.ReviewerSet.RemoveDiagnosis(dx);
        }
        #endregion Diagnosis


        /// <summary>
        /// mainly used for when an existing procedure is reloaded for new unit cost, fee schedules, etc.
        /// </summary>
        public void SetProcedureFeeRVU(iBaseVisitProcedure proc)
        {
            // A null procedure is ignored. The second argument passed to the set is always null
            // from this method.
            if (proc != null)
            {
                CalculationProcedure cp = new CalculationProcedure(proc);
                if (proc.Provider)
                    this.ProviderSet.SetProcedureUnitFeeRVU(cp, null);
                else
                    this.ReviewerSet.SetProcedureUnitFeeRVU(cp, null);
            }
        }

        /// <summary>
        /// Fees are rounded to 2 decimals and RVUs to 5, using Math.Round's default to-even
        /// midpoint rule. With UseOther, EM and Other are summed before rounding; for example 75.50
        /// + 20.255 = 95.755 rounds to 95.76. Without UseOther only the EM values are used, and the
        /// Total properties are not consulted.
        /// </summary>
        public FeeRVUData GetFSTotals(bool UseOther)
        {
            if (UseOther)
                return new FeeRVUData
                {
                    ProviderFee = Math.Round(this.ProviderEMFee + this.ProviderOtherFee, 2),
                    ProviderRVU = Math.Round(this.ProviderEMRVU + this.ProviderOtherRVU, 5),
                    UserFee = Math.Round(this.UserEMFee + this.UserOtherFee, 2),
                    UserRVU = Math.Round(this.UserEMRVU + this.UserOtherRVU, 5)
                };
            else
                return new FeeRVUData
                {
                    ProviderFee = Math.Round(this.ProviderEMFee, 2),
                    ProviderRVU = Math.Round(this.ProviderEMRVU, 5),
                    UserFee = Math.Round(this.UserEMFee, 2),
                    UserRVU = Math.Round(this.UserEMRVU, 5) 
                };
        }
    }
}
