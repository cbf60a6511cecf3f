using System;

namespace OfficeServer
{
    /// <summary>
    /// One audit-trail row. EventSourceID holds the table the event is about (AuditTrail.TableNameParameters);
    /// PrimaryIds and UserXML are XML text.
    /// </summary>
    public class AuditTrails
    {
        public long AuditTrailID { get; set; }
        public string OfficeID { get; set; }
        public string TableName { get; set; }
        public int EventClassID { get; set; }
        public int EventSourceID { get; set; }
        public int EventGroupID { get; set; }
        public DateTime TimeStamp { get; set; }
        public string PrimaryIds { get; set; }
        public string UserXML { get; set; }
    }
}
