/*
 * Exports an office to a SQLite file and merges such a file into the PostgreSQL office database,
 * all through the main window's menus and file dialogs. Seed fills the run's office with a
 * provider, a patient and a visit with final codes. Export and Merge each chain a menu click on an
 * idle main window with the file dialog that follows it, and Stop halts the main window's timers
 * at the end of a run. Each test builds a chain of window steps on a MibemexRun and calls Run. It
 * then checks the database or the file after the windows are gone, and deletes its temporary file
 * in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.Login;
using Microsoft.EntityFrameworkCore;
using Mibemex.Business;
using OfficeServer;
using OfficeServerSqlite;
using Xunit;

namespace Cydario.Tests.Office
{
    public class OfficeExportMergeTests
    {
        /// <summary>
        /// Opens the run's own database, named by the run, on a local PostgreSQL server. Every
        /// caller disposes it.
        /// </summary>
        public static efOffice Db(MibemexRun run) => new efOffice("Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=" + run.Database);

        /// <summary>A provider, a patient and a visit of theirs (with its final codes) in the office.</summary>
        public static void Seed(MibemexRun run)
        {
            using (var db = Db(run))
            {
                // The run's database holds exactly one office at this point; Single throws if it
                // holds none or more than one.
                string office = db.Offices.Single().OfficeID;
                db.Specialties.Add(new ProviderSpecialty { SpecialtyID = "S1", Specialty = "Cardiology", OfficeID = office });
                db.ProvidersAttending.Add(new ProvidersAttending { ProviderID = "D1", LastName = "Heart", FirstName = "Ann", SpecialtyID = "S1", OfficeID = office });
                db.Patients.Add(new Patients { PatientID = "P1", LastName = "Lee", FirstName = "Bo", DOB = "1980-02-03", Gender = "Male", OfficeID = office });
                var visit = new VisitMaster { VisitID = "V1", OfficeID = office, VisitDate = DateTime.Today, Status = "Complete" };
                db.VisitMaster.Add(visit);
                // PatientID, AttendingProviderID and UserID are set by name through the change
                // tracker. The visit must be added first so that it has a tracked entry.
                db.Entry(visit).Property("PatientID").CurrentValue = "P1";
                db.Entry(visit).Property("AttendingProviderID").CurrentValue = "D1";
                db.Entry(visit).Property("UserID").CurrentValue = db.Users.Single().UserID;
                // The final codes share the visit's ID, which is how the Include of VisitFinal
                // finds them again in the exported file.
                db.Set<VisitFinal>().Add(new VisitFinal { VisitID = "V1", ProviderCode = "99213", UserCode = "99214" });
                db.SaveChanges();
            }
        }

        /// <summary>No export, merge or conflict window came up that the test did not answer.</summary>
        static void NoErrors(MibemexRun run) =>
            Assert.DoesNotContain(run.Unexpected, u => u.StartsWith("Export") || u.StartsWith("Merge") || u.StartsWith("Resolve") || u.StartsWith("Finished"));

        /// <summary>
        /// The main window is ready for the next menu step only when its title shows the office and
        /// no modal window is open. For example, a message box or file dialog that is still up
        /// makes this false.
        /// </summary>
        static bool Idle(frmMain f) => f.Visible && f.Text.Contains(MibemexRun.Office) && !Application.OpenForms.Cast<Form>().Any(o => o.Modal);

        /// <summary>Mono's file dialog with this title: the file name typed, then Save/Open.</summary>
        static MibemexRun File(MibemexRun run, string title, string file) =>
            run.Then<Form>(f => f.Visible && f.GetType().Name == "DialogForm" && f.Text == title, f =>
            {
                // The file name is typed into the plain, editable drop-down combo. The exact type
                // check skips any ComboBox subclass on the dialog.
                MibemexRun.All<ComboBox>(f).First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                // The ampersand mnemonic is stripped before comparing, so the check matches both
                // "&Save" and "Save".
                MibemexRun.All<Button>(f).First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open").PerformClick();
            });

        /// <summary>The end of a run: the poll and idle timers stopped, so no query holds the database the test drops.</summary>
        static void Stop(frmMain f)
        {
            f.PollTimer.Stop();
            f.IdleTimer.Stop();
        }

        /// <summary>
        /// Waits for an idle main window, clicks the export menu item, then answers the "Export
        /// Office" dialog with the file. Merge below does the same with its own menu item and
        /// dialog title.
        /// </summary>
        static MibemexRun Export(MibemexRun run, string file) =>
            File(run.Then<frmMain>(Idle, f => MibemexRun.Menu(f, "Export Office…").PerformClick()), "Export Office", file);

        static MibemexRun Merge(MibemexRun run, string file) =>
            File(run.Then<frmMain>(Idle, f => MibemexRun.Menu(f, "Merge Office…").PerformClick()), "Merge Office", file);

        [Fact]
        public void ExportWritesTheOfficeToAFileThatMergeAddsToAnotherDatabase()
        {
            // A fresh GUID name in the temp folder, so that no two test runs share a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                using (var run = new MibemexRun())
                {
                    Seed(run);
                    // This run ends once the export's success message has been answered.
                    Export(run.LogIn(), file).Message("Export completed successfully!").Run();
                    NoErrors(run);
                }
                // Reads the exported file directly. The office name, the provider, and the visit
                // with its patient and final codes must all have come across.
                using (var db = new efOfficeSqlite(file))
                {
                    Assert.Equal(MibemexRun.Office, db.Offices.Single().Name);
                    Assert.Equal("Heart", db.ProvidersAttending.Single().LastName);
                    VisitMaster visit = db.VisitMaster.Include(o => o.Patients).Include(o => o.VisitFinal).Single();
                    Assert.Equal("Lee", visit.Patients.LastName);
                    Assert.Equal("99214", visit.VisitFinal.UserCode);
                }
                using (var run = new MibemexRun())
                {
                    // A new run starts with a new database of its own. The merge is followed by
                    // Stop once the main window is idle again.
                    Merge(run.LogIn(), file).Then<frmMain>(Idle, Stop).Run();
                    NoErrors(run);
                    // Merging reads the file but leaves it in place.
                    Assert.True(System.IO.File.Exists(file));
                    using (var db = Db(run))
                    {
                        // Two offices now carry the run's office name: the new run's own office
                        // and the one merged from the file.
                        Assert.Equal(2, db.Offices.Count(o => o.Name == MibemexRun.Office));
                        // The single merged visit must still link to its merged patient and
                        // attending provider.
                        VisitMaster visit = db.VisitMaster.Include(o => o.Patients).Include(o => o.ProvidersAttending).Single();
                        Assert.Equal("Lee", visit.Patients.LastName);
                        Assert.Equal("Heart", visit.ProvidersAttending.LastName);
                    }
                }
            }
            finally
            {
                // Runs even when an assertion fails. File.Delete does not throw when the file was
                // never written.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void MergeBackIntoTheSameOfficeShowsAChangedPatientAndKeepsTheIncomingUnderANewID()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                using (var run = new MibemexRun())
                {
                    Seed(run);
                    string shown = null;
                    DateTime merged = DateTime.MaxValue;
                    // The export's message box is answered with OK. The patient is then renamed in
                    // the database before the Merge steps start, so the file and the database
                    // disagree on P1. Merging the same file back therefore brings up the conflict
                    // window.
                    Merge(Export(run.LogIn(), file).Then<Form>(f => f.GetType().Name == "MessageBoxForm" && MibemexRun.MessageText(f).Contains("Export completed"), f =>
                    {
                        MibemexRun.Click(f, "OK");
                        using (var db = Db(run))
                        {
                            db.Patients.Single().LastName = "Changed";
                            db.SaveChanges();
                        }
                    }), file)
                        .Then<frmSyncConflictInterface>(f => f.Visible, f =>
                        {
                            DataGridView grid = MibemexRun.All<DataGridView>(f).Single();
                            // Captures every conflict row as "first <> second", joined by " / ",
                            // so that the test can assert the changed name was shown.
                            shown = string.Join(" / ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " <> " + r.Cells[1].Value));
                            // Only the row for patient P1 gets a resolution: its third cell keeps
                            // the incoming record, and its fourth cell gives that record the new
                            // ID P2.
                            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString().StartsWith("P1 | Patients"));
                            row.Cells[2].Value = "Keep incoming with ID";
                            row.Cells[3].Value = "P2";
                            MibemexRun.Click(f, "OK");
                            // Time of the OK click; the last step waits three seconds past it.
                            merged = DateTime.Now;
                        })
                        // The merged office's lists reload on background workers: the run ends after them.
                        .Then<frmMain>(f => Idle(f) && DateTime.Now > merged.AddSeconds(3), Stop).Run();
                    NoErrors(run);
                    Assert.Contains("Changed", shown);
                    using (var db = Db(run))
                    {
                        // Ordered by PatientID: P1 keeps "Changed", and P2 holds the incoming
                        // "Lee".
                        Assert.Equal(new[] { "Changed", "Lee" }, db.Patients.OrderBy(o => o.PatientID).Select(o => o.LastName).ToArray());
                        // The incoming visit is the same record: it stays with the patient it had.
                        Assert.Equal("P1", db.Entry(db.VisitMaster.Single()).Property("PatientID").CurrentValue);
                    }
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void AFailedExportOrMergeShowsItsErrorAndLeavesNoFileBehind()
        {
            // GetTempFileName creates an empty file. Plain text is then written into it, so the
            // file exists but is not an office file the merge can read.
            string notAnOffice = Path.GetTempFileName();
            System.IO.File.WriteAllText(notAnOffice, "not an office");
            try
            {
                using (var run = new MibemexRun())
                {
                    // An export to a path under /proc cannot be created and must end in "Export
                    // Error". The merge of the text file must then end in "Merge Error". Both
                    // errors are answered as expected windows.
                    Merge(Export(run.LogIn(), "/proc/office.sqlite").Error("Export Error"), notAnOffice).Error("Merge Error")
                        .Then<frmMain>(Idle, Stop).Run();
                    NoErrors(run);
                    // The failed export leaves no file at its target.
                    Assert.False(System.IO.File.Exists("/proc/office.sqlite"));
                    // The failed merge leaves its source file in place.
                    Assert.True(System.IO.File.Exists(notAnOffice));
                }
            }
            finally
            {
                System.IO.File.Delete(notAnOffice);
            }
        }
    }
}
