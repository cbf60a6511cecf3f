using System;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private String build14(dynamic connection)
        {
            throw new NotImplementedException("database upgrade build 14");
        }
    }
}
