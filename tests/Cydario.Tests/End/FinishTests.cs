/*
 * Works through the End screen, Finish and the stored visit from the main form. Each test gives
 * Run a body acting on the screens and, where needed, a delegate that seeds SQL, answers message
 * boxes and handles forms as they become visible, such as the Finish dialog's Save. After Finish,
 * tests read the visit back with GetVisitMaster by its ID and office and compare stored fields
 * with what was shown. PickProviderCode and Enter call protected Control handlers by reflection,
 * so the screens' own click, key and leave handling runs as for a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.End;
using Cydario.Finish;
using Cydario.Tests.Login;
using Cydario.Visit_Summaries;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using Xunit;
using static Cydario.Tests.Screens.ScreenJobTests;

namespace Cydario.Tests.End
{
    /// <summary>The End screen, Finish and the saved visit, from the program's start.</summary>
    public class FinishTests
    {
        /// <summary>Fee schedules F1 "Fees One" (E/M fees: facility and non-facility alike, every RVU alike) and F2 "Fees Two", and a payor that takes F1.</summary>
        const string Fees =
            "INSERT INTO \"FeeSchedules\" (\"OfficeID\", \"FeeScheduleID\", \"FeeScheduleName\", \"Archive\", \"Revision\", \"RevisionDate\") SELECT \"OfficeID\", f, n, false, 1, now() FROM \"Offices\", (VALUES ('F1', 'Fees One'), ('F2', 'Fees Two')) s(f, n);" +
            "INSERT INTO \"Payors\" (\"OfficeID\", \"PayorID\", \"PayorName\", \"DefaultFeeScheduleID\", \"Archive\", \"Revision\", \"RevisionDate\") SELECT \"OfficeID\", 'Y1', 'Payor One', 'F1', false, 1, now() FROM \"Offices\";" +
            "INSERT INTO \"FeeSchedulesData\" (\"FeeScheduleID\", \"Code\", \"Modifier\", \"FacilityFee\", \"NonFacilityFee\", \"WorkRVU\", \"FacilityPERVU\", \"NonFacilityPERVU\", \"MalpracticeRVU\", \"FacilityTotalRVU\", \"NonFacilityTotalRVU\")" +
            " SELECT 'F1', c, '', f, f, r, r, r, r, r, r FROM (VALUES ('99212', 40, 1.2), ('99213', 70, 2.1), ('99214', 110, 3.2), ('99215', 150, 4.2)) v(c, f, r);";

        /// <summary>Picks the provider's E/M code the way a click in the list does.</summary>
        internal static void PickProviderCode(ctrlEnd end, string code)
        {
            // FindIndex gives -1 for a code not in the list, and setting SelectedIndex to -1
            // clears the selection instead of picking a code.
            var list = Find<ListBox>(end, "lbxProviderEM");
            list.SelectedIndex = list.Items.Cast<clsCPTCodeData>().ToList().FindIndex(c => c.Code == code);
            // Setting SelectedIndex raises SelectedIndexChanged but not Click, so the protected
            // OnClick is invoked to run the list's click handling.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
        }

        /// <summary>Types the text into the entry's box and presses Enter (and, with leave, leaves the box).</summary>
        internal static void Enter(Control entry, string box, string text, bool leave = false)
        {
            Control c = Find<Control>(entry, box);
            c.Text = text;
            // The text is set before the key event so the Enter handling sees it. KeyEventArgs
            // with Return stands for the Enter key being released.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(Keys.Return) });
            // The procedure code test below passes leave; the other entries commit on Enter alone.
            if (leave) typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ProviderEntriesAndTheReviewersSameAsProvider()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                PickProviderCode(end, "99214");
                var provider = FindAll<ctrlEndDxEM>(end).First(o => o.Data.Provider);
                var reviewer = FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider);
                var addons = Find<ComboBox>(provider, "cboAddon");
                Assert.Equal(new string[] { null, "G2211" }, addons.Items.Cast<clsAddonData>().Select(a => a.Code));   // 99417 is for 99215 only
                // Index 1 is G2211, so the provider's procedure text becomes 99214 with G2211
                // once.
                addons.SelectedIndex = 1;
                Assert.Equal("99214/G2211x1", provider.Procedure);
                Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2023, 6, 1);   // before G2211 began
                // After the date change the base code is still 99214.
                Assert.Equal("99214", provider.BaseCode);
                PickProviderCode(end, "99213");
                // For 99213 only the empty choice is left.
                Assert.Equal(new string[] { null }, addons.Items.Cast<clsAddonData>().Select(a => a.Code));
                PickProviderCode(end, "99214");
                // Each Enter commits one entry. The coded diagnosis is stored with version 10 and
                // the free text with -1, as checked below.
                Enter(provider, "cboModifier", "25");
                Enter(provider, "txtDiagnosis", "E11.9");
                Enter(provider, "txtDiagnosis", "my own words");       // free text
                Assert.Equal("25", provider.Data.modifier);
                Assert.Equal(new[] { 10, -1 }, provider.Data.Diagnoses.Select(o => o.Version));
                // Agree on the E/M tab copies both provider diagnoses, the free text included,
                // into the reviewer row.
                Find<Button>(reviewer, "bttnDxAgree").PerformClick();
                Assert.Equal(new[] { "E11.9", "my own words" }, reviewer.Data.Diagnoses.Select(o => o.DiagnosisCode));

                // Tab 1 holds the procedure rows.
                Find<TabControl>(end, "tabcServices").SelectedIndex = 1;
                var providerProc = FindAll<ctrlEndDxProc>(end).First(o => o.Data.Provider);
                var reviewerProc = FindAll<ctrlEndDxProc>(end).First(o => !o.Data.Provider);
                // Leave is passed so the code box commits 20610 into the row's data.
                Enter(providerProc, "txtProcedure", "20610", true);
                Assert.Equal("20610", providerProc.Data.Code);
                // A provider row and its reviewer row share one ordinal, so state kept per ordinal
                // shows on both.
                Assert.Equal(providerProc.ProcedureOrdinal, reviewerProc.ProcedureOrdinal);
                providerProc.SingleProcedure = !providerProc.SingleProcedure;
                Assert.Equal(providerProc.SingleProcedure, reviewerProc.SingleProcedure);   // one state per ordinal
                Enter(providerProc, "txtDiagnosis", "B34.9");
                // Procedure Agree copies the provider's code and its diagnosis into the reviewer
                // row.
                Find<Button>(reviewerProc, "bttnProcAgree").PerformClick();
                Assert.Equal("20610", reviewerProc.Data.Code);
                Assert.Equal("B34.9", reviewerProc.Data.Diagnoses.Single().DiagnosisCode);
                Assert.Equal(2, FindAll<ctrlEndDxProc>(end).Count(o => !o.Data.Provider));   // a new blank row after it

                main.CallCleanup();   // the End screen's save hook
                // Only the 20610 row is scored, since the E/M line alone is not, so one accurate
                // procedure, shown in the stats box as well.
                Assert.Equal(1, main.Visit.Final.ProcedureAccurate);
                Assert.Equal("1", Find<TextBox>(end, "txtProcAccurate").Text);
            });
        }

        [Fact]
        public void FinishSavesTheVisitAndItReopensWithItsValues()
        {
            Run(main =>
            {
                Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2020, 6, 15);   // history and exam levels give the reviewer's code
                Ready(main, 10002);
                // Payor One takes fee schedule F1 from Fees, so the E/M codes get the fees and
                // RVUs listed there.
                Find<ComboBox>(main, "cboPayor").SelectedIndex = Find<ComboBox>(main, "cboPayor").FindString("Payor One");
                // This raises the management form that the run delegate fills with a note macro.
                Click(main, "bttnNoteMacros");
                Click(main, "bttnHistory");
                var history = Find<Cydario.History.ctrlHistory>(main);
                // A documented chief complaint, HPI value 2 and the second exam item checked are
                // the levels that, with the 2020 date, give the reviewer 99212.
                history.cbxChiefComplaintDocumented.Checked = true;
                FindAll<Cydario.History.ctrlHPI>(history).First().intValue = 2;
                Click(main, "Exam");
                var exam = FindAll<Mibemex.UIControls.ExamListView>(main).First();
                exam.Items[1].Checked = true;
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                PickProviderCode(end, "99213");
                Find<TextBox>(end, "txtFaceToFace").Text = "25";
                // What the screen shows for the reviewer: code 99212 with fee 40 and RVU 1.2 from
                // the F1 rows, formatted to two places.
                string shown = string.Join(" ", FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider).ProcedureText, Find<TextBox>(end, "txtUserEMFee").Text, Find<TextBox>(end, "txtUserEMRVU").Text);
                Assert.Equal("99212 40.00 1.20", shown);
                string id = main.Visit.VisitID;
                string feeSchedule = main.Visit.Final.FeeScheduleID;
                // Finish raises the Finish dialog, which the run's last handler saves.
                Click(main, "bttnFinish");

                Assert.NotEqual(id, main.Visit.VisitID);     // a new blank visit, same office and fee schedule
                Assert.Equal(feeSchedule, main.Visit.Final.FeeScheduleID);
                // The old ID still reads back the saved visit from the office.
                clsVisitMasterData saved = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID);
                Assert.Equal("P100", saved.PatientID);
                Assert.Equal(10002, saved.ServiceTypeID);
                Assert.Equal("99213", saved.Final.ProviderCode);
                Assert.Equal(25, saved.Final.FaceToFaceTime);
                // The provider's E/M row is ordinal -1, with 99213's F1 fee of 70.
                Assert.Contains(saved.Procedures, p => p.Provider && p.Ordinal == -1 && p.Code == "99213" && p.dblFee == 70);
                var reviewer = saved.Procedures.Single(p => !p.Provider && p.Ordinal == -1);
                // The stored reviewer row, formatted N2, must match the screen text exactly.
                Assert.Equal(shown, string.Join(" ", reviewer.Code, reviewer.dblFee.ToString("N2"), reviewer.dblRVU.ToString("N2")));
                Assert.Equal("99212", saved.Final.UserCode);

                // History, chief complaint and the note macro come back from the store; the macro
                // name and contents are joined into Notes.
                Assert.Equal("2", saved.History.Single().HistoryElementValue);
                Assert.True(saved.ChiefComplaintDocumented);
                Assert.Equal("Follow-up", saved.NoteMacros.Single().MacroName);
                Assert.Contains("Follow-up - Return in two weeks", saved.Notes);

                // Assigning Visit reloads every screen from the saved visit, so the controls below
                // show its values again.
                main.Visit = saved;
                Assert.Equal("Follow-up", Find<RichTextBox>(main, "rtxNoteMacros").Text);
                Assert.Equal(2, FindAll<Cydario.History.ctrlHPI>(history).First().intValue);
                Assert.True(history.cbxChiefComplaintDocumented.Checked);
                Assert.Equal(new[] { false, true }, exam.Items.Cast<ListViewItem>().Take(2).Select(i => i.Checked));
                // The history level is worked out again from the reloaded history values.
                Assert.Equal("Problem Focused", main.HistoryValue);
                Click(main, "End");
                Assert.Equal("25", Find<TextBox>(end, "txtFaceToFace").Text);
                Assert.Equal("P100", Find<TextBox>(end, "txtPatientID").Text);
            }, run => { run.Sql(Fees); run.Then<Mibemex.Business.Management.frmManagement>(f => f.Visible, f =>
            {
                // The management form opens on its note-macro tab. A macro is created, saved,
                // picked from the list by its shown name, and added to the visit.
                TabPage page = MibemexRun.All<TabControl>(f).First().SelectedTab;
                ((Button)MibemexRun.Find(page, "New")).PerformClick();
                page.Controls["MacroName"].Text = "Follow-up";
                page.Controls["MacroContents"].Text = "Return in two weeks";
                page.Controls["MacroTypeID"].Text = "1";
                ((Button)MibemexRun.Find(page, "Save")).PerformClick();
                var list = (ListBox)page.Controls["list"];
                list.SelectedItem = list.Items.Cast<object>().First(o => o.ToString() == "Follow-up");
                ((Button)MibemexRun.Find(page, "Add to Visit")).PerformClick();
                ((Button)MibemexRun.Find(page, "Add to Visit")).PerformClick();   // a macro is added once
                f.Close();
            }).Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save")); });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnOtherServiceTypedAsItsCodeIsShownAndSavedWithItsDescriptionAndSameAsProviderCopiesBoth(bool codeFirst)
        {
            const string settings = @"Software\Mibemex\Office\Settings";   // "Procedure code first" as the program starts
            // The setting is written before Run so it is in place as the program starts. The
            // finally block puts it back to False so other tests start from the default.
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(settings, "CPTSearch", codeFirst.ToString());
            try
            {
                Run(main =>
                {
                    Ready(main, 10002);
                    Click(main, "End");
                    var end = Find<ctrlEnd>(main);
                    PickProviderCode(end, "99213");
                    Find<TabControl>(end, "tabcServices").SelectedIndex = 1;
                    var proc = FindAll<ctrlEndDxProc>(end).First(o => o.Data.Provider);
                    // Real keystrokes go into the code box, and the wait ends once the box starts
                    // with 93000.
                    Tools.Xdotool.Type(proc.txtProcedure, "93000", () => proc.txtProcedure.Text.StartsWith("93000"));
                    var dx = Find<TextBox>(proc, "txtDiagnosis");   // its right end, beside the code-first suggestion
                    // Clicking near the right end of the diagnosis box takes focus out of the code
                    // box. The wait ends when the procedure has a description.
                    Tools.Xdotool.Click(dx, new System.Drawing.Point(dx.Width - 5, 5), () => !string.IsNullOrEmpty(proc.Data.Description));   // leaves the box
                    // The setting picks which half comes first in the joined text.
                    Assert.Equal(codeFirst ? "93000 / Heart tracing with reading and report" : "Heart tracing with reading and report / 93000", proc.txtProcedure.Text);
                    // Agree copies the provider's code and description into the reviewer row.
                    Find<Button>(FindAll<ctrlEndDxProc>(end).First(o => !o.Data.Provider), "bttnProcAgree").PerformClick();
                    string id = main.Visit.VisitID;
                    Click(main, "bttnFinish");
                    // Ordinal 1 rows, the provider first, since false sorts before true.
                    var saved = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID).Procedures.Where(p => p.Ordinal == 1).OrderBy(p => !p.Provider);
                    // Both rows store the code and the description apart, though the box showed
                    // them joined.
                    Assert.Equal(new[] { "93000 Heart tracing with reading and report", "93000 Heart tracing with reading and report" }, saved.Select(p => p.Code + " " + p.Description));
                }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save")));
            }
            finally
            {
                Mibemex.DataAccess.Registry.Registry.SetEncrypted(settings, "CPTSearch", "False");
            }
        }

        [Fact]
        public void ANewPatientTypedOnThePatientScreenShowsOnTheEndScreen()
        {
            Run(main =>
            {
                Ready(main, 10002);   // P100, a patient the office does not have
                Click(main, "End");
                Click(main, "Patient");
                Find<TextBox>(main, "txtFirstName").Text = "Ann";
                Find<TextBox>(main, "txtLastName").Text = "Lee";
                // A birth date exactly 40 years before the visit date gives age 40.
                Find<Mibemex.UIControls.NullableDateTimePicker>(main, "dtpDOB").Value = main.Visit.VisitDate.AddYears(-40);
                FindAll<RadioButton>(main).First(r => r.Text == "Female").Checked = true;
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                // The name shows last name first, and the gender as its initial.
                Assert.Equal("Lee, Ann 40 F", string.Join(" ", new[] { "txtPatientName", "txtAge", "txtGender" }.Select(b => Find<TextBox>(end, b).Text)));
            });
        }

        [Fact]
        public void MatchingAndDifferingDiagnosesGiveTheDiagnosisAccuracyShownAndSaved()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                PickProviderCode(end, "99213");
                // Provider E11.9 and B34.9 against reviewer E11.9: one match out of two.
                Enter(FindAll<ctrlEndDxEM>(end).First(o => o.Data.Provider), "txtDiagnosis", "E11.9");
                Enter(FindAll<ctrlEndDxEM>(end).First(o => o.Data.Provider), "txtDiagnosis", "B34.9");
                Enter(FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider), "txtDiagnosis", "E11.9");
                var tabs = Find<TabControl>(end, "tabcServices");
                // The counts are shown on the stats tab.
                tabs.SelectedTab = tabs.TabPages["tpStats"];
                Assert.Equal("1 2", Find<TextBox>(end, "txtDxAccurate").Text + " " + Find<TextBox>(end, "txtDxTotal").Text);
                string id = main.Visit.VisitID;
                Click(main, "bttnFinish");
                var saved = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID).Final;
                // Final stores the same counts that the stats tab showed.
                Assert.Equal("1 2", saved.DiagnosisAccurate + " " + saved.DiagnosisTotal);
            }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save")));
        }

        [Fact]
        public void TheEndScreenShowsTheVisitsFeeSchedule()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Find<ComboBox>(main, "cboPayor").SelectedIndex = Find<ComboBox>(main, "cboPayor").FindString("Payor One");   // its fee schedule: Fees One
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                Assert.Equal("Fees One", Find<ComboBox>(end, "cboFeeSchedule").Text);
                Click(main, "Patient");
                // The Patient screen's own fee schedule box overrides the payor's, and the End
                // screen follows the change.
                var feeSchedules = Find<ComboBox>(main.ctrl_Patient, "cboFeeSchedule");
                feeSchedules.SelectedIndex = feeSchedules.FindString("Fees Two");
                Click(main, "End");
                Assert.Equal("Fees Two", Find<ComboBox>(end, "cboFeeSchedule").Text);
            }, run => run.Sql(Fees));
        }

        [Fact]
        public void ClosingTheMainWindowWithYesSavesTheVisit()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                PickProviderCode(Find<ctrlEnd>(main), "99212");
                string id = main.Visit.VisitID, office = main.SelectedOffice.OfficeID;
                // Close raises a save prompt that the run answers with Yes, so the visit is stored
                // by the time Close returns.
                main.Close();
                Assert.Equal("99212", new VisitMaster().GetVisitMaster(id, office).Final.ProviderCode);
            }, run => run.Error("Mibemex", "&Yes"));
        }

        [Fact]
        public void SaveAndPrintWritesTheEncounterDetailReportAndOpensIt()
        {
            string file = null;
            // The opener collects the paths the program asks to open; its Targets are checked once
            // Run returns.
            using (var opener = new Tools.RecordingOpener())
            {
                Run(main =>
                {
                    Ready(main, 10002);
                    Click(main, "End");
                    PickProviderCode(Find<ctrlEnd>(main), "99213");
                    Click(main, "bttnFinish");
                }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save and Print…"))
                    .Then<Mibemex.Business.Reports.Reporting.frmReportOptionsMin>(f => f.Visible, f =>
                    {
                        // The report options form has a single text box, the output file path,
                        // read before Generate.
                        file = MibemexRun.All<TextBox>(f).Single().Text;
                        MibemexRun.Click(f, "Generate");
                    }));
                // Exactly one path was opened, the generated file.
                Assert.Equal(new[] { file }, opener.Targets());
            }
            // The file is opened read-only. Each row is flattened to its cell texts joined by a
            // bar, so a title row with two empty cells reads as the title and two bars.
            using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(file, false))
            {
                var cells = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>()
                    .Select(r => string.Join("|", r.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().Select(c => c.CellValue?.Text))).ToList();
                Assert.Equal("Encounter Detail Report||", cells[0]);
                // Data rows hold section, field and value.
                Assert.Contains("Final|ProviderCode|99213", cells);
                Assert.Contains("Patient|PatientID|P100", cells);
            }
        }

        [Fact]
        public void TheFirstSaveOnAMachineWithNoReportsFolderStoresTheVisitsEncounterDetailReport()
        {
            string reports = System.IO.Path.Combine(Mibemex.MibemexVariables.MibemexDirectory, "Reports"), id = null;
            // Removing the Reports folder first makes this a first save, which must create the
            // folder itself.
            if (System.IO.Directory.Exists(reports)) System.IO.Directory.Delete(reports, true);
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                PickProviderCode(Find<ctrlEnd>(main), "99213");
                id = main.Visit.VisitID;
                Click(main, "bttnFinish");
            }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save")));
            // The file is named after the report and the visit ID.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(reports, "Encounter Detail Report " + id + ".xlsx")));
        }

        [Fact]
        public void AuditedDocumentsKeepTheirPagesAndPoints()
        {
            Run(main =>
            {
                // Works on the document data classes directly; Run only supplies the selected
                // office and the visit ID.
                var documents = new Mibemex.DataAccess.Office.Documents.Document();
                string office = main.SelectedOffice.OfficeID;
                var point = new Mibemex.DataAccess.Office.Pages.clsPointsData { PointID = "pt1", ElementTypeID = 2, ElementID = 7 };
                documents.AddDocument(new Mibemex.DataAccess.Office.Document.clsDocumentsData
                {
                    DocumentID = "doc1", DocumentName = "Note", OfficeID = office, VisitID = main.Visit.VisitID, Revision = 1,
                    Pages = new List<Mibemex.DataAccess.Office.Pages.clsPagesData> { new Mibemex.DataAccess.Office.Pages.clsPagesData
                    {
                        PageID = "pg1", PageNumber = 1, Image = new Mibemex.DataAccess.Office.Pages.clsImagesData { ImageID = "im1", Image = new byte[] { 1, 2 } },
                        Points = new List<Mibemex.DataAccess.Office.Pages.clsPointsData> { point }
                    } }
                });
                // Another office finds nothing, so the office narrows the read.
                Assert.Null(documents.getDocument("doc1", "another office"));
                var stored = documents.getDocument("doc1", office);
                Assert.Equal(new byte[] { 1, 2 }, stored.Pages.Single().Image.Image);
                Assert.Equal(7, stored.Pages.Single().Points.Single().ElementID);

                // Deleting the point by its ID empties the page's points.
                new Mibemex.DataAccess.Office.Points.clsPoints().DeleteNote("pt1");
                // Without an office, the read still finds the document.
                stored = documents.getDocument("doc1");
                Assert.Empty(stored.Pages.Single().Points);
                stored.DocumentName = "Renamed";
                documents.UpdateDocument(stored);
                Assert.Equal("Renamed", documents.getDocument("doc1").DocumentName);
                documents.DeleteAuditedDocument("doc1");
                Assert.Null(documents.getDocument("doc1"));
            });
        }

        [Fact]
        public void AnEditedVisitIsSavedOnlyWithTheReasonTheOfficeRequires()
        {
            // Set in the Finish handler and read by the body after the second Finish.
            bool refused = false;
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                PickProviderCode(Find<ctrlEnd>(main), "99213");
                string id = main.Visit.VisitID;
                Click(main, "bttnFinish");                      // new visit: no reason asked
                // Reopening the stored visit makes the next Finish an edit.
                main.Visit = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID);
                Click(main, "End");
                Find<TextBox>(Find<ctrlEnd>(main), "txtFaceToFace").Text = "30";
                Click(main, "bttnFinish");
                Assert.True(refused);
                clsVisitMasterData saved = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID);
                // The edit is stored as revision 2, with the new time.
                Assert.Equal(2, saved.Revision);
                Assert.Equal(30, saved.Final.FaceToFaceTime);
            }, run =>
            {
                // RequireReason 1 for every office makes an edit need a reason.
                run.Sql("INSERT INTO \"OfficePreferences\" SELECT \"OfficeID\", 'RequireReason', '1', 1, now() FROM \"Offices\"");
                // The first Finish dialog saves at once. The second is an edit: it tries Save with
                // an empty reason, then writes one and saves again.
                run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                    .Then<frmFinish>(f => f.Visible, f =>
                    {
                        MibemexRun.Click(f, "Save");             // refused: the reason is empty
                        refused = f.DialogResult == DialogResult.None;   // its message is answered by the run
                        MibemexRun.All<RichTextBox>(f).First().Text = "Time added";
                        MibemexRun.Click(f, "Save");
                    });
            });
        }

        [Fact]
        public void MedicalNecessityQuestionTwoYesTakesTheCodeClickedAndTheSaveStoresItWithDCAndKeepsItWhenReopenedAndSavedAgain()
        {
            // Filled in the handlers and checked after Run ends.
            string id = null, office = null, reopened = null;
            clsVisitMasterData stored = null, storedAgain = null;
            Run(main =>
            {
                Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2020, 6, 15);   // a Marshfield visit
                Ready(main, 10002);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                PickProviderCode(end, "99214");
                // Typical time with 40 face-to-face minutes gives the calculator's 99215.
                Find<CheckBox>(end, "cbxUseTypicalTimeSpent").Checked = true;
                Find<TextBox>(end, "txtFaceToFace").Text = "40";
                Assert.Equal("99215", main.Visit.Final.UserCode);   // the calculator's code
                // The questions appear; No to the first and Yes to the second shows the code list.
                Find<Button>(end, "bttnMedicalNecessity").PerformClick();
                var questions = FindAll<Mibemex.Business.End.ctrlEndQuestion>(end).OrderBy(o => o.QuestionNumber).ToList();
                Find<Button>(questions[0], "bttnNo").PerformClick();
                Find<Button>(questions[1], "bttnYes").PerformClick();
                var codes = Find<ListBox>(end, "lbxMNQCodes");
                Assert.True(codes.Visible);
                // The middle of 99213's item rectangle is clicked as a real mouse click, waiting
                // until the list hides.
                var item = codes.GetItemRectangle(codes.Items.Cast<clsCPTCodeData>().ToList().FindIndex(o => o.Code == "99213"));
                Tools.Xdotool.Click(codes, new System.Drawing.Point(item.X + 10, item.Y + item.Height / 2), () => !codes.Visible);   // the click closes the panel
                Assert.False(codes.Visible);
                Assert.Equal("99213", main.Visit.Final.UserCode);
                // Taking a clicked code adds the DC modifier, and the answers to both questions
                // are kept on the visit.
                Assert.Contains("DC", main.lstModifiers);
                Assert.Equal(new[] { false, true }, main.Visit.MedicalNecessity.OrderBy(o => o.QuestionNumber).Select(o => o.Selection));
                id = main.Visit.VisitID;
                office = main.SelectedOffice.OfficeID;
                Click(main, "bttnFinish");
            }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                .Then<frmMain>(f => f.Visible && f.Visit.VisitID != id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f =>
                {
                    // Read back once the main form shows a new visit and no modal form is open.
                    stored = new VisitMaster().GetVisitMaster(id, office);
                    // With the date changed, the visit summaries are opened to find the saved
                    // visit again.
                    Find<DateTimePicker>(f, "dtpVisitDate").Value = new DateTime(2022, 6, 15);   // the End screen takes the AMA wording
                    MibemexRun.Menu(f, "Visit Summaries").PerformClick();
                })
                .Then<frmVisitSummaries>(f => f.Visible, f => Find<RadioButton>(f, "rbtnAuditDate").Checked = true)   // the visit date lies in 2020
                .Then<frmVisitSummaries>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                {
                    // The grid is filtered by audit date, and the saved visit is picked and opened
                    // for editing.
                    VisitSummaries.VisitSummariesTests.Select(f, id);
                    MibemexRun.Click(f, "&Edit Visit");
                })
                .Then<frmMain>(f => f.Visible && f.Visit.VisitID == id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), main =>
                {
                    Click(main, "End");
                    var end = Find<ctrlEnd>(main);
                    // Variance and MDM wording as shown on reopening.
                    reopened = Find<ComboBox>(end, "cboVariance").Text + " " + Find<Label>(end, "lblMDMSub1").Text;
                    Click(main, "bttnFinish");
                })
                .Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                .Then<frmMain>(f => f.Visible && f.Visit.VisitID != id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => storedAgain = new VisitMaster().GetVisitMaster(id, office)));
            // The code, the DC flag and the variance stay the same after the first save and after
            // the edit's save.
            Assert.Equal("99213 True 1", string.Join(" ", stored.Final.UserCode, stored.Final.DC, stored.Final.Variance));
            Assert.Equal("1 Diag./Mgmt. Options", reopened);   // the stored variance and the Marshfield wording
            Assert.Equal("99213 True 1", string.Join(" ", storedAgain.Final.UserCode, storedAgain.Final.DC, storedAgain.Final.Variance));
        }
    }
}
