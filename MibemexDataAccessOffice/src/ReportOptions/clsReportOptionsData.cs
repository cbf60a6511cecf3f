/*
 * Holds one report-options record in memory and raises change notification from its setters. It
 * also converts the record to and from two entity types, OfficeServer.ReportOptions and
 * OfficeServerSqlite.ReportOptions. The explicit operators build an object from a loaded row,
 * while CopyProperties finds or creates the matching row in a DbContext and writes the values onto
 * it. Provider ID lists are kept as XML text in Attending and Requesting and parsed on first read
 * into cached lists. VisitSummaryXML is parsed lazily into an XDocument whose first element under
 * <Options> supplies the report type, columns, checks, notes and column layout; setting
 * VisitSummaryXML clears those cached values.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.ReportOptions
{

    /// <summary>
    /// Every setter compares the new value with the old using != and raises PropertyChanged only on
    /// a real change, so assigning the same value twice notifies once.
    /// </summary>
    public class clsReportOptionsData
    {

        private string strReportOptionsID;

        /// <summary>
        /// Raised through OnPropertyChanged, which prefixes the property name with
        /// "ReportOptions.".
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ReportOptionsID
        {
            get { return strReportOptionsID; }
            set
            {
                if (strReportOptionsID != value)
                {
                    strReportOptionsID = value;
                    OnPropertyChanged("ReportOptionsID");
                }
            }
        }

        private string strUserID;
        public string UserID
        {
            get { return strUserID; }
            set
            {
                if (strUserID != value)
                {
                    strUserID = value;
                    OnPropertyChanged("UserID");
                }
            }
        }

        private string strOfficeID;
        public string OfficeID
        {
            get { return strOfficeID; }
            set
            {
                if (strOfficeID != value)
                {
                    strOfficeID = value;
                    OnPropertyChanged("OfficeID");
                }
            }
        }

        private string strVisitSummaryXML;
        public string VisitSummaryXML
        {
            get { return strVisitSummaryXML; }
            set
            {
                if (strVisitSummaryXML != value)
                {
                    strVisitSummaryXML = value;
                    // The cached parse and every value read from it are dropped before listeners
                    // are told, so a handler that reads XML or ReportColumns during the event sees
                    // the new text, not the old parse.
                    ResetXMLHelpers();
                    OnPropertyChanged("VisitSummaryXML");
                }
            }
        }

        /// <summary>
        /// This is one of twelve bool flags. The constructor and both explicit conversion operators
        /// set them to false, so a true value exists only if something assigns it afterwards.
        /// CopyProperties writes false to the entity whatever these hold.
        /// </summary>
        private bool blnHistoryLevel;
        public bool HistoryLevel
        {
            get { return blnHistoryLevel; }
            set
            {
                if (blnHistoryLevel != value)
                {
                    blnHistoryLevel = value;
                    OnPropertyChanged("HistoryLevel");
                }
            }
        }

        private bool blnExamLevel;
        public bool ExamLevel
        {
            get { return blnExamLevel; }
            set
            {
                if (blnExamLevel != value)
                {
                    blnExamLevel = value;
                    OnPropertyChanged("ExamLevel");
                }
            }
        }

        private bool blnDecisionLevel;
        public bool DecisionLevel
        {
            get { return blnDecisionLevel; }
            set
            {
                if (blnDecisionLevel != value)
                {
                    blnDecisionLevel = value;
                    OnPropertyChanged("DecisionLevel");
                }
            }
        }

        private bool blnNotes;
        public bool Notes
        {
            get { return blnNotes; }
            set
            {
                if (blnNotes != value)
                {
                    blnNotes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }

        private bool blnProviderMod;
        public bool ProviderMod
        {
            get { return blnProviderMod; }
            set
            {
                if (blnProviderMod != value)
                {
                    blnProviderMod = value;
                    OnPropertyChanged("ProviderMod");
                }
            }
        }

        private bool blnReviewerMod;
        public bool ReviewerMod
        {
            get { return blnReviewerMod; }
            set
            {
                if (blnReviewerMod != value)
                {
                    blnReviewerMod = value;
                    OnPropertyChanged("ReviewerMod");
                }
            }
        }

        private bool blnReviewerDx;
        public bool ReviewerDx
        {
            get { return blnReviewerDx; }
            set
            {
                if (blnReviewerDx != value)
                {
                    blnReviewerDx = value;
                    OnPropertyChanged("ReviewerDx");
                }
            }
        }

        private bool blnProviderDx;
        public bool ProviderDx
        {
            get { return blnProviderDx; }
            set
            {
                if (blnProviderDx != value)
                {
                    blnProviderDx = value;
                    OnPropertyChanged("ProviderDx");
                }
            }
        }

        private bool blnProviderProcedure;
        public bool ProviderProcedure
        {
            get { return blnProviderProcedure; }
            set
            {
                if (blnProviderProcedure != value)
                {
                    blnProviderProcedure = value;
                    OnPropertyChanged("ProviderProcedure");
                }
            }
        }

        private bool blnReviewerProcedure;
        public bool ReviewerProcedure
        {
            get { return blnReviewerProcedure; }
            set
            {
                if (blnReviewerProcedure != value)
                {
                    blnReviewerProcedure = value;
                    OnPropertyChanged("ReviewerProcedure");
                }
            }
        }

        private bool blnProviderProcedureModifiers;
        public bool ProviderProcedureModifiers
        {
            get { return blnProviderProcedureModifiers; }
            set
            {
                if (blnProviderProcedureModifiers != value)
                {
                    blnProviderProcedureModifiers = value;
                    OnPropertyChanged("ProviderProcedureModifiers");
                }
            }
        }

        private bool blnReviewerProcedureModifiers;
        public bool ReviewerProcedureModifiers
        {
            get { return blnReviewerProcedureModifiers; }
            set
            {
                if (blnReviewerProcedureModifiers != value)
                {
                    blnReviewerProcedureModifiers = value;
                    OnPropertyChanged("ReviewerProcedureModifiers");
                }
            }
        }

        private string strReportOptionsName;
        public string ReportOptionsName
        {
            get { return strReportOptionsName; }
            set
            {
                if (strReportOptionsName != value)
                {
                    strReportOptionsName = value;
                    OnPropertyChanged("ReportOptionsName");
                }
            }
        }

        private string strStatus;
        public string Status
        {
            get { return strStatus; }
            set
            {
                if (strStatus != value)
                {
                    strStatus = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        private string strVariance;
        public string Variance
        {
            get { return strVariance; }
            set
            {
                if (strVariance != value)
                {
                    strVariance = value;
                    OnPropertyChanged("Variance");
                }
            }
        }

        private string strBilledEM;
        public string BilledEM
        {
            get { return strBilledEM; }
            set
            {
                if (strBilledEM != value)
                {
                    strBilledEM = value;
                    OnPropertyChanged("BilledEM");
                }
            }
        }

        /// <summary>
        /// ProviderIDsToXML turns the IDs into
        /// &lt;Providers&gt;&lt;ID&gt;…&lt;/ID&gt;&lt;/Providers&gt; text, and the cached
        /// AttendingIDs list is then dropped so the next read parses the new text. A null or empty
        /// list stores null.
        /// </summary>
        public void SetAttending(List<string> IDs)
        {
            Attending = ProviderIDsToXML(IDs);
            _AttendingIDs = null;
        }

        private string strAttending;
        public string Attending
        {
            get { return strAttending; }
            // Private, so outside code changes Attending only through SetAttending, which keeps
            // the AttendingIDs cache in step with the text.
            private set
            {
                if (strAttending != value)
                {
                    strAttending = value;
                    OnPropertyChanged("Attending");
                }
            }
        }

        /// <summary>
        /// Same as SetAttending, for Requesting and the RequestingIDs cache.
        /// </summary>
        public void SetRequesting(List<string> IDs)
        {
            Requesting = ProviderIDsToXML(IDs);
            _RequestingIDs = null;
        }

        private string strRequesting;
        public string Requesting
        {
            get { return strRequesting; }
            private set
            {
                if (strRequesting != value)
                {
                    strRequesting = value;
                    OnPropertyChanged("Requesting");
                }
            }
        }

        private string strSpecialty;
        public string Specialty
        {
            get { return strSpecialty; }
            set
            {
                if (strSpecialty != value)
                {
                    strSpecialty = value;
                    OnPropertyChanged("Specialty");
                }
            }
        }

        private string strService;
        public string Service
        {
            get { return strService; }
            set
            {
                if (strService != value)
                {
                    strService = value;
                    OnPropertyChanged("Service");
                }
            }
        }

        private string strSubService;
        public string SubService
        {
            get { return strSubService; }
            set
            {
                if (strSubService != value)
                {
                    strSubService = value;
                    OnPropertyChanged("SubService");
                }
            }
        }

        private string strNoteMacro;
        public string NoteMacro
        {
            get { return strNoteMacro; }
            set
            {
                if (strNoteMacro != value)
                {
                    strNoteMacro = value;
                    OnPropertyChanged("NoteMacro");
                }
            }
        }

        private string strReviewer;
        public string Reviewer
        {
            get { return strReviewer; }
            set
            {
                if (strReviewer != value)
                {
                    strReviewer = value;
                    OnPropertyChanged("Reviewer");
                }
            }
        }
        private byte[] btADUserSID;
        /// <summary>
        /// For this byte array, != compares references, so assigning a new array with the same
        /// bytes still raises PropertyChanged.
        /// </summary>
        public byte[] ADUserSID
        {
            get { return btADUserSID; }
            set
            {
                if (btADUserSID != value)
                {
                    btADUserSID = value;
                    OnPropertyChanged("ADUserSID");
                }
            }
        }
        /// <summary>
        /// Cache for AttendingIDs. Null means the text has not been parsed yet, or SetAttending has
        /// cleared the cache.
        /// </summary>
        List<string> _AttendingIDs;
        public List<string> AttendingIDs
        {
            get
            {
                // Parsing happens only while the cache is empty and Attending is not null. When
                // XProviderToList fails it returns null, nothing is cached and the next read tries
                // again; with the constructor's Attending of "", every read returns null.
                if (_AttendingIDs is null)
                {
                    if (!(strAttending is null))
                    {
                        _AttendingIDs = XProviderToList(strAttending);
                    }
                }
                return _AttendingIDs;
            }
        }

        List<string> _RequestingIDs;
        /// <summary>
        /// Works like AttendingIDs, over the Requesting text and the _RequestingIDs cache.
        /// </summary>
        public List<string> RequestingIDs
        {
            get
            {
                if (_RequestingIDs is null)
                {
                    if (!(strRequesting is null))
                    {
                        _RequestingIDs = XProviderToList(strRequesting);
                    }
                }
                return _RequestingIDs;
            }
        }

        /// <summary>
        /// Each new object gets a fresh ID from Guid format "N", which is 32 hex digits without
        /// hyphens. VisitSummaryXML starts as "&lt;Options/&gt;", which parses but has no child
        /// element. These assignments go through the setters but raise nothing, as no handler can
        /// be attached yet.
        /// </summary>
        public clsReportOptionsData()
        {
            ReportOptionsID = System.Guid.NewGuid().ToString("N");
            UserID = null;
            OfficeID = null;
            VisitSummaryXML = "<Options/>";
            this.HistoryLevel = false;
            this.ExamLevel = false;
            this.DecisionLevel = false;
            this.Notes = false;
            this.ProviderMod = false;
            this.ReviewerMod = false;
            this.ReviewerDx = false;
            this.ProviderDx = false;
            this.ProviderProcedure = false;
            this.ReviewerProcedure = false;
            this.ProviderProcedureModifiers = false;
            this.ReviewerProcedureModifiers = false;
            ReportOptionsName = "";
            Status = "";
            Variance = null;
            BilledEM = "";
            Attending = "";
            Requesting = "";
            Specialty = "";
            Service = null;
            SubService = null;
            NoteMacro = "";
            Reviewer = "";
            ADUserSID = null;
        }
        /// <summary>
        /// Reads the text of each &lt;ID&gt; child of a root &lt;Providers&gt; element, in document
        /// order. Malformed XML, an empty string, or a root with another name (Element returns
        /// null, so Elements throws) is caught and yields null. A valid &lt;Providers/&gt; yields
        /// an empty list.
        /// </summary>
        List<string> XProviderToList(string providers)
        {
            try
            {
                var ids = XDocument.Parse(providers).Element("Providers").Elements("ID")
                    .Select(o => { return o.Value; }).ToList();
                return ids;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Compares with any iReportOptions implementation. After the reference and null checks,
        /// each property is compared with ==; ADUserSID is not compared. Because &amp;= does not
        /// short-circuit, every comparison runs even after one has failed.
        /// </summary>
        public static bool operator ==(clsReportOptionsData first, iReportOptions second)
        {
            bool result = true;

            // Identical if the references are equal (same object or both are null).
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // Exactly one side is null here, since the case where both are null returned above.
            if (first is null || second is null)
            {
                return false;
            }

            result &= first.ReportOptionsID == second.ReportOptionsID;
            result &= first.UserID == second.UserID;
            result &= first.OfficeID == second.OfficeID;
            result &= first.VisitSummaryXML == second.VisitSummaryXML;
            result &= first.HistoryLevel == second.HistoryLevel;
            result &= first.ExamLevel == second.ExamLevel;
            result &= first.DecisionLevel == second.DecisionLevel;
            result &= first.Notes == second.Notes;
            result &= first.ProviderMod == second.ProviderMod;
            result &= first.ReviewerMod == second.ReviewerMod;
            result &= first.ReviewerDx == second.ReviewerDx;
            result &= first.ProviderDx == second.ProviderDx;
            result &= first.ProviderProcedure == second.ProviderProcedure;
            result &= first.ReviewerProcedure == second.ReviewerProcedure;
            result &= first.ProviderProcedureModifiers == second.ProviderProcedureModifiers;
            result &= first.ReviewerProcedureModifiers == second.ReviewerProcedureModifiers;
            result &= first.ReportOptionsName == second.ReportOptionsName;
            result &= first.Status == second.Status;
            result &= first.Variance == second.Variance;
            result &= first.BilledEM == second.BilledEM;
            result &= first.Attending == second.Attending;
            result &= first.Requesting == second.Requesting;
            result &= first.Specialty == second.Specialty;
            result &= first.Service == second.Service;
            result &= first.SubService == second.SubService;
            result &= first.NoteMacro == second.NoteMacro;
            result &= first.Reviewer == second.Reviewer;
            return result;
        }

        /// <summary>
        /// Negates ==, so the same rules apply, including that ADUserSID is left out.
        /// </summary>
        public static bool operator !=(clsReportOptionsData first, iReportOptions second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Builds a new object from an OfficeServer.ReportOptions row; a null row gives null. The
        /// twelve bool flags are set to false rather than read from orig. The constructor runs
        /// first, so a fresh GUID is generated and then replaced by orig.ReportOptionsID. The
        /// AttendingIDs and RequestingIDs caches start empty and parse the copied text on first
        /// read.
        /// </summary>
        public static explicit operator clsReportOptionsData(OfficeServer.ReportOptions orig)
        {
            if (orig is null) { return null; }
            return new clsReportOptionsData
            {
                ReportOptionsID = orig.ReportOptionsID,
                UserID = orig.UserID,
                OfficeID = orig.OfficeID,
                VisitSummaryXML = orig.VisitSummaryXML,
                HistoryLevel = false,
                ExamLevel = false,
                DecisionLevel = false,
                Notes = false,
                ProviderMod = false,
                ReviewerMod = false,
                ReviewerDx = false,
                ProviderDx = false,
                ProviderProcedure = false,
                ReviewerProcedure = false,
                ProviderProcedureModifiers = false,
                ReviewerProcedureModifiers = false,
                ReportOptionsName = orig.ReportOptionsName,
                Status = orig.Status,
                Variance = orig.Variance,
                BilledEM = orig.BilledEM,
                Attending = orig.Attending,
                Requesting = orig.Requesting,
                Specialty = orig.Specialty,
                Service = orig.Service,
                SubService = orig.SubService,
                NoteMacro = orig.NoteMacro,
                Reviewer = orig.Reviewer,
                ADUserSID = orig.ADUserSID
            };
        }

        /// <summary>
        /// Same mapping as the OfficeServer operator above, for an OfficeServerSqlite.ReportOptions
        /// row.
        /// </summary>
        public static explicit operator clsReportOptionsData(OfficeServerSqlite.ReportOptions orig)
        {
            if (orig is null) { return null; }
            return new clsReportOptionsData
            {
                ReportOptionsID = orig.ReportOptionsID,
                UserID = orig.UserID,
                OfficeID = orig.OfficeID,
                VisitSummaryXML = orig.VisitSummaryXML,
                HistoryLevel = false,
                ExamLevel = false,
                DecisionLevel = false,
                Notes = false,
                ProviderMod = false,
                ReviewerMod = false,
                ReviewerDx = false,
                ProviderDx = false,
                ProviderProcedure = false,
                ReviewerProcedure = false,
                ProviderProcedureModifiers = false,
                ReviewerProcedureModifiers = false,
                ReportOptionsName = orig.ReportOptionsName,
                Status = orig.Status,
                Variance = orig.Variance,
                BilledEM = orig.BilledEM,
                Attending = orig.Attending,
                Requesting = orig.Requesting,
                Specialty = orig.Specialty,
                Service = orig.Service,
                SubService = orig.SubService,
                NoteMacro = orig.NoteMacro,
                Reviewer = orig.Reviewer,
                ADUserSID = orig.ADUserSID
            };
        }

        /// <summary>
        /// Returns the entity that should receive orig's values, already filled in, or null. A
        /// non-null dest is used as it is. When dest is null, ef_Office is searched for a row with
        /// orig's ReportOptionsID; an existing row is reused, otherwise a new entity is created,
        /// which this method does not add to the context. isOfficeServer selects the context and
        /// entity types, and dest must be of the matching type or the cast below throws
        /// InvalidCastException.
        /// </summary>
        public static iReportOptions CopyProperties(clsReportOptionsData orig, object dest, DbContext ef_Office, bool isOfficeServer = true)
        {
            if (!(dest is null))
            {
                if (orig is null)
                {
                    // A null source clears dest, so the check below returns null.
                    dest = null;
                }
            }
            else if (!(orig is null))
            {
                if (isOfficeServer)
                {
                    var dbo = ((OfficeServer.efOffice)ef_Office).ReportOptions.Where(o => o.ReportOptionsID == orig.ReportOptionsID);
                    // A stored row with the same ID is updated in place rather than a second
                    // entity being created for that ID.
                    if (dbo.Any())
                    {
                        dest = dbo.First();
                    }
                    else if (dest is null)
                    {
                        dest = new OfficeServer.ReportOptions();
                    }
                }
                else
                {
                    var dbo = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).ReportOptions.Where(o => o.ReportOptionsID == orig.ReportOptionsID);
                    if (dbo.Any())
                    {
                        dest = dbo.First();
                    }
                    else if (dest is null)
                    {
                        dest = new OfficeServerSqlite.ReportOptions();
                    }
                }
            }
            // The result is null whenever orig is null, whatever dest was.
            if (dest is null || orig is null) { return null; }
            if (isOfficeServer)
            {
                return CopyProperties(orig, (iReportOptions)((OfficeServer.ReportOptions)dest), isOfficeServer);
            }
            
            return CopyProperties(orig, (iReportOptions)((OfficeServerSqlite.ReportOptions)dest), isOfficeServer);
        }

        /// <summary>
        /// Writes every property from orig onto dest, including ADUserSID, but sets the twelve bool
        /// flags to false instead of copying them.
        /// </summary>
        static iReportOptions CopyProperties(clsReportOptionsData orig, iReportOptions dest, bool isOfficeServer)
        {
            dest.ReportOptionsID = orig.ReportOptionsID;
            dest.UserID = orig.UserID;
            dest.OfficeID = orig.OfficeID;
            dest.VisitSummaryXML = orig.VisitSummaryXML;
            dest.HistoryLevel = false;
            dest.ExamLevel = false;
            dest.DecisionLevel = false;
            dest.Notes = false;
            dest.ProviderMod = false;
            dest.ReviewerMod = false; 
            dest.ReviewerDx = false;
            dest.ProviderDx = false;
            dest.ProviderProcedure = false;
            dest.ReviewerProcedure = false;
            dest.ProviderProcedureModifiers = false;
            dest.ReviewerProcedureModifiers = false;  
            dest.ReportOptionsName = orig.ReportOptionsName;
            dest.Status = orig.Status;
            dest.Variance = orig.Variance;
            dest.BilledEM = orig.BilledEM;
            dest.Attending = orig.Attending;
            dest.Requesting = orig.Requesting;
            dest.Specialty = orig.Specialty;
            dest.Service = orig.Service;
            dest.SubService = orig.SubService;
            dest.NoteMacro = orig.NoteMacro;
            dest.Reviewer = orig.Reviewer;
            dest.ADUserSID = orig.ADUserSID;
            return dest;
        }

        /// <summary>
        /// Because of the prefix, a change to UserID is reported as "ReportOptions.UserID".
        /// Handlers that compare against the bare property name will not match.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ReportOptions." + propertyName));
            }
        }

        /// <summary>
        /// Requires exactly the same runtime type, so an instance of a subclass is never Equal to a
        /// base instance. Casting both sides to object makes == a reference comparison, which
        /// bypasses the field-comparing operator. Equals is therefore true only for the same
        /// instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            //Check for null and compare run-time types.
            if ((obj == null) || this.GetType() != obj.GetType())
                return false;
            else
            {
                clsReportOptionsData user = (clsReportOptionsData)obj;
                return ((object)user == (object)this);
            }
        }
        /// <summary>
        /// Each backing field except ADUserSID is folded in by multiplying the running value by
        /// -1521134295 and adding that field's hash. Int arithmetic is unchecked by default, so
        /// overflow wraps instead of throwing. Null strings hash to 0 through EqualityComparer. The
        /// result changes whenever any of these fields changes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 910360844;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReportOptionsID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strOfficeID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitSummaryXML);
            hashCode = hashCode * -1521134295 + blnHistoryLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnExamLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDecisionLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnNotes.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderMod.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerMod.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerDx.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderDx.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + blnProviderProcedureModifiers.GetHashCode();
            hashCode = hashCode * -1521134295 + blnReviewerProcedureModifiers.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReportOptionsName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strStatus);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVariance);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strBilledEM);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strAttending);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strRequesting);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strSpecialty);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strService);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strSubService);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strNoteMacro);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strReviewer);
            return hashCode;
        }
        /// <summary>
        /// Null or empty input gives null, not an empty &lt;Providers/&gt;. Duplicates are removed
        /// while keeping first-occurrence order, so ["7","3","7"] becomes &lt;Providers&gt; with
        /// &lt;ID&gt;7&lt;/ID&gt; then &lt;ID&gt;3&lt;/ID&gt;. XDocument.ToString writes no XML
        /// declaration.
        /// </summary>
        private string ProviderIDsToXML(List<string> IDs)
        {
            if (IDs is null || IDs.Count == 0) { return null; }
            var xml = new XDocument();
            var providers = new XElement("Providers");
            foreach (var id in IDs.Distinct())
            {
                providers.Add(new XElement("ID", id));
            }
            xml.Add(providers);
            return xml.ToString();
        }

        private List<string> ProviderXMLToIDs(string xml)
        {
            if (string.IsNullOrEmpty(xml)) { return null; }
            try
            {
                XDocument doc = XDocument.Parse(xml);
                List<string> IDs = new List<string>();
                foreach (XElement element in doc.Elements("ID"))
                {
                    IDs.Add(element.Value);
                }
                return IDs;
            }
            catch { }
            return null;
        }

        /*
         *  Report Options
         */
        void ResetXMLHelpers()
        {
            // Clearing doc makes XML parse VisitSummaryXML again on the next read. Each other
            // field caches something derived from doc and would otherwise keep values from the old
            // text. AttendingIDs and RequestingIDs have their own caches and are not cleared here.
            doc = null;
            _ReportTypeNameXML = null;
            _ReportColumns = null;
            _ReportChecks = null;
            _SummaryNotes = null;
            _ColumnLayoutXML = null;
        }

        /// <summary>
        /// Parsed form of VisitSummaryXML. It stays null until XML is first read, and again after
        /// each change to VisitSummaryXML.
        /// </summary>
        XDocument doc;
        public XDocument XML
        {
            get
            {
                // Parsing happens on first read, so invalid VisitSummaryXML throws XmlException
                // here rather than when it is assigned.
                if(doc is null)
                {
                    doc = XDocument.Parse(VisitSummaryXML);
                }
                return doc;
            }
        }
        string _ReportTypeNameXML;
        public string ReportTypeNameXML
        {
            get
            {
                // Takes the name of the first descendant of <Options> in document order, which is
                // its first child element. With "<Options/>" there is no such element and the
                // result is string.Empty. That value is cached because it is not null.
                if(_ReportTypeNameXML is null)
                {
                    _ReportTypeNameXML = XML.Element("Options").Descendants().FirstOrDefault()?.Name?.ToString() ?? string.Empty;
                }
                return _ReportTypeNameXML;
            }
        }
        /// <summary>
        /// Turns the element name into display text: "-" becomes "&amp;", "_" becomes a space and
        /// "/" is removed, so Visit_-_Summary reads "Visit &amp; Summary". The result is not cached
        /// and is recomputed on each read.
        /// </summary>
        public string ReportTypeName
        {
            get
            {
                return ReportTypeNameXML.Replace("-", "&").Replace("_", " ").Replace("/","");
            }
        }

        List<string> _ReportColumns;
        public List<string> ReportColumns
        {
            get
            {
                // Reads the text of each <ListViewItem> under <Items> of that first element.
                // First() throws InvalidOperationException when <Options> has no children, as with
                // the constructor's default. If <Items> is missing, the null-conditional chain
                // yields null, which is not cached, so the lookup repeats on every read.
                if(_ReportColumns is null)
                {
                    _ReportColumns = XML.Element("Options").Descendants().First().Element("Items")?.Elements("ListViewItem")
                        ?.Select(o => { return o.Value; }).ToList();
                }
                return _ReportColumns;
            }
        }

        List<string> _ReportChecks;
        public List<string> ReportChecks
        {
            get
            {
                // Follows the same path as ReportColumns but collects <CheckBoxItem> entries. Here
                // <Items> must exist, or a NullReferenceException is thrown.
                if (_ReportChecks is null)
                {
                    _ReportChecks = XML.Element("Options").Descendants().First().Element("Items").Elements("CheckBoxItem")
                        ?.Select(o => { return o.Value; }).ToList();
                }
                return _ReportChecks;
            }
        }
        string _SummaryNotes;
        public string SummaryNotes
        {
            get
            {
                // Takes the text of <rtbxSelectedVisitNotes> under <Items>, and XElement.Value
                // joins the text of any nested elements. Both <Items> and that element must exist,
                // or a NullReferenceException is thrown.
                if(_SummaryNotes is null)
                {
                    _SummaryNotes = XML.Element("Options").Descendants().First().Element("Items")
                        .Element("rtbxSelectedVisitNotes").Value ?? string.Empty;
                }
                return _SummaryNotes;
            }
        }
        XElement _ColumnLayoutXML;
        public XElement ColumnLayout
        {
            get
            {
                // Elements().First() picks the same first child of <Options> that
                // Descendants().First() gives the other properties. The result is its
                // <Items><Columns> element, or null if <Columns> is absent, in which case the
                // lookup repeats on each read. The cached XElement belongs to doc, so edits made
                // to it change the parsed tree but not the VisitSummaryXML text.
                if(_ColumnLayoutXML is null)
                {
                    _ColumnLayoutXML = XML.Element("Options").Elements().First().Element("Items").Element("Columns");
                }
                return _ColumnLayoutXML;
            }
        }
    }
}
