using System.Collections.Generic;
using Mibemex.DataAccess.Office.VisitProcedures;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    public class clsVisitMasterData
    {
        public List<clsVisitProceduresData> Procedures { get; set; } = new List<clsVisitProceduresData>();
    }
}
