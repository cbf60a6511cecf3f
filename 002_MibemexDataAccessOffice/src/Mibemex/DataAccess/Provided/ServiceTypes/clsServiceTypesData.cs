using System;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    public class clsServiceTypesData
    {
        public int ServiceTypeID { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public byte TimeTypeID { get; set; }
        public string ServiceType { get; set; }
        public clsServiceTypesData Parent { get; set; }
    }
}
