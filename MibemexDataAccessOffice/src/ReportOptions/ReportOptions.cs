/*
 * Wraps clsReportOptions in an object that needs no arguments. The constructor creates a clsOffice
 * and hands it to a new clsReportOptions, and each instance method passes its argument unchanged
 * to that helper and returns its result. The static updateControls calls the helper's static
 * method and needs no instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.ReportOptions
{
    public class ReportOptions
    {
        private clsOffice cls_Office;
        private clsReportOptions cls_ReportOptions;

        /// <summary>
        /// Each ReportOptions creates its own clsOffice instance, so separate wrappers do not hold
        /// the same clsOffice object.
        /// </summary>
        public ReportOptions()
        {
            cls_Office = new clsOffice();
            cls_ReportOptions = new clsReportOptions(cls_Office);
        }

        public void AddReportOption(clsReportOptionsData ROData)
        {
             cls_ReportOptions.AddReportOption(ROData);
        }

        public void UpdateReportOption(clsReportOptionsData ROData)
        {
            cls_ReportOptions.UpdateReportOption(ROData);
        }

        public clsReportOptionsData GetReportOption(string _ReportOptionsID)
        {
            return cls_ReportOptions.GetReportOption(_ReportOptionsID);
        }

        public IEnumerable<clsReportOptionsData> GetReportOptions(iLoginUser _User, string _OfficeID)
        {
           return cls_ReportOptions.GetReportOptions(_User, _OfficeID);
        }

        public static void updateControls(ListBox sideListBox)
        {
            clsReportOptions.updateControls(sideListBox);
        }

        public void DeleteReportOption(clsReportOptionsData ROData)
        {
            cls_ReportOptions.DeleteReportOption(ROData);
        }
    }
}
