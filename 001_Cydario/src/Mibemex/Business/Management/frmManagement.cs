using Cydario;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using System;
using System.Data;
using System.Windows.Forms;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// The Management window: patients, providers, payors, fee schedules, residents, note macros
    /// and risk elements of the office, opened on the tab named by the caller.
    /// </summary>
    public class frmManagement : Form
    {
        public static bool isReloadingRisks;
        public static bool isReloadingPatients;
        public static bool isReloadingAPs;
        public static bool isReloadingRPs;
        public static bool isReloadingFeeSchedules;
        public static bool isReloadingPayors;
        public static bool isReloadingResidents;

        public static bool isReloadingAny
        {
            get { return isReloadingRisks || isReloadingPatients || isReloadingAPs || isReloadingRPs || isReloadingFeeSchedules || isReloadingPayors || isReloadingResidents; }
        }

        public event DataChangeEvent onDataChange;
        public event EventHandler onUnlock;

        public frmManagement(string tabName, clsOfficesData office, iLoginUser user, iPatient patient, object visit, object service, iLockable locker, System.Timers.Timer pollTimer, System.Timers.Timer idleTimer, bool isUpdatingVisit)
        {
            throw new NotImplementedException("Management");
        }

        public static DataTable doDataImport(frmMain main, string importType, bool option)
        {
            throw new NotImplementedException("Management");
        }
    }
}
