/*
 * Checks that the audit log window lists only the audit rows of the office the user logged into.
 * The test saves one audit row for the run's office and one for a second office, then logs in and
 * opens the window from the main menu. It reads the grid's rows as text, closes the window, and
 * asserts on the captured rows once the run has ended.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.Login;
using Mibemex.Security;
using OfficeServer;
using Xunit;

namespace Cydario.Tests.Office
{
    public class AuditLogTests
    {
        /// <summary>
        /// Builds a VisitMaster audit row for one office and visit. The visit ID goes into the
        /// PrimaryIds XML and the run's admin name into the UserXML, because these are the values
        /// the window is expected to show.
        /// </summary>
        static AuditTrails Row(string office, string visit) => new AuditTrails
        {
            OfficeID = office, TableName = "VisitMaster", EventClassID = 15, EventSourceID = 1, EventGroupID = 1, TimeStamp = DateTime.UtcNow,
            PrimaryIds = "<PrimaryIds><VisitID>" + visit + "</VisitID></PrimaryIds>",
            UserXML = "<User><UserID>U1</UserID><UserName>" + MibemexRun.Admin + "</UserName></User>"
        };

        [Fact]
        public void ViewAuditLogListsTheRowsOfTheOfficeOnly()
        {
            using (var run = new MibemexRun())
            {
                using (var db = OfficeExportMergeTests.Db(run))
                {
                    db.AuditTrails.Add(Row(db.Offices.Single().OfficeID, "V1"));
                    // A second office, whose audit row must never appear in the window opened for
                    // the run's office.
                    db.Offices.Add(new Offices { OfficeID = "O2", Name = "Other Office" });
                    db.AuditTrails.Add(Row("O2", "V2"));
                    db.SaveChanges();
                }
                string[] rows = null;
                run.LogIn()
                    .Then<frmMain>(f => f.Visible && f.Text.Contains(MibemexRun.Office), f => MibemexRun.Menu(f, "View Audit Log...").PerformClick())
                    .Then<frmAuditLog>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                    {
                        // Each grid row becomes its cells after the first, joined by " | ". The
                        // row for V1 therefore reads as office, user, table, event class and
                        // "VisitID V1", which is the string asserted below.
                        rows = MibemexRun.All<DataGridView>(f).Single().Rows.Cast<DataGridViewRow>()
                            .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value))).ToArray();
                        MibemexRun.Click(f, "Close");
                    })
                    .Run();
                Assert.Contains(MibemexRun.Office + " | " + MibemexRun.Admin + " | VisitMaster | 15 | VisitID V1", rows);
                // Any row mentioning V2 would mean the other office's audit row leaked into the
                // list.
                Assert.DoesNotContain(rows, r => r.Contains("V2"));
            }
        }
    }
}
