using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// Records and reads the audit trail: visit opens/closes and saves, management changes and
    /// the changes of the elements of a visit.
    /// </summary>
    public class AuditTrail
    {
        /// <summary>Event classes read back by GetAuditTrails.</summary>
        public enum OperationTypeParameters
        {
            UPDATE = 8
        }

        /// <summary>Tables named in audit rows.</summary>
        public enum TableNameParameters
        {
            Patient = 2,
            AttendingProvider = 3,
            ProvidersRequesting = 4,
            Residents = 5,
            FeeSchedules = 7,
            Payors = 11,
            Users = 12,
            Specialties = 8,
            NoteMacros = 9,
            Modifiers = 10,
            RiskElements = 6
        }

        /// <summary>Event classes of the rows this class writes itself (management rows use UPDATE).</summary>
        private const int INSERT = 4, USED = 13, DELETED = 14, VIEWED = 15, AUDIT_PREP_TABLE = 16, DOCUMENT_TABLE = 18;

        public AuditedXMLData Report { get; set; }

        /// <summary>Exceptions met by the last save, newest on top.</summary>
        public Stack<Exception> Exceptions { get; } = new Stack<Exception>();

        /// <summary>The time stamp audit rows and revisions are written with (UTC unless local is asked for).</summary>
        public static DateTime GetTimeStamp(bool local = false)
        {
            return local ? DateTime.Now : DateTime.UtcNow;
        }

        public static AuditTrailData CreateAuditTrailRow(string tableName, int eventClassID, int eventSourceID, int eventGroupID, XDocument primaryIds)
        {
            return new AuditTrailData
            {
                TableName = tableName,
                EventClassID = eventClassID,
                EventSourceID = eventSourceID,
                EventGroupID = eventGroupID,
                TimeStamp = GetTimeStamp(),
                PrimaryIds = primaryIds
            };
        }

        public static XDocument MakeUserXML(iLoginUser user)
        {
            return new XDocument(new XElement("User",
                new XElement("UserID", user?.UserID),
                new XElement("UserName", user?.UserName)));
        }

        /// <summary>
        /// Keeps the first value seen for an element as its original value and the latest as its new value.
        /// </summary>
        public static void AddToChangedItems(string elementID, object value, Dictionary<string, clsChanges> changes)
        {
            // Before the first visit is shown there is no change list yet (the screens record
            // their starting values while they are built); nothing is recorded then.
            if (changes == null)
            {
                return;
            }
            if (changes.TryGetValue(elementID, out clsChanges change))
            {
                change.NewValue = value;
            }
            else
            {
                changes[elementID] = new clsChanges { ElementID = elementID, OriginalValue = value, NewValue = value };
            }
        }

        /// <summary>Adds the rows of list that are not in lstAuditTrail yet.</summary>
        public static void AddChanges(List<AuditTrailData> list, List<AuditTrailData> lstAuditTrail)
        {
            foreach (AuditTrailData row in list)
            {
                if (!lstAuditTrail.Contains(row))
                {
                    lstAuditTrail.Add(row);
                }
            }
        }

        /// <summary>
        /// Compares an element's new value (by its hash) with the value it had when the visit was
        /// opened: a changed element gets one audit row (kept in Additions and the row list), an
        /// element changed back loses it. True when the element now differs.
        /// </summary>
        public static bool handleElementChange(string ElementID, string ElementName, int ActionID, int newVal, List<AuditTrailData> lstAuditTrailData, Dictionary<string, clsChanges> Changes, Dictionary<string, AuditTrailData> Additions, int Area, XDocument PrimaryIDs)
        {
            if (Changes == null || Additions == null)
            {
                return false;
            }
            bool changed = !Changes.TryGetValue(ElementID, out clsChanges change) || (change.OriginalValue?.GetHashCode() ?? "".GetHashCode()) != newVal;
            if (Additions.TryGetValue(ElementID, out AuditTrailData row))
            {
                lstAuditTrailData?.Remove(row);
                Additions.Remove(ElementID);
            }
            if (changed)
            {
                row = CreateAuditTrailRow(ElementName, ActionID, Area, Area, PrimaryIDs ?? new XDocument(new XElement("PrimaryIds", new XElement("Element", ElementID))));
                Additions[ElementID] = row;
                lstAuditTrailData?.Add(row);
            }
            return changed;
        }

        /// <summary>A PrimaryIds document with one row of the given IDs.</summary>
        private static XDocument PrimaryRow(string uid, string officeID, string displayedName, object revisionDate)
        {
            return new XDocument(new XElement("PrimaryIds", new XElement("table", new XElement("row",
                new XElement("UID", uid), new XElement("OfficeID", officeID),
                new XElement("displayedName", displayedName), new XElement("RevisionDate", revisionDate)))));
        }

        /// <summary>Records that the audit prep became the visit with this secondary ID.</summary>
        public static void LogUsedAuditPrep(clsVisitAuditPrepData auditPrep, iLoginUser user, int visitSecondaryID)
        {
            AuditTrailData row = CreateAuditTrailRow("VisitAuditPrep", USED, AUDIT_PREP_TABLE, 2,
                PrimaryRow(auditPrep.VisitAuditPrepID, auditPrep.OfficeID, auditPrep.PatientID, auditPrep.VisitDate));
            row.AffectedIDs = new XDocument(new XElement("table", new XElement("row", new XElement("SecondaryID", visitSecondaryID))));
            new AuditTrail().SaveManagementAuditTrail(new List<AuditTrailData> { row }, user);
        }

        /// <summary>Records the saving of an audited document (a new one with revision 1, else an edit).</summary>
        public static void LogDocument(clsDocumentsData document, iLoginUser user)
        {
            if (document == null)
            {
                return;
            }
            AuditTrailData row = CreateAuditTrailRow("Audited Document", document.Revision > 1 ? (int)OperationTypeParameters.UPDATE : INSERT, DOCUMENT_TABLE, DOCUMENT_TABLE,
                PrimaryRow(document.DocumentID, document.OfficeID, document.DocumentName, document.RevisionDate));
            new AuditTrail().SaveManagementAuditTrail(new List<AuditTrailData> { row }, user);
        }

        /// <summary>
        /// The visit's audit data for its Encounter Detail report: its own text, number, date and
        /// flag values, its patient and providers, its final codes and its procedures (with the
        /// child visit of a split visit).
        /// </summary>
        public static AuditedXMLData generateXML(clsVisitMasterData visit, object owner)
        {
            return new AuditedXMLData { VisitID = visit.VisitID, Data = new XDocument(VisitElement(visit)) };
        }

        private static XElement VisitElement(clsVisitMasterData visit)
        {
            XElement element = Values("Visit", visit);
            element.Add(Values("Patient", visit.Patient), Values("AttendingProvider", visit.AttendingProvider), Values("AdditionalProvider", visit.AdditionalProvider),
                Values("RequestingProvider", visit.RequestingProvider), Values("Resident", visit.Resident), Values("Payor", visit.Payor), Values("Final", visit.Final),
                new XElement("Procedures", visit.Procedures.Select(o => Values("Procedure", o))));
            if (visit.ChildVisit != null)
            {
                element.Add(new XElement("ChildVisit", VisitElement(visit.ChildVisit)));
            }
            return element;
        }

        /// <summary>An element holding the item's text, number, date and flag properties (none for a null item).</summary>
        private static XElement Values(string name, object item)
        {
            return new XElement(name, item?.GetType().GetProperties().Where(o => o.GetIndexParameters().Length == 0
                    && (o.PropertyType == typeof(string) || (Nullable.GetUnderlyingType(o.PropertyType) ?? o.PropertyType).IsPrimitive || (Nullable.GetUnderlyingType(o.PropertyType) ?? o.PropertyType) == typeof(DateTime)))
                .Select(o => new XElement(o.Name, o.GetValue(item))));
        }

        /// <summary>Event classes of the visit open and close rows.</summary>
        private const int VISIT_OPEN = 1, VISIT_CLOSE = 2, VISIT_TABLE = 1;

        public bool LogVisitOpen(clsVisitMasterData visit, iLoginUser user)
        {
            return LogVisit(visit, user, VISIT_OPEN);
        }

        public bool LogVisitClose(clsVisitMasterData visit, iLoginUser user)
        {
            return LogVisit(visit, user, VISIT_CLOSE);
        }

        /// <summary>Writes who opened or closed which visit (by VisitID) and when.</summary>
        private bool LogVisit(clsVisitMasterData visit, iLoginUser user, int eventClassID)
        {
            XDocument ids = new XDocument(new XElement("PrimaryIds", new XElement("table", new XAttribute("name", "VisitMaster"),
                new XElement("row", new XElement("UID", visit.VisitID), new XElement("RevisionDate", visit.RevisionDate)))));
            AuditTrailData row = CreateAuditTrailRow("VisitMaster", eventClassID, VISIT_TABLE, VISIT_TABLE, ids);
            using (OfficeServer.efOffice ef_Office = new clsOffice().GetEntity(false))
            {
                ef_Office.AuditTrails.Add(new OfficeServer.AuditTrails
                {
                    OfficeID = visit.OfficeID,
                    TableName = row.TableName,
                    EventClassID = row.EventClassID,
                    EventSourceID = row.EventSourceID,
                    EventGroupID = row.EventGroupID,
                    TimeStamp = row.TimeStamp,
                    PrimaryIds = ids.ToString(),
                    UserXML = MakeUserXML(user).ToString()
                });
                return ef_Office.SaveChanges() == 1;
            }
        }

        /// <summary>
        /// Writes the saving of the visit (a new one, or a change with the user's reason) and the
        /// rows of its changed elements, in the visit's office; then hands the visit's report data
        /// (Report) to report. A report that fails is kept on Exceptions without undoing the save.
        /// </summary>
        public bool SaveVisitAuditTrail(string reason, clsVisitMasterData visit, Action<AuditedXMLData> report, Form owner, iLoginUser user, List<AuditTrailData> rows, clsVisitAuditPrepData auditPrep)
        {
            XDocument ids = PrimaryRow(visit.VisitID, visit.OfficeID, visit.Patient == null ? visit.PatientID : visit.Patient.LastName + ", " + visit.Patient.FirstName, visit.RevisionDate);
            ids.Root.Element("table").Element("row").Add(new XElement("SecondaryID", visit.VisitSecondaryID), new XElement("Reason", reason), new XElement("VisitAuditPrepID", auditPrep?.VisitAuditPrepID));
            List<AuditTrailData> all = new List<AuditTrailData> { CreateAuditTrailRow("VisitMaster", visit.Revision > 1 ? (int)OperationTypeParameters.UPDATE : INSERT, VISIT_TABLE, VISIT_TABLE, ids) };
            all.AddRange(rows ?? new List<AuditTrailData>());
            if (!Save(all, MakeUserXML(user), false, visit.OfficeID))
            {
                return false;
            }
            Report = generateXML(visit, owner);
            try
            {
                report?.Invoke(Report);
            }
            catch (Exception ex)
            {
                Exceptions.Push(ex);
            }
            return true;
        }

        /// <summary>
        /// Writes the rows (each in the office named in its PrimaryIds) with the user; false, with the
        /// exception on Exceptions, when the database refused them (then none is written).
        /// </summary>
        public bool SaveManagementAuditTrail(List<AuditTrailData> rows, iLoginUser user)
        {
            return Save(rows, user == null ? null : MakeUserXML(user));
        }

        /// <summary>Writes the rows with the user XML they carry (withUser) or none.</summary>
        public bool SaveUserAuditTrail(List<AuditTrailData> rows, bool withUser)
        {
            return Save(rows, null, withUser);
        }

        private bool Save(List<AuditTrailData> rows, XDocument userXML, bool rowUser = false, string officeID = null)
        {
            try
            {
                using (OfficeServer.efOffice ef_Office = new clsOffice().GetEntity(false))
                {
                    foreach (AuditTrailData row in rows)
                    {
                        ef_Office.AuditTrails.Add(new OfficeServer.AuditTrails
                        {
                            OfficeID = row.PrimaryIds?.Descendants("OfficeID").FirstOrDefault()?.Value ?? row.OfficeXML?.Descendants("OfficeID").FirstOrDefault()?.Value ?? officeID,
                            TableName = row.TableName,
                            EventClassID = row.EventClassID,
                            EventSourceID = row.EventSourceID,
                            EventGroupID = row.EventGroupID,
                            TimeStamp = row.TimeStamp,
                            PrimaryIds = row.PrimaryIds?.ToString(),
                            UserXML = (rowUser ? row.UserXML : userXML)?.ToString()
                        });
                    }
                    ef_Office.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                Exceptions.Push(ex);
                return false;
            }
        }

        /// <summary>Records that the user opened Visit Summaries in the office, or archived/deleted visits there (action).</summary>
        public void LogVisitSummaries(iLoginUser user, clsOfficesData office, string action = null)
        {
            int eventClass = action == "Archived" ? (int)OperationTypeParameters.UPDATE : action == "Deleted" ? DELETED : VIEWED;
            AuditTrailData row = CreateAuditTrailRow("Visit Summaries", eventClass, VISIT_TABLE, 2, PrimaryRow(office.OfficeID, office.OfficeID, office.Name, office.Revision));
            SaveManagementAuditTrail(new List<AuditTrailData> { row }, user);
        }

        public void LogDeletedAuditPrep(List<clsVisitAuditPrepData> deleted, iLoginUser user)
        {
            SaveManagementAuditTrail(deleted.Select(o => CreateAuditTrailRow("VisitAuditPrep", DELETED, AUDIT_PREP_TABLE, 2,
                PrimaryRow(o.VisitAuditPrepID, o.OfficeID, o.PatientID, o.VisitDate))).ToList(), user);
        }

        /// <summary>Adds to affectedIDs (a "table" root) the visits of the patient (table 2: Patient).</summary>
        public void getAffectedIDs(object data, int tableID, ref XDocument affectedIDs)
        {
            if (!(data is Patient.clsPatientData patient) || tableID != (int)TableNameParameters.Patient)
            {
                return;
            }
            using (OfficeServer.efOffice ef_Office = new clsOffice().GetEntity(true))
            {
                foreach (OfficeServer.VisitMaster visit in ef_Office.VisitMaster.Where(o => o.OfficeID == patient.OfficeID
                    && Microsoft.EntityFrameworkCore.EF.Property<string>(o, "PatientID") == patient.PatientID).ToList())
                {
                    affectedIDs.Root.Add(new XElement("row", new XElement("visitID", visit.VisitID), new XElement("SecondaryID", visit.VisitSecondaryID)));
                }
            }
        }

        /// <summary>
        /// The rows of the offices with this event class about this table (and table name, unless
        /// empty) written between from and to (UTC), oldest first.
        /// </summary>
        public List<AuditTrailData> GetAuditTrails(List<string> officeIDs, string tableName, int eventClassID, int tableID, DateTime from, DateTime to, object filter = null)
        {
            using (OfficeServer.efOffice ef_Office = new clsOffice().GetEntity(true))
            {
                return ef_Office.AuditTrails
                    .Where(o => officeIDs.Contains(o.OfficeID) && o.EventClassID == eventClassID && o.EventSourceID == tableID
                        && (tableName == "" || o.TableName == tableName) && o.TimeStamp >= from && o.TimeStamp <= to)
                    .OrderBy(o => o.TimeStamp).ToList()
                    .Select(o => new AuditTrailData
                    {
                        TableName = o.TableName,
                        EventClassID = o.EventClassID,
                        EventSourceID = o.EventSourceID,
                        EventGroupID = o.EventGroupID,
                        TimeStamp = o.TimeStamp,
                        PrimaryIds = XDocument.Parse(o.PrimaryIds),
                        UserXML = o.UserXML == null ? null : XDocument.Parse(o.UserXML)
                    }).ToList();
            }
        }
    }
}
