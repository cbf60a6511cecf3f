/*
 * Holds one audited visit in memory and keeps its ID fields, procedure rows and change
 * notifications in step. Related objects (patient, providers, resident, payor, office, document)
 * carry the foreign keys. Setting one of those objects copies its ID into the matching string
 * property, and RunCleanup syncs them all again, down through the child visit. Final, the two
 * decision objects and Patient are subscribed through Forward, so their own change events are
 * raised again by this object under a prefixed name. Stored visits arrive through the explicit
 * conversion, which builds parent and child with FromStored and then fills in the user IDs; new
 * visits come from the full constructor. Calculations stays null until SetCalculator is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Calculations;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitExamElements;
using Mibemex.DataAccess.Office.VisitFinal;
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Questions;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// A visit being audited: who and what it is about, what was found and billed, and its
    /// split-visit pair (ParentVisit is the preventive, ChildVisit the sick visit). Changes are
    /// reported through PropertyChanged as "VisitMaster.&lt;Name&gt;", those of Final, of the
    /// decisions and of the patient as "VisitMaster.VisitFinal.&lt;Name&gt;",
    /// "VisitMaster.VisitCMSDecision.&lt;Name&gt;", "VisitMaster.VisitAMADecision.&lt;Name&gt;" and
    /// "VisitMaster.Patients.&lt;Name&gt;".
    /// </summary>
    public class clsVisitMasterData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private DateTime dtVisitDate;
        private float fltFeeConversionFactor;
        private clsPatientData objPatient;
        private string strPatientID;
        private string strStatus;
        /// <summary>
        /// -1 stands for no service type here; FromStored also reads a null stored value back as
        /// -1.
        /// </summary>
        private int intServiceTypeID = -1;
        private bool blnRVUFacility;
        private clsAttendingProviderData objAttendingProvider;
        private string strAttendingProviderID;
        private clsAttendingProviderData objAdditionalProvider;
        private string strAdditionalProviderID;
        private clsProvidersRequestingData objRequestingProvider;
        private string strRequestingProviderID;
        private clsResidentsData objResident;
        private string strResidentID;
        private clsPayorsData objPayor;
        private string strPayorID;
        private string strGeneralUserID;
        private string strOriginalReviewerName;
        private bool blnHasPrimaryCareException;

        /// <summary>
        /// Creates the three nested objects through their property setters, so Forward subscribes
        /// to them from the start. FromStored builds on this constructor and swaps in stored
        /// objects only where the stored visit has them.
        /// </summary>
        public clsVisitMasterData()
        {
            Final = new clsVisitFinalData();
            CMSDecision = new clsVisitCMSDecisionData();
            AMADecision = new clsVisitAMADecisionData();
        }

        /// <summary>
        /// A new visit of the office for the user, dated visitDate (today when not given), with the
        /// office's RVU setting, the given fee schedule and attending provider.
        /// </summary>
        public clsVisitMasterData(iLoginUser user, clsOfficesData office, PropertyChangedEventHandler propertyChanged, float defaultConversionFactor, DateTime visitDate = default, clsFeeScheduleWithoutXMLData feeSchedule = null, clsAttendingProviderData attendingProvider = null, bool singleProcedure = false) : this()
        {
            // The "N" format gives 32 hex digits with no hyphens, and the same ID is later stamped
            // onto Final and the seeded procedure rows.
            VisitID = Guid.NewGuid().ToString("N");
            // Only this constructor sets the flag; visits built by FromStored keep it false.
            isNewVisit = true;
            SingleProcedure = singleProcedure;
            Office = office;
            OfficeID = office?.OfficeID;
            RVUFacility = office?.RVUFacility ?? false;
            // Writes the backing fields directly, so the date, factor and attending provider raise
            // no events and skip the setters' change checks.
            fltFeeConversionFactor = defaultConversionFactor;
            // An omitted visitDate arrives as default(DateTime), so omitting it gives today's
            // date.
            dtVisitDate = visitDate == default ? DateTime.Today : visitDate;
            AuditDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified); // a date, as a stored visit gives it back
            // Only the object is set here; Final.FeeScheduleID is filled from it later by
            // RunCleanup.
            Final.FeeSchedule = feeSchedule;
            objAttendingProvider = attendingProvider;
            strAttendingProviderID = attendingProvider?.ProviderID;
            Final.VisitID = VisitID;
            // The provider's and the reviewer's E/M rows (ordinal -1) that the End screen shows.
            Procedures.Add(new clsVisitProceduresData(true, -1, VisitID, false));
            // This is the reviewer's E/M row (Provider false). Both seeded rows get
            // SingleProcedure false, whatever singleProcedure says.
            Procedures.Add(new clsVisitProceduresData(false, -1, VisitID, false));
            SetUser(user);
            // The caller's handler is attached last, so none of the setter calls above reach it.
            if (propertyChanged != null)
            {
                PropertyChanged += propertyChanged;
            }
        }

        /// <summary>
        /// Rows are identified by their Provider flag plus Ordinal. AddReplaceProcedure keeps one
        /// row per pair, but adding to the list directly does not.
        /// </summary>
        public List<clsVisitProceduresData> Procedures { get; set; } = new List<clsVisitProceduresData>();

        public string VisitID { get; set; }
        public int VisitSecondaryID { get; set; }
        public bool isNewVisit { get; set; }
        public bool SingleProcedure { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
        public DateTime AuditDate { get; set; }
        public string OfficeID { get; set; }
        public clsOfficesData Office { get; set; }
        /// <summary>
        /// Set only through SetUser; converting a stored visit fills GeneralUserID but leaves this
        /// null.
        /// </summary>
        public iLoginUser User { get; private set; }
        /// <summary>
        /// FromStored links a loaded child back to its parent here; RunCleanup walks only down
        /// through ChildVisit, never up.
        /// </summary>
        public clsVisitMasterData ParentVisit { get; set; }
        public clsVisitMasterData ChildVisit { get; set; }
        public string AuditedDocumentID { get; set; }
        public clsDocumentsData AuditedDocument { get; set; }
        public string Notes { get; set; } = "";
        public string TeachingCode { get; set; }
        public string SplitSharedCode { get; set; }
        public bool? MetIncidentToRequirements { get; set; }
        public List<clsNoteMacrosData> NoteMacros { get; set; } = new List<clsNoteMacrosData>();
        public List<clsVisitOtherQuestionsData> OtherQuestion { get; set; } = new List<clsVisitOtherQuestionsData>();
        public List<clsVisitMedicalNecessityData> MedicalNecessity { get; set; } = new List<clsVisitMedicalNecessityData>();
        /// <summary>The history screens' rows, one per element shown (those without a value are not stored).</summary>
        public List<clsVisitHistoryData> History { get; set; } = new List<clsVisitHistoryData>();
        public bool ChiefComplaintDocumented { get; set; }
        /// <summary>The exam elements marked on the Exam screen.</summary>
        public List<clsVisitExamElementsData> ExamElements { get; set; } = new List<clsVisitExamElementsData>();
        /// <summary>
        /// Null until SetCalculator runs, and replaced each time it runs.
        /// </summary>
        public VisitCalculations Calculations { get; private set; }

        private clsVisitFinalData objFinal;
        /// <summary>
        /// Replacing Final moves the forwarding subscription from the old object to the new one;
        /// setting the same instance does nothing.
        /// </summary>
        public clsVisitFinalData Final
        {
            get { return objFinal; }
            set { Forward(ref objFinal, value, "VisitMaster.VisitFinal."); }
        }

        private clsVisitCMSDecisionData objCMSDecision;
        public clsVisitCMSDecisionData CMSDecision
        {
            get { return objCMSDecision; }
            set { Forward(ref objCMSDecision, value, "VisitMaster.VisitCMSDecision."); }
        }

        private clsVisitAMADecisionData objAMADecision;
        public clsVisitAMADecisionData AMADecision
        {
            get { return objAMADecision; }
            set { Forward(ref objAMADecision, value, "VisitMaster.VisitAMADecision."); }
        }

        /// <summary>
        /// A plain auto-property, so this class does not subscribe to its changes.
        /// </summary>
        public clsVisitTrailblazerDecisionData TrailblazerDecision { get; set; } = new clsVisitTrailblazerDecisionData();

        public DateTime VisitDate
        {
            get { return dtVisitDate; }
            // Raises "VisitMaster.VisitDate" only when the value really changes; the other scalar
            // setters below follow the same pattern.
            set { if (dtVisitDate != value) { dtVisitDate = value; OnPropertyChanged(); } }
        }

        /// <summary>Percent of the fee schedule's fees that is billed (100 = the fees as they are).</summary>
        public float FeeConversionFactor
        {
            get { return fltFeeConversionFactor; }
            set { if (fltFeeConversionFactor != value) { fltFeeConversionFactor = value; OnPropertyChanged(); } }
        }

        public clsPatientData Patient
        {
            get { return objPatient; }
            set
            {
                // Forward relays the patient's own events under "VisitMaster.Patients.".
                // OnPropertyChanged then reports the swap itself as "VisitMaster.Patient".
                if (!ReferenceEquals(objPatient, value))
                {
                    Forward(ref objPatient, value, "VisitMaster.Patients.");
                    OnPropertyChanged();
                    // Setting null keeps the previous PatientID, and RunCleanup keeps it the same
                    // way.
                    if (value != null)
                    {
                        PatientID = value.PatientID;
                    }
                }
            }
        }

        public string PatientID
        {
            get { return strPatientID; }
            set { if (strPatientID != value) { strPatientID = value; OnPropertyChanged(); } }
        }

        /// <summary>"New" or "Established" patient.</summary>
        public string Status
        {
            get { return strStatus; }
            set { if (strStatus != value) { strStatus = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// An exact, case-sensitive match, so a null Status or "new" counts as not new.
        /// </summary>
        public bool IsNewPatient => Status == "New";

        public int ServiceTypeID
        {
            get { return intServiceTypeID; }
            set { if (intServiceTypeID != value) { intServiceTypeID = value; OnPropertyChanged(); } }
        }

        public bool RVUFacility
        {
            get { return blnRVUFacility; }
            set { if (blnRVUFacility != value) { blnRVUFacility = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Unlike Patient, swapping the object raises no event of its own. Setting null also clears
        /// the ID, so the only event is the ID change. The additional provider, requesting
        /// provider, resident and payor behave the same way.
        /// </summary>
        public clsAttendingProviderData AttendingProvider
        {
            get { return objAttendingProvider; }
            set { objAttendingProvider = value; AttendingProviderID = value?.ProviderID; }
        }

        public string AttendingProviderID
        {
            get { return strAttendingProviderID; }
            set { if (strAttendingProviderID != value) { strAttendingProviderID = value; OnPropertyChanged(); } }
        }

        public clsAttendingProviderData AdditionalProvider
        {
            get { return objAdditionalProvider; }
            set { objAdditionalProvider = value; AdditionalProviderID = value?.ProviderID; }
        }

        public string AdditionalProviderID
        {
            get { return strAdditionalProviderID; }
            set { if (strAdditionalProviderID != value) { strAdditionalProviderID = value; OnPropertyChanged(); } }
        }

        public clsProvidersRequestingData RequestingProvider
        {
            get { return objRequestingProvider; }
            set { objRequestingProvider = value; RequestingProviderID = value?.ProviderID; }
        }

        public string RequestingProviderID
        {
            get { return strRequestingProviderID; }
            set { if (strRequestingProviderID != value) { strRequestingProviderID = value; OnPropertyChanged(); } }
        }

        public clsResidentsData Resident
        {
            get { return objResident; }
            set { objResident = value; ResidentID = value?.ResidentID; }
        }

        public string ResidentID
        {
            get { return strResidentID; }
            set { if (strResidentID != value) { strResidentID = value; OnPropertyChanged(); } }
        }

        public clsPayorsData Payor
        {
            get { return objPayor; }
            set { objPayor = value; PayorID = value?.PayorID; }
        }

        public string PayorID
        {
            get { return strPayorID; }
            set { if (strPayorID != value) { strPayorID = value; OnPropertyChanged(); } }
        }

        /// <summary>The ID of the user the visit is assigned to.</summary>
        public string GeneralUserID
        {
            get { return strGeneralUserID; }
            // The event is named "VisitMaster.UserID", after the stored visit's UserID column, not
            // after this property.
            set { if (strGeneralUserID != value) { strGeneralUserID = value; OnPropertyChanged("UserID"); } }
        }

        /// <summary>The name of the reviewer who first saved the visit.</summary>
        public string OriginalReviewerName
        {
            get { return strOriginalReviewerName; }
            // Reported as "VisitMaster.ReviewerName", the name of the stored visit's column.
            set { if (strOriginalReviewerName != value) { strOriginalReviewerName = value; OnPropertyChanged("ReviewerName"); } }
        }

        /// <summary>Whether the 2022 primary care exception for teaching physicians is met.</summary>
        public bool HasPrimaryCareException
        {
            get { return blnHasPrimaryCareException; }
            // Raised under "VisitMaster.TeachingPhysician.PrimaryCareException", outside the usual
            // "VisitMaster.<Name>" pattern.
            set { if (blnHasPrimaryCareException != value) { blnHasPrimaryCareException = value; OnPropertyChanged("TeachingPhysician.PrimaryCareException"); } }
        }

        /// <summary>The visit's answers by question (matched on question type and number).</summary>
        public Dictionary<clsOtherQuestionsData, iPatientQuestionData> OtherQuestionLookup
        {
            // Builds a fresh dictionary on every read, so each read costs one pass over
            // OtherQuestion. Changes to the returned dictionary do not affect the visit.
            get
            {
                // Keys are new objects built from each answer. The comparer lets a caller's own
                // clsOtherQuestionsData match them by type and number instead of by reference.
                var lookup = new Dictionary<clsOtherQuestionsData, iPatientQuestionData>(new QuestionComparer());
                foreach (clsVisitOtherQuestionsData answer in OtherQuestion)
                {
                    // The indexer overwrites existing keys, so if two answers share type 2 and
                    // number 5, only the later one in OtherQuestion is kept.
                    lookup[new clsOtherQuestionsData { QuestionTypeId = answer.QuestionTypeID, Number = answer.QuestionNumber }] = answer;
                }
                return lookup;
            }
        }

        /// <summary>Assigns the visit to the user.</summary>
        public void SetUser(iLoginUser user)
        {
            User = user;
            GeneralUserID = user?.UserID;
        }

        /// <summary>Makes the ID fields agree with the objects set, for this visit and its pair.</summary>
        public void RunCleanup()
        {
            OfficeID = Office?.OfficeID ?? OfficeID;
            PatientID = Patient?.PatientID ?? PatientID;
            AttendingProviderID = AttendingProvider?.ProviderID;
            AdditionalProviderID = AdditionalProvider?.ProviderID;
            RequestingProviderID = RequestingProvider?.ProviderID;
            ResidentID = Resident?.ResidentID;
            PayorID = Payor?.PayorID;
            AuditedDocumentID = AuditedDocument?.DocumentID ?? AuditedDocumentID;
            if (Final != null)
            {
                // A new or loaded visit whose Final was never stamped gets its VisitID here.
                Final.VisitID = VisitID;
                Final.FeeScheduleID = Final.FeeSchedule?.FeeScheduleID ?? Final.FeeScheduleID;
            }
            // Recurses one level per call, so a parent cleans itself and then its child.
            ChildVisit?.RunCleanup();
        }

        /// <summary>Puts the procedure in place of the one with the same provider flag and ordinal, or adds it.</summary>
        public void AddReplaceProcedure(clsVisitProceduresData procedure)
        {
            // Matches on both the Provider flag and Ordinal. For example, a row with (true, -1)
            // takes the place of the provider's seeded E/M row from the constructor.
            int index = Procedures.FindIndex(o => o.Provider == procedure.Provider && o.Ordinal == procedure.Ordinal);
            if (index >= 0)
            {
                Procedures[index] = procedure;
            }
            else
            {
                Procedures.Add(procedure);
            }
        }

        public void RemoveProcedure(clsVisitProceduresData procedure)
        {
            // List.Remove uses Equals, and this class defines none, so only that same instance is
            // removed.
            Procedures.Remove(procedure);
        }

        public void ClearProcedures()
        {
            // The seeded E/M rows are removed as well.
            Procedures.Clear();
        }

        /// <summary>Makes the visit's calculations (diagnoses by visit or by procedure).</summary>
        public void SetCalculator(bool dxByVisit)
        {
            Calculations = new VisitCalculations(this, dxByVisit);
        }

        /// <summary>The stored visit (with its pair) as data, leaving out the user it is assigned to.</summary>
        public static clsVisitMasterData CastWithoutUserProperties(OfficeServer.VisitMaster visit)
        {
            if (visit == null)
            {
                return null;
            }
            clsVisitMasterData data = FromStored(visit);
            if (visit.ChildVisit != null)
            {
                data.ChildVisit = FromStored(visit.ChildVisit);
                // Gives the child a back-link so it can reach the preventive visit.
                data.ChildVisit.ParentVisit = data;
            }
            return data;
        }

        /// <summary>
        /// Writes the backing fields, so loading the user IDs raises no "VisitMaster.UserID" event.
        /// User stays null.
        /// </summary>
        public static explicit operator clsVisitMasterData(OfficeServer.VisitMaster visit)
        {
            clsVisitMasterData data = CastWithoutUserProperties(visit);
            if (data != null)
            {
                data.strGeneralUserID = visit.UserID;
                if (data.ChildVisit != null)
                {
                    // visit.ChildVisit cannot be null here, because data.ChildVisit is set only
                    // when it exists.
                    data.ChildVisit.strGeneralUserID = visit.ChildVisit.UserID;
                }
            }
            return data;
        }

        /// <summary>One stored visit with what was loaded of its rows (the related rows that were not loaded stay null).</summary>
        private static clsVisitMasterData FromStored(OfficeServer.VisitMaster visit)
        {
            // The initializer fills backing fields directly, so loading raises no change events
            // and runs none of the ID-copying setters.
            var data = new clsVisitMasterData
            {
                VisitID = visit.VisitID,
                VisitSecondaryID = visit.VisitSecondaryID,
                Revision = visit.Revision,
                RevisionDate = visit.RevisionDate ?? default,
                AuditDate = visit.AuditDate ?? default,
                OfficeID = visit.OfficeID,
                Office = visit.Offices == null ? null : new clsOfficesData { OfficeID = visit.Offices.OfficeID, Name = visit.Offices.Name, Revision = visit.Offices.Revision, RVUFacility = visit.RVUFacility },
                AuditedDocumentID = visit.AuditedDocumentID,
                Notes = visit.Notes ?? "",
                TeachingCode = visit.TeachingCode,
                SplitSharedCode = visit.SplitSharedCode,
                MetIncidentToRequirements = visit.MetIncidentToRequirements,
                dtVisitDate = visit.VisitDate ?? default,
                fltFeeConversionFactor = (float)(visit.FeeConversionFactor ?? 100),
                objPatient = (clsPatientData)visit.Patients,
                strPatientID = visit.PatientID,
                strStatus = visit.Status,
                intServiceTypeID = visit.ServiceTypeID ?? -1,
                blnRVUFacility = visit.RVUFacility,
                objAttendingProvider = (clsAttendingProviderData)visit.ProvidersAttending,
                strAttendingProviderID = visit.AttendingProviderID,
                objAdditionalProvider = (clsAttendingProviderData)visit.AdditionalProvider,
                strAdditionalProviderID = visit.AdditionalProviderID,
                objRequestingProvider = (clsProvidersRequestingData)visit.ProvidersRequesting,
                strRequestingProviderID = visit.RequestingProviderID,
                objResident = (clsResidentsData)visit.Residents,
                strResidentID = visit.ResidentID,
                objPayor = (clsPayorsData)visit.Payors,
                strPayorID = visit.PayorID,
                strOriginalReviewerName = visit.ReviewerName,
                blnHasPrimaryCareException = visit.HasPrimaryCareException
            };
            // Without a stored final row, the empty Final from the constructor stays, with VisitID
            // unset until RunCleanup.
            OfficeServer.VisitFinal final = visit.VisitFinal;
            if (final != null)
            {
                data.Final = new clsVisitFinalData
                {
                    VisitID = visit.VisitID,
                    FeeSchedule = (clsFeeScheduleWithoutXMLData)final.FeeSchedules,
                    FeeScheduleID = final.FeeScheduleID,
                    DecisionTypeID = final.DecisionTypeID,
                    UserCode = final.UserCode,
                    ProviderCode = final.ProviderCode,
                    PreferTime = final.PreferTime,
                    MDMRequired = final.MDMRequired,
                    HistoryLevel = final.HistoryLevel,
                    ExamLevel = final.ExamLevel,
                    DecisionLevel = final.DecisionLevel,
                    Variance = final.Variance,
                    HistoryTypeID = final.HistoryTypeID,
                    ExamTypeID = final.ExamTypeID,
                    MultipleHPI = final.MultipleHPI,
                    DC = final.DC,
                    TimeBased = final.TimeBased,
                    FaceToFaceTime = final.FaceToFaceTime,
                    PsychTime = final.PsychTime ?? -1,
                    ProlongedTime = final.ProlongedTime ?? -1,
                    CounselingTime = final.CounselingTime,
                    ClinicalStaffTime = final.ClinicalStaffTime,
                    ProlongedClinicalStaffTime = final.ProlongedClinicalStaffTime,
                    ProcedureAccurate = final.ProcedureAccurate,
                    ProcedureTotal = final.ProcedureTotal,
                    DiagnosisAccurate = final.DiagnosisAccurate,
                    DiagnosisTotal = final.DiagnosisTotal
                };
            }
            // Each decision is replaced through its property, so Forward moves the subscription to
            // the loaded object.
            if (visit.VisitCMSDecision != null)
            {
                data.CMSDecision = new clsVisitCMSDecisionData { OptionLevel = visit.VisitCMSDecision.OptionLevel, DataLevel = visit.VisitCMSDecision.DataLevel, RiskLevel = visit.VisitCMSDecision.RiskLevel, Risk = visit.VisitCMSDecision.Risk, Elements = visit.VisitCMSDecision.Elements };
            }
            if (visit.VisitAMADecision != null)
            {
                data.AMADecision = new clsVisitAMADecisionData { ProblemLevel = visit.VisitAMADecision.ProblemLevel, DataLevel = visit.VisitAMADecision.DataLevel, RiskLevel = visit.VisitAMADecision.RiskLevel, Risk = visit.VisitAMADecision.Risk, Elements = visit.VisitAMADecision.Elements };
            }
            if (visit.VisitTrailblazerDecision != null)
            {
                data.TrailblazerDecision = new clsVisitTrailblazerDecisionData { DecisionRisk = visit.VisitTrailblazerDecision.DecisionRisk };
            }
            // Within one ordinal, Provider true sorts before false. Rows come out as (-1,
            // provider), (-1, reviewer), (1, provider), and so on.
            foreach (OfficeServer.VisitProcedures procedure in visit.VisitProcedures.OrderBy(o => o.Ordinal).ThenByDescending(o => o.Provider))
            {
                // A null Code or Description becomes "". The modifier setter splits the stored
                // text into lstModifiers.
                var item = new clsVisitProceduresData(procedure.Provider, procedure.Ordinal, visit.VisitID, procedure.SingleProcedure)
                {
                    Code = procedure.Code ?? "",
                    Description = procedure.Description ?? "",
                    modifier = procedure.modifier,
                    Units = procedure.Units,
                    dblFee = (double)procedure.fee,
                    dblRVU = (double)procedure.RVU
                };
                // A diagnosis joins a row only when both Provider and Ordinal match; one with no
                // matching procedure row is left out.
                item.Diagnoses = visit.VisitDiagnosis.Where(o => o.Provider == procedure.Provider && o.Ordinal == procedure.Ordinal).OrderBy(o => o.DiagnosisOrdinal)
                    .Select(o => new clsVisitDiagnosisData { VisitID = visit.VisitID, Provider = o.Provider, Ordinal = o.Ordinal, ProcedureCode = o.ProcedureCode, DiagnosisCode = o.DiagnosisCode, DiagnosisDescription = o.DiagnosisDescription, Version = o.Version, DiagnosisOrdinal = o.DiagnosisOrdinal }).ToList();
                // Add, not AddReplaceProcedure, so every stored row appears, even two with the
                // same key.
                data.Procedures.Add(item);
            }
            // Medical necessity answers are ordered by question number; the lists below keep the
            // stored order.
            data.MedicalNecessity = visit.VisitMedicalNecessity.OrderBy(o => o.QuestionNumber)
                .Select(o => new clsVisitMedicalNecessityData { VisitID = visit.VisitID, QuestionNumber = o.QuestionNumber, Selection = o.Selection }).ToList();
            data.OtherQuestion = visit.VisitOtherQuestions
                .Select(o => new clsVisitOtherQuestionsData { VisitID = visit.VisitID, QuestionTypeID = o.QuestionTypeID, QuestionNumber = o.QuestionNumber, Continue = o.Continue }).ToList();
            data.History = visit.VisitHistory.Select(o => new clsVisitHistoryData { VisitID = visit.VisitID, HistoryItemID = o.HistoryItemID, HistoryElementValue = o.HistoryElementValue }).ToList();
            // A missing history-levels row counts as not documented.
            data.ChiefComplaintDocumented = visit.VisitHistoryLevels?.ChiefComplaintDocumented ?? false;
            data.ExamElements = visit.VisitExamElements.Select(o => new clsVisitExamElementsData { VisitID = visit.VisitID, ExamElementID = o.ExamElementID, ExamTypeID = o.ExamTypeID }).ToList();
            data.NoteMacros = visit.NoteMacros.Select(o => (clsNoteMacrosData)o).ToList();
            return data;
        }

        /// <summary>
        /// Moves this visit's relay from the old nested object to the new one. It raises nothing
        /// itself; setters that need an event raise their own.
        /// </summary>
        private void Forward<T>(ref T field, T value, string prefix) where T : class, INotifyPropertyChanged
        {
            if (ReferenceEquals(field, value))
            {
                return;
            }
            if (field != null)
            {
                // Removal works only because ForwardHandler returns the same delegate instance
                // that was added for this prefix.
                field.PropertyChanged -= ForwardHandler(prefix);
            }
            field = value;
            if (field != null)
            {
                field.PropertyChanged += ForwardHandler(prefix);
            }
        }

        /// <summary>
        /// One cached handler per prefix. A fresh lambda would close over a new object each time,
        /// so -= would not find the handler that += added.
        /// </summary>
        private readonly Dictionary<string, PropertyChangedEventHandler> forwarders = new Dictionary<string, PropertyChangedEventHandler>();

        private PropertyChangedEventHandler ForwardHandler(string prefix)
        {
            if (!forwarders.TryGetValue(prefix, out PropertyChangedEventHandler handler))
            {
                // The inner sender is dropped and this visit becomes the sender. An inner "X" on
                // Final arrives as "VisitMaster.VisitFinal.X".
                handler = (sender, e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prefix + e.PropertyName));
                forwarders[prefix] = handler;
            }
            return handler;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling property, so the VisitDate setter raises
            // "VisitMaster.VisitDate".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisitMaster." + propertyName));
        }

        private class QuestionComparer : IEqualityComparer<clsOtherQuestionsData>
        {
            public bool Equals(clsOtherQuestionsData x, clsOtherQuestionsData y)
            {
                // Only type and number are compared; any other fields of the question are ignored.
                return x.QuestionTypeId == y.QuestionTypeId && x.Number == y.Number;
            }

            public int GetHashCode(clsOtherQuestionsData obj)
            {
                // Multiplication binds tighter than ^, so this is (QuestionTypeId * 397) ^ Number.
                // Keys that Equals calls equal always hash alike.
                return obj.QuestionTypeId * 397 ^ obj.Number;
            }
        }
    }
}
