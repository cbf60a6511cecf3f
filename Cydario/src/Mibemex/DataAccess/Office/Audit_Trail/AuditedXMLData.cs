using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// The data of an audited-visit report (Encounter Detail): the visit as XML and its title.
    /// </summary>
    public class AuditedXMLData
    {
        public string VisitID { get; set; }
        public XDocument Data { get; set; }
    }
}
