using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.User;
using OfficeServer;

namespace Mibemex.DataAccess.Office.ReportOptions
{
    /// <summary>
    /// Data access for saved report options. Every call opens and disposes its own context.
    /// </summary>
    internal class clsReportOptions
    {
        private clsOffice cls_Office;

        public clsReportOptions(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public void AddReportOption(clsReportOptionsData ROData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var tReportOptions = new OfficeServer.ReportOptions();
                clsReportOptionsData.CopyProperties(ROData, tReportOptions, ef_Office);
                ef_Office.ReportOptions.Add(tReportOptions);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>Throws InvalidOperationException when no row has the ID.</summary>
        public void UpdateReportOption(clsReportOptionsData ROData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.ReportOptions tReportOptions = ef_Office.ReportOptions.Where(o => o.ReportOptionsID == ROData.ReportOptionsID).First();
                clsReportOptionsData.CopyProperties(ROData, tReportOptions, ef_Office);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>Null when no row has the ID.</summary>
        public clsReportOptionsData GetReportOption(string _ReportOptionsID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                return (clsReportOptionsData)ef_Office.ReportOptions.Where(o => o.ReportOptionsID == _ReportOptionsID).FirstOrDefault();
            }
        }

        /// <summary>The user's saved report options in the office.</summary>
        public IEnumerable<clsReportOptionsData> GetReportOptions(iLoginUser _User, string _OfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                string userID = _User.UserID;
                return ef_Office.ReportOptions.Where(o => o.OfficeID == _OfficeID && o.UserID == userID).ToList()
                    .Select(o => (clsReportOptionsData)o).ToList();
            }
        }

        /// <summary>
        /// Refreshes the list of saved report options: each listed option is read again from the
        /// database (shown by its name), one deleted meanwhile is dropped; the selection is kept.
        /// </summary>
        public static void updateControls(ListBox sideListBox)
        {
            string selectedID = (sideListBox.SelectedItem as clsReportOptionsData)?.ReportOptionsID;
            List<string> ids = sideListBox.Items.OfType<clsReportOptionsData>().Select(o => o.ReportOptionsID).ToList();
            List<clsReportOptionsData> options;
            using (efOffice ef_Office = new clsOffice().GetEntity(false))
            {
                options = ef_Office.ReportOptions.Where(o => ids.Contains(o.ReportOptionsID)).ToList()
                    .Select(o => (clsReportOptionsData)o).OrderBy(o => ids.IndexOf(o.ReportOptionsID)).ToList();
            }
            sideListBox.BeginUpdate();
            sideListBox.DisplayMember = "ReportOptionsName";
            sideListBox.Items.Clear();
            sideListBox.Items.AddRange(options.ToArray());
            sideListBox.SelectedItem = options.FirstOrDefault(o => o.ReportOptionsID == selectedID);
            sideListBox.EndUpdate();
        }

        /// <summary>Throws InvalidOperationException when no row has the ID.</summary>
        public void DeleteReportOption(clsReportOptionsData ROData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.ReportOptions tReportOptions = ef_Office.ReportOptions.Where(o => o.ReportOptionsID == ROData.ReportOptionsID).First();
                ef_Office.ReportOptions.Remove(tReportOptions);
                ef_Office.SaveChanges();
            }
        }
    }
}
