/*
 * Runs doNataImport against a small CSV while a WinForms timer answers the dialogs that the
 * blocking call opens, then checks the columns and rows it returns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.Login;
using Mibemex.Business.Management;
using Xunit;

namespace Cydario.Tests.Management
{
    public class ImportTests
    {
        [Fact]
        public void ACsvFileIsReadWithItsColumnsMatchedToTheImportFields()
        {
            string file = Path.GetTempFileName() + ".csv";
            // The CSV holds a quoted field with doubled quotes and a comma, and a row of empty
            // fields that must not appear in the result; its header patientid differs from
            // PatientID only in case.
            File.WriteAllText(file, "patientid,Visit Date,Chart Notes\r\nP1,2026-01-02,\"said \"\"hi\"\", left\"\r\n,,\r\nP2,2026-01-03,x");
            // Forms already open are remembered, so the timer acts only on windows that the import
            // opens.
            var before = Application.OpenForms.Cast<Form>().ToList();
            var deadline = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f));
                if (form == null) return;
                // After 30 seconds, any new window is closed, so a stuck dialog cannot hang the
                // test.
                if (DateTime.Now > deadline) form.Close();
                else if (form.Text == "Match Import Fields")
                {
                    // The fifteenth combo box of the match dialog belongs to Notes; the CSV header
                    // Chart Notes does not match that name, so it is chosen by hand.
                    MibemexRun.All<ComboBox>(form).ElementAt(14).SelectedItem = "Chart Notes";   // Notes
                    MibemexRun.Click(form, "OK");
                }
                else if (MibemexRun.All<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == "Open") is Button open)
                {
                    // The file dialog's editable (DropDown style) combo box is the file name box.
                    MibemexRun.All<ComboBox>(form).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    open.PerformClick();
                }
            };
            timer.Start();
            DataTable table = frmManagement.doDataImport(null, "AuditPrep", false);
            timer.Dispose();
            Assert.Equal(new[] { "PatientID", "Visit Date", "Notes" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "P1 2026-01-02 said \"hi\", left", "P2 2026-01-03 x" }, table.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }
    }
}
