/*
 * Turns already-loaded visit entities into a flat DataTable of audit summary rows, and serialises
 * note macros into a small XML string. The constructor keeps the office object, takes an entity
 * context from it, and prepares transaction options that combine the configured timeout with
 * read-uncommitted isolation. FillVisitSummariesDataTable first builds the full column schema and
 * reads two configuration switches. It then fills one row for each visit that has a final record:
 * dates, people, the service-type path, level text, variance from ReadVariance, fee and RVU totals
 * from VisitCalculations, issue XML from makeXML, and points from per-office point preferences.
 * ADUserLookup is read during that pass, so a caller that wants reviewer names resolved by SID
 * must fill it first.
 */
using Mibemex;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitProcedures;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security.Principal;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml.Linq;
using OfficeServer;
using Mibemex.DataAccess.Office.Calculations;
using System.Threading;
using System.Data.Entity;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.PointPreferences;
using System.Transactions;
using Mibemex.DataAccess;
using System.Runtime.Remoting.Contexts;
using System.DirectoryServices.AccountManagement;
using Mibemex.DataAccess.Office.VisitMaster;



namespace Mibemex.DataAccess.Office.VisitSummaries
{
    // The user-visible (public) interface for the VisitSummaries object
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Maps a reviewer's AD SID to a display name; FillVisitSummariesDataTable consults it only
        /// when a visit has no linked user record but does carry a SID, and a null dictionary is
        /// tolerated.
        /// </summary>
        public Dictionary<string, string> ADUserLookup;
        public Dictionary<string, string> OfficeLookup;
        public Dictionary<string, string> SpecialtyLookup;
        private OfficeServer.efOffice globef_Office;
        private clsOffice cls_Office;
        private object QueueLock = new object();
        private TransactionOptions transactionOptions;
        public bool InvalidTPFound;
        static DataTable dtVisitSummaries;

        Dictionary<String, Dictionary<string, string>> pointsLookup;

        private volatile bool QueryFinished;
        Queue<VisitSummariesObjects> qVisitSummaries;



        /// <summary>
        /// The office object must already be usable, because its entity context is requested here
        /// at once, not on first use.
        /// </summary>
        public clsVisitSummaries(clsOffice _Office)
        {
            cls_Office = _Office;
            globef_Office = cls_Office.GetEntity(false);
            transactionOptions = new TransactionOptions();
            // Only the timeout is taken from the shared "TransactionOptions" value; the isolation
            // level is always overridden on the next line.
            transactionOptions.Timeout = MibemexVariables.GetData<TransactionOptions>("TransactionOptions").Timeout;
            // Read-uncommitted lets transactions built from these options read rows other
            // transactions have not yet committed, trading consistency for fewer blocking waits.
            transactionOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted;
        }

        void RunGetVisitSummary(IEnumerable<string> _OfficeIDs, clsVisitMasterData _visitID = null)
        {
        }

        void RunGetVisitSummaryArchive(IEnumerable<string> OfficeIDs, string visitID = null)
        {
        }


        /// <summary>
        /// Replaces every match of ampersReg in the input with "&amp;amp;"; both makeXML overloads
        /// pass macro names and contents through it before placing them inside CDATA sections.
        /// </summary>
        static string escapeForXML(string input)
        {
            return ampersReg.Replace(input, "&amp;");
        }

        void RunGetDeleteVisits(IEnumerable<string> OfficeIDs, string visitID = null)
        {
        }

        /// <summary>
        /// Produces "&lt;table&gt;" holding one "&lt;row&gt;" per macro with its ID, type, name and
        /// contents, the last two wrapped in CDATA; an empty list yields
        /// "&lt;table&gt;&lt;/table&gt;".
        /// </summary>
        public static string makeXML(List<OfficeServer.NoteMacros> irdoc)
        {
            System.Text.StringBuilder Result = new System.Text.StringBuilder("<table>");

            foreach (var nm in irdoc)
            {
                Result.Append("<row><NoteMacroID>" + nm.NoteMacroID + "</NoteMacroID><macroType>" + nm.MacroTypeID.ToString() + "</macroType><macroName><![CDATA[" + escapeForXML(nm.MacroName) + "]]></macroName><macroContents><![CDATA[" + escapeForXML(nm.MacroContents) + "]]></macroContents></row>");
            }
            Result.Append("</table>");
            return Result.ToString();
        }

