/*
 * Drives the program from its login into the Patient screen's Audit Prep wizard, its list and its
 * CSV import, and checks what reaches the office database. Seed stores the office's fee schedule,
 * payor, attending provider, note macro and known patient, and every test calls it first. Get and
 * Call reach private fields and methods by reflection, and Import chains the file window and the
 * field matching. Each test chains Then steps on a MibemexRun, each naming a form type, a
 * condition and an action, and calls Run. Most checks read captured values after Run.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.Audit_Prep;
using Cydario.End;
using Cydario.Tests.Login;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Xunit;

namespace Cydario.Tests.AuditPrep
{
    /// <summary>The Patient screen's Audit Prep wizard, its list and its CSV import, from the program's start.</summary>
    public class AuditPrepTests
    {
        /// <summary>
        /// Reads a field by name, public or non-public, and casts it to T; a name with no such
        /// field makes GetField return null, so GetValue throws.
        /// </summary>
        static T Get<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);

        /// <summary>
        /// Finds only non-public instance methods, such as ComboBox's protected OnDropDown or a
        /// form's private handlers, and invokes them with the given arguments.
        /// </summary>
        static void Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Calls a key handler with the control as sender and a Return key, as if Return were
        /// pressed in it.
        /// </summary>
        static void Enter(object control, string handler) => Call(control, handler, control, new KeyEventArgs(Keys.Return));

        /// <summary>An office with a fee schedule, a payor defaulting to it, an attending provider and a known patient.</summary>
        static string Seed()
        {
            // First takes the first office row, so the database must already hold an office.
            string office;
            using (var entity = new Mibemex.DataAccess.Office.clsOffice().GetEntity(true)) office = entity.Offices.First().OfficeID;
            var now = DateTime.UtcNow;
            // PY1's DefaultFeeScheduleID points at FS1, which is why picking the payor selects the
            // "Standard" fee schedule and why imported rows with PY1 get FS1.
            new FeeSchedules().SaveFeeSchedule(new clsFeeScheduleWithoutXMLData { FeeScheduleID = "FS1", OfficeID = office, FeeScheduleName = "Standard", Revision = 1, RevisionDate = now });
            new Payors().SavePayor(new clsPayorsData { PayorID = "PY1", OfficeID = office, PayorName = "Medicare", DefaultFeeScheduleID = "FS1", Revision = 1, RevisionDate = now });
            new AttendingProvider().SaveAttendingProvider(new clsAttendingProviderData { ProviderID = "AP1", OfficeID = office, FirstName = "Ann", LastName = "Smith", ExamTypeID = 1, Revision = 1, RevisionDate = now });
            new Mibemex.DataAccess.Office.NoteMacros.NoteMacros().AddNoteMacro(new Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData { NoteMacroID = "NM1", OfficeID = office, MacroTypeID = 1, MacroName = "Labs", MacroContents = "Order labs", Revision = 1 });
            // P1 is the known patient: its last name "Known" and its DOB are what the wizard fills
            // in and what the import's conflict leaves untouched.
            new Mibemex.DataAccess.Office.Patient.Patient().SavePatient(new clsPatientData { PatientID = "P1", OfficeID = office, FirstName = "Kay", LastName = "Known", Gender = "Female", DOB = "2026-01-02", Revision = 1, RevisionDate = now });
            return office;
        }


        [Fact]
        public void AnAuditPrepIsEnteredSavedListedLoadedAsAVisitAndDeleted()
        {
            using (var run = new MibemexRun())
            {
                string office = Seed();
                run.Timeout = TimeSpan.FromSeconds(150);
                Exception failure = null;
                // Records only the first exception and rethrows it, so the step still fails; after
                // Run that first recorded failure is thrown from the test.
                void Try(Action a) { try { a(); } catch (Exception e) { failure = failure ?? e; throw; } }
                run.LogIn()
                    .Then<frmMain>(f => f.Visible && f.Visit != null, f => ((Button)MibemexRun.All<Button>(f).First(b => b.Name == "bttnAuditPrep")).PerformClick())
                    .Then<frmAuditPrep>(f => f.Visible, f => Try(() =>
                    {
                        // The wizard opens empty, with Save disabled until a patient is chosen.
                        Assert.False(Get<Button>(f, "bttnSave").Enabled);
                        Assert.Equal("", Get<TextBox>(f, "txtPatientID").Text);
                        ComboBox attending = Get<ComboBox>(f, "cboAttendingProvider"), payor = Get<ComboBox>(f, "cboPayor");
                        // Entering a stored ID fills the patient's name and DOB and marks the
                        // visit Established.
                        Get<TextBox>(f, "txtPatientID").Text = "P1";
                        Assert.Equal("Known", Get<TextBox>(f, "txtLastName").Text);
                        Assert.Equal(new DateTime(2026, 1, 2), Get<Mibemex.UIControls.NullableDateTimePicker>(f, "dtpDOB").Value);
                        Assert.True(Get<RadioButton>(f, "rbtnEstablished").Checked);
                        // An unknown ID switches to New and enables Save, so the name and gender
                        // below make a new patient.
                        Get<TextBox>(f, "txtPatientID").Text = "P9";
                        Assert.True(Get<RadioButton>(f, "rbtnNew").Checked);
                        Assert.True(Get<Button>(f, "bttnSave").Enabled);
                        Get<TextBox>(f, "txtFirstName").Text = "Nora";
                        Get<TextBox>(f, "txtLastName").Text = "New";
                        Get<RadioButton>(f, "rbtnFemale").Checked = true;
                        attending.SelectedIndex = attending.FindString("Smith");
                        // Choosing PY1 brings in its default fee schedule, checked on the next
                        // line.
                        payor.SelectedIndex = payor.FindString("Medicare");
                        Assert.Equal("Standard", Get<ComboBox>(f, "cboFeeSchedule").Text);
                        var em = MibemexRun.All<ctrlEndDxEM>(f).First();
                        ComboBox code = Get<ComboBox>(em, "cboProcedure");
                        code.SelectedIndex = code.FindString("99213");
                        var modifier = Get<ComboBox>(em, "cboModifier");
                        Tools.Xdotool.Type(modifier, "25\n", () => em.Data.modifier.Contains("25"));   // typed, then Return
                        // The expected result is both modifiers, 25 and 59, as the loaded visit
                        // shows later.
                        Call(modifier, "OnDropDown", EventArgs.Empty);   // picked in the list: Mono changes the selection before the list closes
                        modifier.SelectedIndex = modifier.FindStringExact("59");
                        Call(modifier, "OnDropDownClosed", EventArgs.Empty);
                        // Each code is typed, then Return; the condition compares trimmed codes,
                        // so padding in the stored code does not matter.
                        foreach (string typed in new[] { "E78.5", "I10" })
                            Tools.Xdotool.Type(Get<TextBox>(em, "txtDiagnosis"), typed + "\n", () => em.Data.Diagnoses.Any(d => d.DiagnosisCode.Trim() == typed));   // a diagnosis typed as its code, then Return
                        var notes = Get<RichTextBox>(f, "rtbNotes");
                        notes.Text = "Seen today";
                        // Selecting all and pressing Bold makes the stored notes carry the RTF
                        // bold control word \b, checked after Save and again after loading.
                        notes.SelectAll();
                        Get<Button>(f, "bttnBold").PerformClick();
                        f.AddMacroToVisit("Order labs");
                        // Passes the office's macros back to the wizard, so NM1 "Labs" is the
                        // macro recorded with the visit.
                        f.SetNoteMacros(new Mibemex.DataAccess.Office.NoteMacros.NoteMacros().GetOfficeNoteMacros(office));   // as Note Macros' management hands them back
                        // Save clears the form, as the empty patient ID shows, stores one audit
                        // prep row and saves P9 as a new patient.
                        Get<Button>(f, "bttnSave").PerformClick();
                        Assert.Equal("", Get<TextBox>(f, "txtPatientID").Text);
                        var saved = new VisitAuditPrep().GetVisitAuditPrep(office).Single();
                        // FS1 comes from the payor's default, and the status New follows from P9
                        // being unknown.
                        Assert.Equal(new[] { "P9", "AP1", "PY1", "FS1", "New" }, new[] { saved.PatientID, saved.AttendingProviderID, saved.PayorID, saved.FeeScheduleID, saved.Status });
                        Assert.Contains("\\b", saved.Notes);
                        Assert.Equal("New", new Mibemex.DataAccess.Office.Patient.Patient().GetPatient(office, "P9").LastName);
                        Get<Button>(f, "bttnCancel").PerformClick();
                    }))
                    .Then<frmMain>(f => !Application.OpenForms.OfType<frmAuditPrep>().Any() && f.ctrl_Patient.dgrAuditPrep.Rows.Count == 1, f => Try(() =>
                    {
                        var grid = f.ctrl_Patient.dgrAuditPrep;
                        // The list shows the patient as "Last, First #ID".
                        Assert.Equal("New, Nora #P9", grid.Rows[0].Cells["Patient_name"].Value);
                        grid.Rows[0].Selected = true;
                        // Loads the selected row into the main form's visit, carrying code,
                        // modifiers, diagnoses, notes and macros.
                        f.ctrl_Patient.LoadAuditPrep();
                        Assert.Equal("P9", f.Visit.PatientID);
                        Assert.Equal("AP1", f.Visit.AttendingProviderID);
                        Assert.Equal("99213", f.Visit.Final.ProviderCode);
                        var em = f.Visit.Procedures.First(p => p.Provider && p.Code == "99213");
                        Assert.Equal(new[] { "25", "59" }, em.CopyModifierList().OrderBy(m => m));
                        // The descriptions are not typed; they come from the program's own lookup
                        // of each code.
                        Assert.Equal(new[] { "E78.5 High blood lipids, not specified", "I10 High blood pressure" }, em.Diagnoses.Select(d => d.DiagnosisCode + " " + d.DiagnosisDescription));
                        Assert.Contains("Seen today", f.Visit.Notes);
                        Assert.Contains("\\b", f.Visit.Notes);   // still bold after the macro's text
                        Assert.Contains("Order labs", f.Visit.Notes);
                        Assert.Equal("Labs", f.Visit.NoteMacros.Single().MacroName);
                        grid.Rows[0].Selected = true;
                        // Deleting the selected row removes it from the database and from the
                        // list.
                        Call(f.ctrl_Patient, "DeleteAuditPreps");
                        Assert.Empty(new VisitAuditPrep().GetVisitAuditPrep(office));
                        Assert.Equal(0, grid.Rows.Count);
                    }));
                run.Run();
                // Throws the first recorded failure, even if Run reports nothing itself.
                if (failure != null) throw failure;
            }
        }
    
        [Fact]
        public void AProcedureTypedAsItsCodeIsShownWithItsDescriptionAndStored()
        {
            using (var run = new MibemexRun())
            {
                string office = Seed();
                // Captured in the steps and asserted after Run; if a step never runs they stay
                // null and the assertions fail.
                string shown = null, stored = null;
                run.LogIn()
                    .Then<frmMain>(f => f.Visible && f.Visit != null, f => ((Button)MibemexRun.All<Button>(f).First(b => b.Name == "bttnAuditPrep")).PerformClick())
                    .Then<frmAuditPrep>(f => f.Visible, f =>
                    {
                        Get<TextBox>(f, "txtPatientID").Text = "P1";
                        var proc = MibemexRun.All<ctrlEndDxProc>(f).First();
                        // Typing only the code; the description is filled when focus leaves the
                        // box.
                        Tools.Xdotool.Type(proc.txtProcedure, "93000");
                        Tools.Xdotool.Click(Get<TextBox>(proc, "txtDiagnosis"), new System.Drawing.Point(5, 5), () => !string.IsNullOrEmpty(proc.Data.Description));   // leaves the box
                        shown = proc.txtProcedure.Text;
                        Get<Button>(f, "bttnSave").PerformClick();
                        Get<Button>(f, "bttnCancel").PerformClick();
                    })
                    .Then<frmMain>(f => !Application.OpenForms.OfType<frmAuditPrep>().Any(), f => stored = Mibemex.DataConversion.GZipToString(new VisitAuditPrep().GetVisitAuditPrep(office).Single().Procedures));
                run.Run();
                // The box shows "code / description", while the stored procedures, gzipped text,
                // keep just the code as an attribute.
                Assert.Equal("93000 / Heart tracing with reading and report", shown);
                Assert.Contains("ProcedureCode=\"93000\"", stored);
            }
        }

        [Fact]
        public void APayorAndARequestingProviderEditedInManagementFromAuditPrepStayInItsLists()
        {
            using (var run = new MibemexRun())
            {
                string office = Seed();
                // RP1 "Ref" is the requesting provider that is renamed in Management below.
                new Mibemex.DataAccess.Office.ProvidersRequesting.ProvidersRequesting().SaveProvider(new Mibemex.DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData { ProviderID = "RP1", OfficeID = office, FirstName = "Ray", LastName = "Ref", Revision = 1, RevisionDate = DateTime.UtcNow });
                string[] listed = null;
                run.LogIn()
                    .Then<frmMain>(f => f.Visible && f.Visit != null, f => MibemexRun.All<Button>(f).First(b => b.Name == "bttnAuditPrep").PerformClick())
                    .Then<frmAuditPrep>(f => f.Visible, f =>
                    {
                        var payor = Get<ComboBox>(f, "cboPayor");
                        // Picking this list entry opens Management instead of selecting a payor.
                        payor.SelectedIndex = payor.FindStringExact("---New Payor…---");
                    })
                    .Then<Mibemex.Business.Management.frmManagement>(m => m.Visible, m =>
                    {
                        Management.ManagementTests.Edit(m, "Payor", "Medicare", p => p.Controls["PayorName"].Text = "Medicare Plus");
                        Management.ManagementTests.Edit(m, "Requesting Provider", "Ref", p => p.Controls["LastName"].Text = "Refer");
                        MibemexRun.Click(m, "Close");
                    })
                    .Then<frmAuditPrep>(f => !Application.OpenForms.OfType<Mibemex.Business.Management.frmManagement>().Any()
                        && Management.ManagementTests.Lists(Get<ComboBox>(f, "cboPayor"), "Medicare Plus") && Management.ManagementTests.Lists(Get<ComboBox>(f, "cboRequestingProvider"), "Refer"), f =>
                    {
                        // Audit Prep's own reloads, which it runs for an item its lists lack.
                        f.ReloadPayors();
                        f.ReloadRequestingProviders();
                        // GetItemText gives each item's shown text, so the asserts compare what
                        // the user sees.
                        listed = new[] { "cboPayor", "cboRequestingProvider" }.SelectMany(n => Get<ComboBox>(f, n).Items.Cast<object>().Select(Get<ComboBox>(f, n).GetItemText)).ToArray();
                        Get<Button>(f, "bttnCancel").PerformClick();
                    });
                run.Run();
                Assert.Contains("Medicare Plus", listed);
                // Checks only the start of the text, "Refer, Ray", and ignores anything shown
                // after it.
                Assert.Contains(listed, o => o.StartsWith("Refer, Ray"));
            }
        }

        /// <summary>Runs the Patient screen's CSV import of the file's text (after first, on the Patient screen), answering the file window and the field matching.</summary>
        static MibemexRun Import(MibemexRun run, string csv, Action<frmMain> first = null)
        {
            // The written file is the temp name with ".csv" appended; that is the path typed into
            // the file window.
            string file = System.IO.Path.GetTempFileName() + ".csv";
            System.IO.File.WriteAllText(file, csv);
            return run.LogIn()
                .Then<frmMain>(f => f.Visible && f.Visit != null, f => { first?.Invoke(f); MibemexRun.All<Button>(f).First(b => b.Name == "bttnAuditPrepImport").PerformClick(); })
                .Then<Form>(f => MibemexRun.All<Button>(f).Any(b => b.Text.Replace("&", "") == "Open"), f =>
                {
                    MibemexRun.All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    MibemexRun.All<Button>(f).First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                })
                .Then<Form>(f => f.Text == "Match Import Fields", f => MibemexRun.Click(f, "OK"));
        }

        /// <summary>
        /// One header line, CRLF-ended; the rows follow in this column order.
        /// </summary>
        const string Header = "PatientID,Patient Last Name,Patient First Name,Patient Gender,Patient Status,Visit Date,Attending ProviderID,PayorID,Provider EM Code,Notes\r\n";

        [Fact]
        public void ImportedRowsAreStoredAndListedWithoutOneDeletedBeforeAndAConflictingPatientIsResolvedInTheConflictWindow()
        {
            using (var run = new MibemexRun())
            {
                string office = Seed();
                // "old" is the only row in the list at the start, so the first step's delete
                // removes it before the import.
                new VisitAuditPrep().SaveAuditPrep(new clsVisitAuditPrepData { VisitAuditPrepID = "old", OfficeID = office, PatientID = "P1", Status = "Established", VisitDate = new DateTime(2024, 3, 1), Revision = 1, RevisionDate = DateTime.UtcNow });
                bool asked = false;
                string[] listed = null;
                // Row P1 has last name Other against stored Known, which raises the conflict; row
                // P5 uses a US date and leaves payor, code and notes empty.
                Import(run, Header + "P1,Other,Kay,F,established,2024-03-04,AP1,PY1,99213,hello\r\nP5,Fresh,Fred,M,new,3/5/2024,AP1,,,\r\n", f =>
                    {
                        f.ctrl_Patient.dgrAuditPrep.Rows[0].Selected = true;
                        Call(f.ctrl_Patient, "DeleteAuditPreps");
                    })
                    .Then<Mibemex.Business.frmSyncConflictInterface>(f => f.Visible, f =>
                    {
                        var grid = MibemexRun.All<DataGridView>(f).Single();
                        // The conflict grid must hold the one P1 row, described as "P1 | Kay |
                        // Other".
                        asked = grid.Rows.Count == 1 && ((string)grid.Rows[0].Cells[1].Value).StartsWith("P1 | Kay | Other");
                        // Keeping the incoming patient under P1B stores Other as a new patient and
                        // leaves P1 as Known.
                        grid.Rows[0].Cells[2].Value = "Keep incoming with ID";
                        grid.Rows[0].Cells[3].Value = "P1B";
                        MibemexRun.Click(f, "OK");
                    })
                    .Message("Import Complete")
                    .Then<frmMain>(f => f.ctrl_Patient.dgrAuditPrep.Rows.Count == 2, f =>
                        listed = f.ctrl_Patient.dgrAuditPrep.Rows.Cast<DataGridViewRow>().Select(r => ((clsVisitAuditPrepData)r.Cells["Data"].Value).VisitAuditPrepID).OrderBy(o => o).ToArray());
                run.Run();
                Assert.True(asked);
                var preps = new VisitAuditPrep().GetVisitAuditPrep(office).OrderBy(o => o.PatientID).ToList();
                Assert.Equal(preps.Select(o => o.VisitAuditPrepID).OrderBy(o => o), listed);
                // Empty payor and fee schedule give empty parts in the join, so P5 ends with two
                // spaces: "P5 New AP1" + " " + "" + " " + "". The lowercase statuses are stored as
                // Established and New.
                Assert.Equal(new[] { "P1B Established AP1 PY1 FS1", "P5 New AP1  " }, preps.Select(o => string.Join(" ", o.PatientID, o.Status, o.AttendingProviderID, o.PayorID, o.FeeScheduleID)));
                Assert.Contains("99213", Mibemex.DataConversion.GZipToString(preps[0].Procedures));
                var patients = new Mibemex.DataAccess.Office.Patient.Patient();
                Assert.Equal("Other", patients.GetPatient(office, "P1B").LastName);
                Assert.Equal("Known", patients.GetPatient(office, "P1").LastName);
                Assert.Equal("Fresh", patients.GetPatient(office, "P5").LastName);
            }
        }

        [Fact]
        public void AnImportWithAnInvalidVisitDateIsRefusedWithoutStoringVisits()
        {
            using (var run = new MibemexRun())
            {
                string office = Seed();
                // "someday" cannot be read as a date, so the import stops with the Invalid Visit
                // Date message.
                Import(run, Header + "P6,Late,Lou,M,new,someday,,,,\r\n").Message("Invalid Visit Date");
                run.Run();
                // Nothing is stored, so a bad row refuses the whole file.
                Assert.Empty(new VisitAuditPrep().GetVisitAuditPrep(office));
            }
        }
}
}
