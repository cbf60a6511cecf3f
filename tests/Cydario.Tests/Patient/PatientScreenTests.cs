/*
 * Runs the patient screen of the main window through full program starts on an office database
 * seeded with one patient, providers, two fee schedules, a payor and a resident. Run inserts the
 * seed rows, logs in, and runs the scenario once the patient control shows. It then queues the
 * further steps and rethrows the scenario's exception together with any unexpected windows. Tests
 * that follow data changes set the polling interval to one second and count OnDataChanged events
 * whose area is "Timer". A later step then waits until enough polls have passed after a mark. The
 * helpers find controls by name inside ctrl_Patient and click them through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.Tests.Login;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.Audit_Trail;
using Xunit;

namespace Cydario.Tests.Patient
{
    /// <summary>The Patient screen's jobs from the program's start, on an office with a patient, providers, fee schedules, a payor and a resident.</summary>
    public class PatientScreenTests
    {
        const string Seed =
            "INSERT INTO \"Patients\" (\"OfficeID\", \"PatientID\", \"LastName\", \"FirstName\", \"DOB\", \"Gender\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES (@office, 'P1', 'Doe', 'Jane', '2026-02-03', 'Female', false, 1, now());" +
            "INSERT INTO \"ProvidersAttending\" (\"OfficeID\", \"ProviderID\", \"LastName\", \"FirstName\", \"ExamTypeID\", \"Archive\", \"ReauditDate\", \"Revision\", \"RevisionDate\") VALUES (@office, 'A1', 'Smith', 'Al', 1, false, now(), 1, now());" +
            "INSERT INTO \"ProvidersRequesting\" (\"OfficeID\", \"ProviderID\", \"LastName\", \"FirstName\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES (@office, 'R1', 'Ref', 'Ray', false, 1, now());" +
            "INSERT INTO \"FeeSchedules\" (\"OfficeID\", \"FeeScheduleID\", \"FeeScheduleName\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES (@office, 'F1', 'Fees One', false, 1, now()), (@office, 'F2', 'Fees Two', false, 1, now());" +
            "INSERT INTO \"Payors\" (\"OfficeID\", \"PayorID\", \"PayorName\", \"DefaultFeeScheduleID\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES (@office, 'Y1', 'Payor One', 'F2', false, 1, now());" +
            "INSERT INTO \"Residents\" (\"OfficeID\", \"ResidentID\", \"LastName\", \"FirstName\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES (@office, 'D1', 'Res', 'Rita', false, 1, now());";

        /// <summary>
        /// Searches only inside ctrl_Patient and takes the first control with that Name; First
        /// throws when none exists.
        /// </summary>
        static T C<T>(frmMain f, string name) where T : Control => MibemexRun.All<T>(f.ctrl_Patient).First(c => c.Name == name);

        /// <summary>
        /// FindString matches by prefix and takes the first such item; with no match the index is
        /// -1, which clears the selection.
        /// </summary>
        static void Pick(ComboBox combo, string text) => combo.SelectedIndex = combo.FindString(text);

        /// <summary>
        /// Selects the tree node, at any depth, whose tag's service type has this ID. Nodes whose
        /// tag is not a serviceSubservicePoint are skipped through the as/?. chain.
        /// </summary>
        static void Service(frmMain f, int id) => C<TreeView>(f, "lbxServiceType").SelectedNode = Nodes(C<TreeView>(f, "lbxServiceType").Nodes)
            .First(n => (n.Tag as serviceSubservicePoint)?.serviceType?.ServiceTypeID == id);

        /// <summary>
        /// Flattens the tree in pre-order: each node, then its descendants.
        /// </summary>
        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>
        /// The tab captions joined by ";", e.g. "Incident To;Prolonged Services CPT/CMS".
        /// </summary>
        static string Tabs(frmMain f) => string.Join(";", C<TabControl>(f, "tabcPatientTabs").TabPages.Cast<TabPage>().Select(t => t.Text));

        /// <summary>A click as the user gives it (CheckBox.PerformClick does not exist; a hidden button's PerformClick does nothing).</summary>
        static void Click(Control c) => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

        /// <summary>
        /// Finds the question control by its number on the tab and clicks its "Y" or "N" button.
        /// </summary>
        static void Answer(TabPage tab, int number, bool yes) =>
            Click(MibemexRun.All<Button>(MibemexRun.All<ctrlPatientQuestion>(tab).First(q => q.QuestionNumber == number)).First(b => b.Text == (yes ? "Y" : "N")));

        /// <summary>
        /// One character per question in number order: Y, N, or - for unanswered, e.g. "YY" or
        /// "NY".
        /// </summary>
        static string Answers(TabPage tab) => string.Join("", MibemexRun.All<ctrlPatientQuestion>(tab).OrderBy(q => q.QuestionNumber).Select(q => q.IsYes ? "Y" : q.IsNo ? "N" : "-"));

        /// <summary>The names of the audit rows the main window holds for the visit.</summary>
        static string[] Logged(frmMain f) =>
            ((List<AuditTrailData>)typeof(frmMain).GetField("lstAuditTrail", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).Select(r => r.TableName).ToArray();

        /// <summary>Runs the program to the Patient screen and the scenario there, then the further steps; rethrows what the scenario threw.</summary>
        static MibemexRun Run(Action<frmMain> scenario, Action<MibemexRun> after = null)
        {
            Exception failure = null;
            using (var run = new MibemexRun())
            {
                // The seed goes in after the database is made and before the program starts, so
                // the program's first reads already see these rows.
                run.Sql(Seed.Replace("@office", "(SELECT \"OfficeID\" FROM \"Offices\")"));
                // The scenario step waits until the patient control is visible; its exception is
                // kept rather than ending the run.
                run.LogIn().Then<frmMain>(f => f.Visible && f.ctrl_Patient?.Visible == true, f => { try { scenario(f); } catch (Exception e) { failure = e; } });
                after?.Invoke(run);
                // When the scenario failed, an exception from Run (such as steps not reached) is
                // swallowed, so the scenario's own exception is the one reported.
                try { run.Run(); }
                catch (Exception) when (failure != null) { }
                if (failure != null) throw new Exception("Scenario failed; other windows: " + string.Join(" | ", run.Unexpected), failure);
                // The run is disposed on the way out, so its database is already dropped; only its
                // lists remain readable.
                return run;
            }
        }

        [Fact]
        public void AKnownPatientIDFillsThePatientANewOneStartsANewPatientAndAnEmptyOneCannotGoOn()
        {
            var seen = new List<string>();
            Run(f =>
            {
                string Shown() => C<TextBox>(f, "txtFirstName").Text + " " + C<TextBox>(f, "txtLastName").Text + " " + f.Visit.Patient?.DOB + " " + f.Visit.Patient?.Gender + " "
                    + f.Visit.Status + (C<RadioButton>(f, "rbtnFemale").Checked ? " female" : "") + (C<RadioButton>(f, "rbtnEstablished").Checked ? " established" : "");
                Service(f, 10002);
                // A known ID, an unknown one and an empty one, each typed into the same box in
                // turn.
                foreach (string id in new[] { "P1", "P9", "" })
                {
                    // Setting Text runs the box's change handling, which looks the patient up.
                    C<TextBox>(f, "txtPatientID").Text = id;
                    seen.Add(Shown() + (f.bttnHistory.Enabled ? " can go on" : ""));
                }
            });
            // The known ID fills the names, date of birth and gender and marks the patient
            // Established. The unknown one clears the fields and gives New. The empty one also
            // gives New but leaves the History button disabled.
            Assert.Equal(new[] { "Jane Doe 02/03/2026 Female Established female established can go on", "   Unknown New can go on", "   Unknown New" }, seen);
        }

        [Fact]
        public void ARequestingProviderAddedSinceTheListWasReadIsSelected()
        {
            string shown = null;
            // The second frmMain step matches any main window, so it runs right after the empty
            // scenario.
            Run(f => { }, run => run.Then<frmMain>(f => true, f =>
            {
                // R2 is inserted after the requesting provider list was read. Selecting it by ID
                // alone must still fill the combo, shown as "last, first #ID".
                run.Sql("INSERT INTO \"ProvidersRequesting\" (\"OfficeID\", \"ProviderID\", \"LastName\", \"FirstName\", \"Archive\", \"Revision\", \"RevisionDate\") SELECT \"OfficeID\", 'R2', 'Late', 'Lou', false, 1, now() FROM \"Offices\"");
                f.ctrl_Patient.SetRequestingProviderInformation(new Mibemex.DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData { ProviderID = "R2" });
                shown = C<ComboBox>(f, "cboRequestingProvider").Text;
            }));
            Assert.Equal("Late, Lou #R2", shown);
        }

        [Fact]
        public void APatientAddedAndEditedInManagementIsStillFoundAfterPollsAndAnOfficeChangeAndBack()
        {
            var seen = new List<string>();
            // polls is bumped on every timer poll; mark records the count when a step runs, so
            // later steps can wait for three more.
            int polls = 0, mark = int.MaxValue;
            string Typed(frmMain f)
            {
                // Clearing first makes the next assignment a real change even if "P101" was
                // already there, so the lookup runs again.
                C<TextBox>(f, "txtPatientID").Text = "";
                C<TextBox>(f, "txtPatientID").Text = "P101";
                return C<TextBox>(f, "txtFirstName").Text + " " + C<TextBox>(f, "txtLastName").Text + " " + f.Visit.Status;
            }
            Run(f =>
            {
                // The handler is attached during the scenario, before Management opens, so every
                // later poll is counted.
                f.OnDataChanged += (s, e) => { if (e.Area == "Timer") polls++; };
                // The patient ID button opens Management; the frmManagement step below answers it.
                Click(C<Button>(f, "bttnPatientID"));
            }, run =>
            {
                // A second office, and a poll every second in both.
                run.Sql("INSERT INTO \"Offices\" VALUES ('north', 'North Office', 1); INSERT INTO \"UserOffices\" SELECT \"UserID\", 'north' FROM \"Users\";" +
                    "INSERT INTO \"OfficePreferences\" SELECT \"OfficeID\", 'PollingInterval', '1', 1, now() FROM \"Offices\"");
                run.Then<Mibemex.Business.Management.frmManagement>(m => m.Visible, m =>
                    {
                        TabPage page = MibemexRun.All<TabControl>(m).First().SelectedTab;
                        ((Button)MibemexRun.Find(page, "New")).PerformClick();
                        page.Controls["PatientID"].Text = "P101";
                        page.Controls["LastName"].Text = "Lee";
                        page.Controls["FirstName"].Text = "An";
                        ((Button)MibemexRun.Find(page, "Save")).PerformClick();
                        page.Controls["FirstName"].Text = "Ann";   // the saved patient stays selected: an edit
                        ((Button)MibemexRun.Find(page, "Save")).PerformClick();
                        MibemexRun.Click(m, "Close");
                    })
                    .Then<frmMain>(f => polls >= 3 && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f =>
                    {
                        seen.Add(Typed(f));
                        // The office menu item opens the office chooser, answered first with the
                        // second office and then with the first one.
                        MibemexRun.Menu(f, "Create/Change - Offices/Departments…").PerformClick();
                    })
                    .ChooseOffice("North Office")
                    .Then<frmMain>(f => f.Text.EndsWith("North Office") && !Application.OpenForms.Cast<Form>().Any(o => o.Modal),
                        f => MibemexRun.Menu(f, "Create/Change - Offices/Departments…").PerformClick())
                    .ChooseOffice()
                    .Then<frmMain>(f => f.Text.EndsWith(MibemexRun.Office) && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => mark = polls)
                    .Then<frmMain>(f => polls >= mark + 3, f => seen.Add(Typed(f)));
            });
            // Both lookups, before and after the office round trip, must find the edited first
            // name and an Established patient.
            Assert.Equal(new[] { "Ann Lee Established", "Ann Lee Established" }, seen);
        }

        [Fact]
        public void APayorAndAFeeScheduleEditedInManagementStayListedThroughPollsAndTheVisitSavedWithThePayorShowsItReopened()
        {
            int polls = 0, mark = int.MaxValue;
            string id = null, fee = null, reopened = null;
            // Ignores its form argument: it is settled when no modal window is open anywhere.
            bool Settled(frmMain f) => !Application.OpenForms.Cast<Form>().Any(o => o.Modal);
            Run(f =>
            {
                f.OnDataChanged += (s, e) => { if (e.Area == "Timer") polls++; };
                // Opens Management on its Payor page before the steps below edit it.
                MibemexRun.Menu(f, "Payor").PerformClick();
            }, run =>
            {
                // Runs before the program starts, so polling is every second from login.
                run.Sql("INSERT INTO \"OfficePreferences\" SELECT \"OfficeID\", 'PollingInterval', '1', 1, now() FROM \"Offices\"");
                run.Then<Mibemex.Business.Management.frmManagement>(m => m.Visible, m =>
                    {
                        // Renames the payor and points its default fee schedule at F1, then
                        // renames F1; Close returns to the main window.
                        Management.ManagementTests.Edit(m, "Payor", "Payor One", p =>
                        {
                            p.Controls["PayorName"].Text = "Payor One Plus";
                            var defaultFee = (ComboBox)p.Controls["DefaultFeeScheduleID"];
                            defaultFee.SelectedIndex = defaultFee.FindStringExact("Fees One");
                        });
                        Management.ManagementTests.Edit(m, "Fee Schedule", "Fees One", p => p.Controls["FeeScheduleName"].Text = "Fees One Plus");
                        MibemexRun.Click(m, "Close");
                    })
                    .Then<frmMain>(Settled, f => mark = polls)
                    .Then<frmMain>(f => polls >= mark + 3 && Management.ManagementTests.Lists(C<ComboBox>(f, "cboPayor"), "Payor One Plus") && Management.ManagementTests.Lists(C<ComboBox>(f, "cboFeeSchedule"), "Fees One Plus"), f =>
                    {
                        // This step waits until three polls after the mark have passed and both
                        // combos list the new names. Picking the payor then switches the fee
                        // schedule to its new default, "Fees One Plus".
                        C<TextBox>(f, "txtPatientID").Text = "P1";
                        Service(f, 10002);
                        Pick(C<ComboBox>(f, "cboPayor"), "Payor One Plus");
                        fee = C<ComboBox>(f, "cboFeeSchedule").Text;
                        // The visit ID is kept before finishing, to recognise the next visit and
                        // to reopen this one.
                        id = f.Visit.VisitID;
                        // From the End screen with a provider code, Finish opens frmFinish, whose
                        // Save is the next step.
                        Screens.ScreenJobTests.Click(f, "End");
                        End.FinishTests.PickProviderCode(Screens.ScreenJobTests.Find<Cydario.End.ctrlEnd>(f), "99213");
                        Screens.ScreenJobTests.Click(f, "bttnFinish");
                    })
                    .Then<Cydario.Finish.frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                    .Then<frmMain>(f => Settled(f) && f.Visit.VisitID != id, f => mark = polls)
                    .Then<frmMain>(f => polls >= mark + 3, f => MibemexRun.Menu(f, "Visit Summaries").PerformClick())
                    .Then<Cydario.Visit_Summaries.frmVisitSummaries>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                    {
                        // Selects the saved visit in the grid and reopens it with Edit Visit. The
                        // main window must then show the renamed payor.
                        VisitSummaries.VisitSummariesTests.Select(f, id);
                        MibemexRun.Click(f, "&Edit Visit");
                    })
                    .Then<frmMain>(f => f.Visit.VisitID == id && Settled(f), f => reopened = C<ComboBox>(f, "cboPayor").Text);
            });
            Assert.Equal("Fees One Plus", fee);
            Assert.Equal("Payor One Plus", reopened);
        }

        [Fact]
        public void ARiskElementEditedInManagementStaysInTheMainWindowsRiskElementsThroughPolls()
        {
            int polls = 0, mark = int.MaxValue;
            string[] kept = null;
            Run(f =>
            {
                f.OnDataChanged += (s, e) => { if (e.Area == "Timer") polls++; };
                MibemexRun.Menu(f, "Risk Elements").PerformClick();
            }, run =>
            {
                // The risk element row is inserted by column order and, like the polling setting,
                // before the program starts.
                run.Sql("INSERT INTO \"OfficePreferences\" SELECT \"OfficeID\", 'PollingInterval', '1', 1, now() FROM \"Offices\";" +
                    "INSERT INTO \"RiskElements\" SELECT 'K1', \"OfficeID\", 'Drug therapy', 1, 2, false, 1, now() FROM \"Offices\"");
                run.Then<Mibemex.Business.Management.frmManagement>(m => m.Visible, m =>
                    {
                        Management.ManagementTests.Edit(m, "Risk Elements", "Drug therapy", p => p.Controls["RiskDescription"].Text = "Drug therapy monitored");
                        MibemexRun.Click(m, "Close");
                    })
                    .Then<frmMain>(f => !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => mark = polls)
                    .Then<frmMain>(f => polls >= mark + 3, f => kept = f.OfficeRiskElements.Select(o => o.ElementID + " " + o.Description).ToArray());
            });
            Assert.Equal(new[] { "K1 Drug therapy monitored" }, kept);
        }

        [Fact]
        public void DemographicsAndProviderPayorAndFeeScheduleChoicesGoToTheVisitAndEachIsLoggedOnce()
        {
            string visit = null, feeAfterPayor = null;
            string[] logged = null;
            Run(f =>
            {
                C<TextBox>(f, "txtPatientID").Text = "P1";
                C<TextBox>(f, "txtFirstName").Text = "Janet";
                Pick(C<ComboBox>(f, "cboAttendingProvider"), "Smith");
                Pick(C<ComboBox>(f, "cboRequestingProvider"), "Ref");
                Pick(C<ComboBox>(f, "cboPayor"), "Payor One");
                // Picking the payor sets the visit's fee schedule to the payor's default, F2,
                // which the combo shows as "Fees Two".
                feeAfterPayor = f.Visit.Final.FeeScheduleID + " " + C<ComboBox>(f, "cboFeeSchedule").Text;
                // The fee schedule is then chosen by hand as F1, and Non-Facility makes
                // RVUFacility False.
                Pick(C<ComboBox>(f, "cboFeeSchedule"), "Fees One");
                C<RadioButton>(f, "rbtnNonFacility").Checked = true;
                // A reload of the requesting providers (as after Management) keeps the choice without logging it again.
                f.ctrl_Patient.SetRequestingProviderList(new Mibemex.DataAccess.Office.ProvidersRequesting.ProvidersRequesting().GetProvidersRequesting(f.Visit.OfficeID).ToList());
                visit = string.Join(" ", f.Visit.Patient.FirstName, f.Visit.AttendingProviderID, f.Visit.RequestingProviderID, f.Visit.PayorID, f.Visit.Final.FeeScheduleID, f.Visit.RVUFacility);
                logged = Logged(f);
            });
            Assert.Equal("F2 Fees Two", feeAfterPayor);
            Assert.Equal("Janet A1 R1 Y1 F1 False", visit);
            Assert.Single(logged, "Requesting Provider");
            Assert.Contains("Attending Provider", logged);
        }

        [Fact]
        public void TheServiceTypeSetsTheServiceSplitVisitOnlyUnderPreventiveAndSharedVisitOffForInpatient()
        {
            var seen = new List<string>();
            Run(f =>
            {
                foreach (int id in new[] { 10002, 1310, 2820 })
                {
                    Service(f, id);
                    // Records the service type ID followed by which of the split and shared boxes
                    // are enabled.
                    seen.Add(f.Service.ServiceTypeID + (C<CheckBox>(f, "cbxSplitVisit").Enabled ? " split" : "") + (C<CheckBox>(f, "cbxSharedVisit").Enabled ? " shared" : ""));
                }
                C<CheckBox>(f, "cbxSplitVisit").Checked = true;
                seen.Add(Tabs(f));
            });
            // 10002 enables only shared, 1310 neither, and 2820 both. Checking split under 2820
            // leaves the single tab "Preventive Split".
            Assert.Equal(new[] { "10002 shared", "1310", "2820 split shared", "Preventive Split" }, seen);
        }

        [Fact]
        public void TheVisitDateReloadsServiceTypesAndTabsAndAFutureDateGivesWayToToday()
        {
            var seen = new List<string>();
            Run(f =>
            {
                var date = C<DateTimePicker>(f, "dtpVisitDate");
                string Shown() => Nodes(C<TreeView>(f, "lbxServiceType").Nodes).Count() + " " + Tabs(f) + (C<CheckBox>(f, "cbxSharedVisit").Visible ? " shared" : "");
                Service(f, 10002);
                // The first tab left after the service type loads must be shown.
                Assert.True(((Control)C<TabControl>(f, "tabcPatientTabs").SelectedTab).Visible);   // the first tab left is shown
                // A 2010 date gives 10 service types and only the Incident To tab. 2024 gives 15
                // types, adds the prolonged services tab and shows the shared box.
                date.Value = new DateTime(2010, 6, 1);
                seen.Add(Shown());
                date.Value = new DateTime(2024, 6, 1);
                seen.Add(Shown());
                // A date three days ahead brings the future-date message, answered by the queued
                // step. Both the visit date and the picker end up on today.
                date.Value = DateTime.Today.AddDays(3);
                seen.Add((f.Visit.VisitDate.Date == DateTime.Today) + " " + (date.Value.Date == DateTime.Today));
            }, run => run.Message("Note: The selected Visit Date is in the future."));
            Assert.Equal(new[] { "10 Incident To", "15 Incident To;Prolonged Services CPT/CMS shared", "True True" }, seen);
        }

        [Fact]
        public void A2022OfficeVisitIsRecommendedAMAItsProlongedTimeIsRemindedAndIncidentToGivesItsModifier()
        {
            var seen = new List<string>();
            Run(f =>
            {
                // A 2022 office visit must recommend the AMA decision type.
                C<DateTimePicker>(f, "dtpVisitDate").Value = new DateTime(2022, 6, 15);
                Service(f, 10002);
                seen.Add(f.DecisionController.RecommendedDecisionType.ToString());
                f.Visit.Final.ProlongedTime = 20;
                // With 20 minutes of prolonged time, the control container, fetched by its key
                // "ControlContainer", reports that the prolonged question needs an answer.
                seen.Add(Mibemex.MibemexVariables.GetData<frmContainer>("ControlContainer").CheckProlongedNeedsAnswer().ToString());
                TabPage tab = C<TabControl>(f, "tabcPatientTabs").TabPages.Cast<TabPage>().First(t => t.Text.Contains("Incident To"));
                foreach (bool yes in new[] { true, false })
                {
                    // Yes to the first Incident To question meets the requirements with modifier
                    // list "Y"; No gives False with "N".
                    Answer(tab, 1, yes);
                    seen.Add(f.Visit.MetIncidentToRequirements + " " + string.Join(",", f.lstModifiers));
                }
            });
            Assert.Equal(new[] { "AMA", "True", "True Y", "False N" }, seen);
        }

        [Fact]
        public void SplitSharedAnswersBeforeTheEndScreenShowsSetTheHeaderAndAddOrRemoveTheModifier()
        {
            var seen = new List<string>();
            Run(f =>
            {
                Service(f, 10002);
                // Checking shared adds the Split/Shared tab; questions 1 and 2 are answered on it.
                C<CheckBox>(f, "cbxSharedVisit").Checked = true;
                TabPage tab = C<TabControl>(f, "tabcPatientTabs").TabPages.Cast<TabPage>().First(t => t.Text.Contains("Split/Shared"));
                foreach (bool yes in new[] { true, false })
                {
                    Answer(tab, 1, yes);
                    Answer(tab, 2, true);
                    seen.Add(tab.Text + " " + Answers(tab) + " " + string.Join(",", f.lstModifiers) + " " + f.Visit.SplitSharedCode);
                }
            });
            // YY prefixes the tab caption with "[FS] ", adds modifier FS and sets the code FS. NY
            // restores the caption and empties the modifiers, while the visit's code stays FS.
            Assert.Equal(new[] { "[FS] Split/Shared YY FS FS", "Split/Shared NY  FS" }, seen);
        }

        [Fact]
        public void TeachingPhysicianAnswersGiveGCAndRemovingItClearsEveryAnswer()
        {
            var seen = new List<string>();
            Run(f =>
            {
                Service(f, 10002);
                var box = C<CheckBox>(f, "cbxTeachingPhysician");
                // The checkbox is clicked through OnClick, so its click handling runs as for the
                // user.
                Click(box);
                TabPage tab = C<TabControl>(f, "tabcPatientTabs").TabPages.Cast<TabPage>().First(t => t.Text.Contains("Teaching Physician"));
                C<TabControl>(f, "tabcPatientTabs").SelectedTab = tab;
                Pick(MibemexRun.All<ComboBox>(tab).Single(), "Res");
                // With the resident picked and all four questions Yes, the visit gets resident D1,
                // teaching code GC and modifier GC.
                foreach (int n in new[] { 1, 2, 3, 4 }) Answer(tab, n, true);
                seen.Add(Answers(tab) + " " + f.Visit.ResidentID + " " + f.Visit.TeachingCode + " " + string.Join(",", f.lstModifiers));
                // The second click asks "Remove Teaching Physician?", answered Yes by the queued
                // step. The box is unchecked, all four type-41 answers read N and no modifiers are
                // left.
                Click(box);
                seen.Add(box.Checked + " " + string.Join("", f.Visit.OtherQuestion.Where(q => q.QuestionTypeID == 41).OrderBy(q => q.QuestionNumber).Select(q => q.Continue == true ? "Y" : "N"))
                    + " " + string.Join(",", f.lstModifiers));
            }, run => run.Message("Remove Teaching Physician?", "Yes"));
            Assert.Equal(new[] { "YYYY D1 GC GC", "False NNNN " }, seen);
        }

        [Fact]
        public void TheSaveOfASplitVisitMakesItsSickHalfAndTheButtonSwapsTheHalves()
        {
            var seen = new List<string>();
            Run(f =>
            {
                C<TextBox>(f, "txtPatientID").Text = "P1";
                Service(f, 2820);
                C<CheckBox>(f, "cbxSplitVisit").Checked = true;
                var preventive = f.Visit;
                // CallSave returns False here, yet the saved preventive visit and the new current
                // visit link to each other as parent and child.
                seen.Add(f.CallSave() + " " + (f.Visit.ParentVisit == preventive) + " " + (preventive.ChildVisit == f.Visit));
                var sick = f.Visit;
                foreach (var half in new[] { preventive, sick })
                {
                    // The first click loads the preventive half and the second the sick half; each
                    // keeps patient P1.
                    Click(C<Button>(f, "bttnLoadSickVisit"));   // shown once the halves are saved; the handler is the same
                    seen.Add((f.Visit == half) + " " + f.Visit.PatientID);
                }
            });
            Assert.Equal(new[] { "False True True", "True P1", "True P1" }, seen);
        }

        [Fact]
        public void ReportViewerModeMakesThePatientScreenReadOnly()
        {
            string[] enabled = null;
            using (var run = new MibemexRun())
            {
                // Instead of LogIn, the activation window is answered with Read-Only Report
                // Viewer, then login and office follow as usual.
                run.Then<Cydario.Licensing.frmActivation>(f => f.Visible, f => MibemexRun.Click(f, "Read-Only Report Viewer"))
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword).ChooseOffice()
                    .Then<frmMain>(f => f.Visible && f.ctrl_Patient?.Visible == true, f =>
                        enabled = new[] { "txtPatientID", "bttnPatientID", "bttnAuditPrep", "bttnAuditPrepImport", "lbxServiceType", "dgrAuditPrep" }
                            .Where(n => MibemexRun.All<Control>(f.ctrl_Patient).First(c => c.Name == n).Enabled).ToArray())
                    .Run();
            }
            // In this mode none of the six listed patient-screen controls may be enabled.
            Assert.Empty(enabled);
        }
    }
}