        /// <summary>
        /// Same element layout as the entity overload, so callers get identical XML whether they
        /// hold entity macros or their data-object copies.
        /// </summary>
        public static string makeXML(List<clsNoteMacrosData> irdoc)
        {
            System.Text.StringBuilder Result = new System.Text.StringBuilder("<table>");

            foreach (var nm in irdoc)
            {
                Result.Append("<row><NoteMacroID>" + nm.NoteMacroID + "</NoteMacroID><macroType>" + nm.MacroTypeID.ToString() + "</macroType><macroName><![CDATA[" + escapeForXML(nm.MacroName) + "]]></macroName><macroContents><![CDATA[" + escapeForXML(nm.MacroContents) + "]]></macroContents></row>");
            }
            Result.Append("</table>");
            return Result.ToString();
        }


        // Fill the data table with data
        private DataTable FillVisitSummariesDataTable(List<OfficeServer.VisitMaster> lst)
        {
            // Create "lookup" tables for conversion of
            // history level, exam level, and decision level
            Hashtable levelHistory = new Hashtable();
            // Exam levels carry an extra key "5" that also reads "Focused", and they have no blank
            // keys; unknown exam levels are instead caught by the ContainsKey test when the row is
            // filled.
            Hashtable levelExam = new Hashtable();

            levelHistory.Add("1", "Focused");
            levelHistory.Add("2", "Expanded");
            levelHistory.Add("3", "Detailed");
            levelHistory.Add("4", "Comprehensive");
            // These don't exist at the time of this writing.  Just in case they were to appear, let the summary just leave them blank.
            levelHistory.Add("", "");
            levelHistory.Add("-1", "");
            levelHistory.Add("0", "");

            levelExam.Add("1", "Focused");
            levelExam.Add("2", "Expanded");
            levelExam.Add("3", "Detailed");
            levelExam.Add("4", "Comprehensive");
            levelExam.Add("5", "Focused");

            // Decision keys "", "-1" and "0" map to empty text, so those levels leave the Decision
            // cell unset, the same way a null level does.
            Hashtable levelDecision = new Hashtable();
            levelDecision.Add("1", "Straightforward");
            levelDecision.Add("2", "Low");
            levelDecision.Add("3", "Moderate");
            levelDecision.Add("4", "High");
            // These don't exist at the time of this writing.  Just in case they were to appear, let the summary just leave them blank.
            levelDecision.Add("", "");
            levelDecision.Add("-1", "");
            levelDecision.Add("0", "");


            // Caches each office's point preferences, null included, for the span of one call, so
            // later visits from the same office reuse the first lookup.
            Dictionary<string, clsPointPreferencesData> officePoints = new Dictionary<string, clsPointPreferencesData>();
            // We need to create the data table whenever we use this function.
            DataTable dtVisitSummaries = new DataTable();
            // We must build the data table with all the necessary columns right away.
            dtVisitSummaries.Columns.Add(new DataColumn("Pat. ID"));
            // Columns created without a type hold strings; typed date columns receive either a
            // DateTime or DBNull, never text.
            dtVisitSummaries.Columns.Add(new DataColumn("Visit Dt.", typeof(DateTime)));
            dtVisitSummaries.Columns.Add(new DataColumn("Audit Dt.", typeof(DateTime)));
            dtVisitSummaries.Columns.Add(new DataColumn("Patient", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Payor", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Fee Schedule", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Stat", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Service Type", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("SubService Type", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("History", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Exam", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Decision", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Exam Type Id", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("ProviderID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Additional Provider ID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Additional Provider", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("SpecialtyID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Specialty", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("ReviewerID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Reviewer", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider Code", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("TP", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("SplitShared", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("ResidentID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Resident", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Reviewer Code", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Var"));
            dtVisitSummaries.Columns.Add(new DataColumn("Diff", typeof(float)));
#pragma warning disable CA1305 // Specify IFormatProvider
            dtVisitSummaries.Columns.Add(new DataColumn("ProviderFee", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("UserFee", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("ProviderRVU", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("UserRVU", typeof(string)));
#pragma warning restore CA1305 // Specify IFormatProvider
            dtVisitSummaries.Columns.Add(new DataColumn("DC"));
            dtVisitSummaries.Columns.Add(new DataColumn("IT", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("RequestingProviderID"));
            dtVisitSummaries.Columns.Add(new DataColumn("Requester", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("DOB", typeof(DateTime)));
            dtVisitSummaries.Columns.Add(new DataColumn("Notes", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("ChildVisitID", typeof(string)));
            // The Procedures and Diagnosis columns keep whole XDocument objects so that detail
            // popups can read them later without another query.
            dtVisitSummaries.Columns.Add(new DataColumn("Procedures", typeof(XDocument)));
            dtVisitSummaries.Columns.Add(new DataColumn("ProceduresTotal", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("ProceduresAccurate", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("Diagnosis", typeof(XDocument)));
            dtVisitSummaries.Columns.Add(new DataColumn("DiagnosisTotal", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("DiagnosisAccurate", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider Mod", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Reviewer Mod", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Reviewer Dx", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider Dx", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("User Proc", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider Proc", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("User Proc Mod", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Provider Proc Mod", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Office", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("OfficeID", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("Points", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("issuesAndRecommendations", typeof(string)));
            dtVisitSummaries.Columns.Add(new DataColumn("VisitID", typeof(int)));
            dtVisitSummaries.Columns.Add(new DataColumn("FeeConversionFactor", typeof(string)));
            // Hidden columns, not displayed
            dtVisitSummaries.Columns.Add(new DataColumn("ServicetypeID"));
            dtVisitSummaries.Columns.Add(new DataColumn("SubserviceTypeID"));
            dtVisitSummaries.Columns.Add(new DataColumn("IsTransportingNeonate"));
            dtVisitSummaries.Columns.Add(new DataColumn("PsycheTime"));
            dtVisitSummaries.Columns.Add(new DataColumn("ProlongedFaceToFace"));
            dtVisitSummaries.Columns.Add("AuditedDocumentID");
            dtVisitSummaries.Columns.Add("AuditedDocument");
            dtVisitSummaries.Columns.Add("AuditedDocumentName");
            // The source entity and a slot for its data object travel inside each row; Data is set
            // to null here and is not filled by this method.
            dtVisitSummaries.Columns.Add("EntityObject", typeof(OfficeServer.VisitMaster));
            dtVisitSummaries.Columns.Add("Data", typeof(clsVisitMasterData));
            dtVisitSummaries.Columns.Add("VisitMasterID");
            dtVisitSummaries.Columns.Add("Revision Dt.", typeof(DateTime));


            // TimeTypeID stays DBNull when a visit has no service type ID, becomes 0 when no dated
            // service-type entry matches, and otherwise takes the matching entry's value.
            dtVisitSummaries.Columns.Add("TimeTypeID", typeof(byte));


            MibemexConfiguration icig = new MibemexConfiguration();
            string UseOtherService = icig.GetValue("UseOtherService", false, false);
            // A missing setting comes back empty and is treated as false; any other value must be
            // text that bool.Parse accepts, such as "True" or "false", or parsing throws.
            if (UseOtherService == "")
            {
                UseOtherService = "false";
            }
            bool bUseOtherService = bool.Parse(UseOtherService);



            // DxByVisit is passed to VisitCalculations and decides how diagnoses are tallied for
            // each visit.
            bool bDxByVisit = icig.GetBool("DxByVisit", false, false, false);


            foreach (OfficeServer.VisitMaster result in lst)  //results from the filter are already loaded with all results using the .Include methods.
            {
                // Visits with no final record are skipped entirely, so the table can hold fewer
                // rows than the input list.
                if (result.VisitFinal is not null)
                {
                    {
                        if (result.ChildVisit is not null)
                        {
                            // Points the child visit back at its parent in memory, so code working
                            // from the child can reach this visit without a further load.
                            result.ChildVisit.ParentVisit = result;
                        }


                        DataRow dr = dtVisitSummaries.NewRow();
                        dr["Data"] = null;
                        dr["EntityObject"] = result;
                        dr["VisitID"] = result.VisitSecondaryID;
                        dr["VisitMasterID"] = result.VisitID;
                        // A missing patient gives an empty Patient ID, while the Patient name cell
                        // is simply left unset.
                        dr["Pat. ID"] = result.Patients is object ? result.Patients.PatientID : "";
                        // A missing date and DateTime.MinValue are both stored as DBNull, so they
                        // appear blank instead of as year 1.
                        dr["Visit Dt."] = (result.VisitDate ?? DateTime.MinValue) == DateTime.MinValue ? (object)DBNull.Value : result.VisitDate;
                        dr["Audit Dt."] = (result.AuditDate ?? DateTime.MinValue) == DateTime.MinValue ? (object)DBNull.Value : result.AuditDate;
                        // Revision Dt. falls back to the audit date, with the same
                        // MinValue-to-DBNull rule, when no revision date is recorded.
                        dr["Revision Dt."] = result.RevisionDate is null ? ((result.AuditDate ?? DateTime.MinValue) == DateTime.MinValue ? (object)DBNull.Value : result.AuditDate) : result.RevisionDate;
                        // Payor and Fee Schedule are set to null when the related entity is
                        // absent, and a null value stores as DBNull in the row.
                        dr["Payor"] = result.Payors is null ? null : result.Payors.PayorName;
                        dr["FeeConversionFactor"] = result.FeeConversionFactor;
                        dr["Fee Schedule"] = result.VisitFinal.FeeSchedules is null ? null : result.VisitFinal.FeeSchedules.FeeScheduleName;
                        string sPatientName;
                        if (result.Patients is not null)
                        {
                            sPatientName = GetNameText(result.Patients.LastName, result.Patients.FirstName);
                            // An empty formatted name leaves the cell DBNull; the provider,
                            // additional provider, reviewer, resident and requester blocks below
                            // follow the same rule.
                            if (sPatientName.Length > 0)
                            {
                                // initialize the dataTable w/ the name
                                dr["Patient"] = sPatientName;
                            }
                        }

                        // Unlike the visit and audit dates, a missing birth date is stored as
                        // DateTime.MinValue rather than DBNull.
                        dr["DOB"] = result.Patients is null ? DateTime.MinValue : (string.IsNullOrEmpty(result.Patients.DOB) ? DateTime.MinValue : DataConversion.ToDateTime(result.Patients.DOB));
                        dr["AuditedDocumentID"] = result.AuditedDocumentID;
                        if (result.Documents != null)
                            dr["AuditedDocumentName"] = result.Documents.DocumentName;
                        // A status that converts to true, or that contains "Est" anywhere, is
                        // shown as "Est"; every other status is shown as "New".
                        if (DataConversion.ToBoolean(result.Status) || result.Status.Contains("Est"))
                        {
                            dr["Stat"] = "Est";
                        }
                        else
                        {
                            dr["Stat"] = "New";
                        }

                        string ServiceType = "";

                        ///////////////////////////////////////////////////
                        // This "polish" just displays the heirarchy of Service Type
                        ///////////////////////////////////////////////////
                        {
                            var hierarcy = new List<string>();
                            if (result.ServiceTypeID.HasValue)
                            {
                                // Finds the cached service type with this ID whose begin and end
                                // dates enclose the visit date; a null visit date makes those
                                // lifted comparisons false, so nothing matches.
                                clsServiceTypesData st = MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes").Where(o => o.ServiceTypeID == result.ServiceTypeID && o.BeginDate <= result.VisitDate && o.EndDate >= result.VisitDate).FirstOrDefault();
                                if (st is not null)
                                {
                                    dr["TimeTypeID"] = st.TimeTypeID;
                                    hierarcy.Add(st.ServiceType);

                                    // Walks up the parent chain and then reverses it so the path
                                    // reads root first, e.g. a type "Office Visit" whose parent is
                                    // "E/M" becomes "E/M - Office Visit".
                                    clsServiceTypesData temp = st.Parent;
                                    while (temp is not null)
                                    {
                                        hierarcy.Add(temp.ServiceType);
                                        temp = temp.Parent;
                                    }
                                    hierarcy.Reverse();
                                    ServiceType = string.Join(" - ", hierarcy.ToArray());
                                }
                                else
                                    dr["TimeTypeID"] = 0;
                            }
                        }

                        dr["Service Type"] = ServiceType;

                        // SubserviceTypeID is written as "-1" for every row.
                        dr["SubserviceTypeID"] = "-1";

                        // The history text comes straight from the lookup table, so a level of 0
                        // or -1 yields empty text, while levels 1 to 4 yield their names.
                        dr["History"] = result.VisitFinal.HistoryLevel is not null ? levelHistory[result.VisitFinal.HistoryLevel.ToString()].ToString() : "";
                        // A known exam level gets " (95)" when ExamTypeID is 12, 13 or 14 and "
                        // (97)" otherwise; e.g. level 3 with type 13 gives "Detailed (95)" and
                        // with type 1 gives "Detailed (97)", while an unknown level gives "" and
                        // the cell stays unset.
                        string Exam = result.VisitFinal.ExamLevel is null ? "" : (levelExam.ContainsKey(result.VisitFinal.ExamLevel.ToString()) ? (result.VisitFinal.ExamTypeID.ToString() == "12" || result.VisitFinal.ExamTypeID.ToString() == "13" || result.VisitFinal.ExamTypeID.ToString() == "14") ? (levelExam[result.VisitFinal.ExamLevel.ToString()].ToString() + " (95)") : (levelExam[result.VisitFinal.ExamLevel.ToString()].ToString() + " (97)") : "");
                        if (!string.IsNullOrEmpty(Exam))
                        {
                            dr["Exam"] = Exam;
                        }
                        var Decision = result.VisitFinal.DecisionLevel is null ? "" : levelDecision[result.VisitFinal.DecisionLevel.ToString()].ToString();
                        if (!string.IsNullOrEmpty(Decision))
                        {
                            dr["Decision"] = Decision;
                        }
                        string sProviderName;
                        if (result.ProvidersAttending is not null)
                        {
                            dr["ProviderID"] = result.ProvidersAttending.ProviderID;
                            sProviderName = GetNameText(result.ProvidersAttending.LastName, result.ProvidersAttending.FirstName);
                            if (sProviderName.Length > 0)
                            {
                                // initialize the dataTable w/ the name
                                dr["Provider"] = sProviderName;
                            }
                            dr["SpecialtyID"] = result.ProvidersAttending.SpecialtyID;
                            if (result.ProvidersAttending.Specialties is not null)
                            {
                                dr["Specialty"] = result.ProvidersAttending.Specialties.Specialty;
                            }
                        }

                        string sProviderName2;
                        if (result.AdditionalProvider is not null)
                        {
                            dr["Additional Provider ID"] = result.AdditionalProvider.ProviderID;
                            sProviderName2 = GetNameText(result.AdditionalProvider.LastName, result.AdditionalProvider.FirstName);
                            if (sProviderName2.Length > 0)
                            {
                                // initialize the dataTable w/ the name
                                dr["Additional Provider"] = sProviderName2;
                            }
                        }

                        string sUserName;
                        if (result.Users is not null)
                        {
                            dr["ReviewerID"] = result.Users.UserID;
                            sUserName = GetNameText(result.Users.LastName, result.Users.FirstName);
                            if (sUserName.Length > 0)
                            {
                                // initialize the dataTable w/ the name
                                dr["Reviewer"] = sUserName;
                            }
                        }
                        else if (!string.IsNullOrEmpty(result.ADUserSID))
                        {
                            // With no linked user record, the SID lookup is tried first and the
                            // stored reviewer name is the fallback; the name is also used when no
                            // SID is present.
                            if (ADUserLookup is not null && ADUserLookup.TryGetValue(result.ADUserSID, out string s))
                                dr["Reviewer"] = s;
                            else
                                dr["Reviewer"] = result.ReviewerName;
                        }
                        else
                        {
                            dr["Reviewer"] = result.ReviewerName;
                        }

                        if (!string.IsNullOrEmpty(result.VisitFinal.ProviderCode))
                        {
                            dr["Provider Code"] = result.VisitFinal.ProviderCode;
                        }
                        if (result.TeachingCode is not null)
                        {
                            dr["TP"] = result.TeachingCode;
                        }
                        if (!string.IsNullOrEmpty(result.SplitSharedCode))
                        {
                            dr["SplitShared"] = result.SplitSharedCode;
                        }
                        if (result.Residents is not null)
                        {
                            dr["ResidentID"] = result.Residents.ResidentID;
                        }
                        string sResidentName;
                        if (result.Residents is not null)
                        {
                            sResidentName = GetNameText(result.Residents.LastName, result.Residents.FirstName);

                            if (sResidentName.Length > 0)
                            {
                                // initialize the dataTable w/ the name
                                dr["Resident"] = sResidentName;
                            }
                        }

                        if (!string.IsNullOrEmpty(result.VisitFinal.UserCode))
                        {
                            dr["Reviewer Code"] = result.VisitFinal.UserCode;
                        }

                        // The stored variance wins; without it, the reviewer code and the provider
                        // code are compared to derive one.
                        string Var = ReadVariance(result.VisitFinal.Variance, result.VisitFinal.UserCode, result.VisitFinal.ProviderCode);
                        dr["Var"] = Var;
                        if (result.VisitFinal.isNeonatalTransport != null)
                            dr["IsTransportingNeonate"] = result.VisitFinal.isNeonatalTransport.ToString();
                        dr["PsycheTime"] = result.VisitFinal.PsychTime.ToString();
                        dr["ProlongedFaceToFace"] = result.VisitFinal.ProlongedTime.ToString();



                        // The DC cell stays DBNull unless the final record's DC flag is set.
                        if (result.VisitFinal.DC)
                        {
                            dr["DC"] = "-DC";
                        }
                        if (result.MetIncidentToRequirements != null)
                            dr["IT"] = result.MetIncidentToRequirements.ToString();
                        dr["Notes"] = result.Notes;
                        if (result.ChildVisitID is not null)
                        {
                            dr["ChildVisitID"] = result.ChildVisitID;
                        }

                        // Fees, RVUs & Proc/Dx totals
                        XDocument Dx, Dxs;
                        // VisitCalculations returns two XML documents through out parameters; the
                        // one filled into Dxs goes to the Procedures column and Dx goes to
                        // Diagnosis, and the using block disposes the calculator once the totals
                        // are read.
                        using (var vcData = new VisitCalculations(result.VisitProcedures, result.VisitDiagnosis, out Dxs, out Dx, bDxByVisit))
                        {
                            //stroring the xml for the popups. .
                            dr["Diagnosis"] = Dx;
                            dr["Procedures"] = Dxs;
                            // Accuracy counts and fee and RVU sums are taken only when the visit
                            // has at least one procedure.
                            if (result.VisitProcedures.Any())
                            {
                                //  cac visit calculations.
                                dr["DiagnosisTotal"] = vcData.DxTotal;
                                dr["DiagnosisAccurate"] = vcData.DxAccurate;
                                dr["ProceduresTotal"] = vcData.ProcedureTotal;
                                dr["ProceduresAccurate"] = vcData.ProcedureAccurate;

                                FeeRVUData FeeRvu = vcData.GetFSTotals(bUseOtherService); // this call sums the fees and RVUs.
                                dr["ProviderFee"] = FeeRvu.ProviderFee;
                                dr["UserFee"] = FeeRvu.UserFee;
                                dr["ProviderRVU"] = FeeRvu.ProviderRVU;
                                dr["UserRVU"] = FeeRvu.UserRVU;
                            }
                            else
                            {
                                // A visit with no procedures gets zero counts and zero amounts,
                                // formatted like the computed ones: currency for fees and up to
                                // five decimals for RVUs.
                                dr["DiagnosisTotal"] = 0;
                                dr["DiagnosisAccurate"] = 0;
                                dr["ProceduresTotal"] = 0;
                                dr["ProceduresAccurate"] = 0;
                                dr["ProviderFee"] = ((double)0).ToString("C");
                                dr["UserFee"] = ((double)0).ToString("C");
                                dr["ProviderRVU"] = ((double)0).ToString("0.#####");
                                dr["UserRVU"] = ((double)0).ToString("0.#####");
                            }
                        }

                        // The column was created as "Exam Type Id"; DataTable column lookup falls
                        // back to a case-insensitive match, so this name reaches that column.
                        dr["Exam Type ID"] = result.VisitFinal.ExamTypeID;

                        if (result.ProvidersRequesting is not null)
                        {
                            string sRequesterName = GetNameText(result.ProvidersRequesting.LastName, result.ProvidersRequesting.FirstName);
                            if (sRequesterName.Length > 0)
                            {
                                dr["Requester"] = sRequesterName;
                            }
                        }
                        dr["RequestingProviderID"] = result.RequestingProviderID;
                        // Calc the difference between user fee and provider fee
                        double diff = (DataConversion.ToDouble(dr["ProviderFee"].ToString().Replace("$", "")) - DataConversion.ToDouble(dr["UserFee"].ToString().Replace("$", "")));
                        dr["Diff"] = diff.ToString("F");

                        // Offices must be loaded for every visit that is kept, since its name is
                        // read here with no null check.
                        dr["Office"] = result.Offices.Name;
                        dr["OfficeID"] = result.OfficeID;
                        if (result.NoteMacros != null)
                        {
                            dr["issuesAndRecommendations"] = makeXML(result.NoteMacros.ToList());
                        }
                        // Only an office's first appearance in this call reads PointPreferences;
                        // later visits from that office reuse the cached entry, even when it is
                        // null.
                        if (!officePoints.ContainsKey(result.OfficeID))
                            if (result.Offices.PointPreferences == null)
                                officePoints[result.OfficeID] = null;
                            else
                                officePoints[result.OfficeID] = result.Offices.PointPreferences;

                        // Points depend on the office preferences, the visit itself and the
                        // variance string worked out above.
                        dr["Points"] = CalculatePoints(officePoints[result.OfficeID], result, Var);

                        // The row is attached only after every cell is set, so an exception
                        // partway through leaves no half-filled row in the table.
                        dtVisitSummaries.Rows.Add(dr);
                    }
                }
            }
            return dtVisitSummaries;
        }

        /// <summary>
        /// Returns the stored variance unchanged when present; otherwise it compares the two codes,
        /// e.g. "99213" against "99214" gives "WC", and equal codes, both null included, give "0".
        /// </summary>
        private static string ReadVariance(string variance, string code1, string code2)
        {
            if (string.IsNullOrEmpty(variance))
            {
                if (code1 != code2)
                {
                    return "WC";
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return variance;
            }

        }
    }
}
