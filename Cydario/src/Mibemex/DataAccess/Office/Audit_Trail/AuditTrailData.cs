using System;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// One audit-trail row: which table and event, by whom, in which office, and the IDs of the
    /// rows concerned (PrimaryIds: PrimaryIds/table/row/{UID, RevisionDate, …}).
    /// </summary>
    public class AuditTrailData
    {
        public string TableName { get; set; }
        public int EventClassID { get; set; }
        public int EventSourceID { get; set; }
        public int EventGroupID { get; set; }
        public DateTime TimeStamp { get; set; }
        public XDocument PrimaryIds { get; set; }
        public XDocument AffectedIDs { get; set; }
        public XDocument OfficeXML { get; set; }
        public XDocument UserXML { get; set; }
    }
}
