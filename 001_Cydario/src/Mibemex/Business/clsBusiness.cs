using Cydario;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using System;

namespace Mibemex.Business
{
    /// <summary>
    /// Tools > Export Office (the office copied to a SQLite file) and Merge Office (such a file
    /// merged back into the office database).
    /// </summary>
    public class clsBusiness
    {
        private frmMain frm_Main;

        public string exportFile;
        public string importFile;

        public clsBusiness(frmMain main)
        {
            frm_Main = main;
        }

        public bool CopyOfficeToSQLite(clsOfficesData office, iLoginUser user)
        {
            throw new NotImplementedException("Export an office");
        }

        public bool SyncOfficeToServer(clsOfficesData office, iLoginUser user)
        {
            throw new NotImplementedException("Merge an office");
        }
    }
}
