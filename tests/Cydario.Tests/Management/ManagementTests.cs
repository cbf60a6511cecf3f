/*
 * Drives the management window from the logged-in main window by chaining Then steps on a
 * MibemexRun, then checks the database with plain SQL through Scalar. The helpers find controls by
 * name or text, fill a tab's fields with predictable values so saved items can be recognised later
 * (LastName with suffix 1 becomes LastName1), and press its buttons. Edit and Lists are internal
 * so that other test classes can reuse them. Messages in run.Unexpected that start with
 * "Management:" are the refusals checked here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cydario.Preferences;
using Cydario.Tests.Login;
using Mibemex.Business.Management;
using Npgsql;
using Xunit;

namespace Cydario.Tests.Management
{
    public class ManagementTests
    {
        /// <summary>
        /// Text boxes with these names take numeric IDs, so Fill puts 1 in them instead of a text
        /// built from the name.
        /// </summary>
        static readonly string[] numbers = { "ExamTypeID", "MacroTypeID", "RiskCategoryID", "RiskLevelID" };

        /// <summary>
        /// A new connection to the run's database is opened for each query. ExecuteScalar returns
        /// the first column of the first row, so count(*) comes back as a long (hence 20L) and an
        /// empty result comes back as null.
        /// </summary>
        static object Scalar(MibemexRun run, string sql)
        {
            using (var c = new NpgsqlConnection("Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=" + run.Database))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) return cmd.ExecuteScalar();
            }
        }

        /// <summary>Clicks the main window's menu item with this text.</summary>
        static void Menu(Form main, string text) =>
            MibemexRun.All<MenuStrip>(main).SelectMany(m => m.Items.Cast<ToolStripItem>()).OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(m => m.Text == text).PerformClick();

        /// <summary>The main window once the office's Patient screen is shown.</summary>
        static bool Loaded(frmMain f) => f.Visible && f.Text.Contains(MibemexRun.Office) && Combo(f, "cboAttendingProvider") != null;

        /// <summary>Whether the combo box lists an item starting with the text (read while the screen may be reloading it).</summary>
        internal static bool Lists(ComboBox combo, string text)
        {
            // The items are copied with ToArray before the search. An InvalidOperationException
            // raised because the collection changed during the copy counts as not listed, so the
            // caller gets false instead of an exception.
            try { return combo.Items.Cast<object>().ToArray().Any(o => combo.GetItemText(o).StartsWith(text)); }
            catch (InvalidOperationException) { return false; }
        }

        /// <summary>
        /// Returns null when no combo box has that name; Loaded relies on this to tell whether the
        /// Patient screen's controls exist yet.
        /// </summary>
        static ComboBox Combo(Control parent, string name) => MibemexRun.All<ComboBox>(parent).FirstOrDefault(c => c.Name == name);

        /// <summary>Fills the shown fields of a tab (texts named after the field with the suffix, numbers 1, last list value).</summary>
        static void Fill(TabPage page, string suffix)
        {
            // Only the page's direct children are filled, not controls nested inside panels or
            // group boxes.
            foreach (Control box in page.Controls)
            {
                // Text boxes are chosen in this order: an ID in numbers gets 1, DOB gets a valid
                // date, and any other enabled box gets its name plus the suffix. Disabled boxes
                // keep their text.
                if (box is TextBox && box.Enabled) box.Text = numbers.Contains(box.Name) ? "1" : box.Name == "DOB" ? "1970-01-02" : box.Name + suffix;
                // Every non-empty combo box gets its last item; empty combo boxes are left as they
                // are.
                if (box is ComboBox combo && combo.Items.Count > 0) combo.SelectedIndex = combo.Items.Count - 1;
            }
        }

        /// <summary>
        /// The cast throws if the named control is not a Button.
        /// </summary>
        static void Press(TabPage page, string button) => ((Button)MibemexRun.Find(page, button)).PerformClick();

        /// <summary>Picks the item shown as item on the tab, changes it and saves it.</summary>
        internal static void Edit(Form management, string tab, string item, Action<TabPage> change)
        {
            var tabs = MibemexRun.All<TabControl>(management).First();
            TabPage page = tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == tab);
            var list = (ListBox)page.Controls["list"];
            // First throws if no list entry starts with item, so a missing entry fails the step
            // before anything is changed.
            list.SelectedItem = list.Items.Cast<object>().First(o => o.ToString().StartsWith(item));
            change(page);
            Press(page, "Save");
        }

        [Fact]
        public void EachTabAddsEditsAndArchivesWithAuditRowsAndThePatientScreenReloads()
        {
            using (var run = new MibemexRun())
            {
                // Each tab's list entries after the edit and the archive, keyed by tab text, for
                // the checks that run after the run ends.
                var lists = new Dictionary<string, string[]>();
                run.LogIn()
                    .Then<frmMain>(Loaded, f => Menu(f, "&Attending Provider"))
                    .Then<frmManagement>(f => f.Visible, f =>
                    {
                        var tabs = MibemexRun.All<TabControl>(f).First();
                        Assert.Equal("Attending Provider", tabs.SelectedTab.Text);
                        // Every tab goes through the same cycle: new items with suffixes 1 and 2,
                        // an edit of item 1, then archive or delete of item 2.
                        foreach (TabPage page in tabs.TabPages)
                        {
                            tabs.SelectedTab = page;
                            var list = MibemexRun.All<ListBox>(page).First();
                            foreach (string n in new[] { "1", "2" })
                            {
                                Press(page, "New");
                                Fill(page, n);
                                Press(page, "Save");
                            }
                            // The first enabled text box whose name does not end in ID is the text
                            // shown in the list, so it is used both to find the items and to edit
                            // item 1 (LastName1 becomes LastName1x).
                            TextBox first = page.Controls.OfType<TextBox>().First(t => t.Enabled && !t.Name.EndsWith("ID"));
                            list.SelectedItem = list.Items.Cast<object>().First(o => o.ToString().Contains(first.Name + "1"));
                            first.Text += "x";
                            Press(page, "Save");
                            list.SelectedItem = list.Items.Cast<object>().First(o => o.ToString().Contains(first.Name + "2"));
                            // Note Macros has Delete where the other tabs have Archive, so its
                            // list ends with one entry while the other lists keep item 2 marked
                            // (Archived).
                            Press(page, page.Text == "Note Macros" ? "Delete" : "Archive");
                            lists[page.Text] = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                        }
                        MibemexRun.Click(f, "Close");
                    })
                    .Then<frmMain>(f => Lists(Combo(f, "cboAttendingProvider"), "LastName1x, FirstName1 #ProviderID1"), f => { })
                    .Run();
                // All ten tabs must have gone through the cycle.
                Assert.Equal(10, lists.Count);
                foreach (var tab in lists)
                {
                    Assert.Contains(tab.Value, o => o.Contains("1x"));
                    if (tab.Key == "Note Macros") Assert.Single(tab.Value);
                    else Assert.Contains(tab.Value, o => o.Contains("2") && o.EndsWith("(Archived)"));
                }
                // Per tab: two insert rows, an edit row, an archive row.
                Assert.Equal(20L, Scalar(run, "SELECT count(*) FROM \"AuditTrails\" WHERE \"EventClassID\" = 4 AND \"EventGroupID\" = 2"));
                Assert.Equal(20L, Scalar(run, "SELECT count(*) FROM \"AuditTrails\" WHERE \"EventClassID\" = 8 AND \"EventGroupID\" = 2"));
                // Every audit row of group 2 must carry a UserID element in its UserXML.
                Assert.Equal(0L, Scalar(run, "SELECT count(*) FROM \"AuditTrails\" WHERE \"EventGroupID\" = 2 AND \"UserXML\" NOT LIKE '%<UserID>%'"));
            }
        }

        [Fact]
        public void AnEmptyRequiredFieldATakenIDABadNumberOrDateIsRefused()
        {
            using (var run = new MibemexRun())
            {
                run.LogIn()
                    .Then<frmMain>(Loaded, f => Menu(f, "&Patient"))
                    .Then<frmManagement>(f => f.Visible, f =>
                    {
                        var tabs = MibemexRun.All<TabControl>(f).First();
                        TabPage patient = tabs.SelectedTab;
                        // First save: all fields filled, then LastName cleared, which gives the
                        // required-field message.
                        Fill(patient, "1");
                        patient.Controls["LastName"].Text = "";
                        Press(patient, "Save");
                        Fill(patient, "1");
                        // Second save: a day that does not exist in that month, which gives the
                        // not-a-date message.
                        patient.Controls["DOB"].Text = "1970-02-30";
                        Press(patient, "Save");
                        Fill(patient, "1");
                        // This valid save stores the only patient; the save after New with the
                        // same fill reuses PatientID1 and is refused.
                        Press(patient, "Save");
                        Press(patient, "New");
                        Fill(patient, "1");
                        Press(patient, "Save");
                        tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == "Risk Elements");
                        Fill(tabs.SelectedTab, "1");
                        // Text in the numeric RiskLevelID box is refused, so no risk element is
                        // stored.
                        tabs.SelectedTab.Controls["RiskLevelID"].Text = "high";
                        Press(tabs.SelectedTab, "Save");
                        MibemexRun.Click(f, "Close");
                    })
                    .Run();
                // Each message is compared after the first ": ", in the order of the four refused
                // saves.
                Assert.Equal(new[] { "Last Name is required.", "DOB (yyyy-mm-dd) is not a date.", "The ID PatientID1 is in use already.", "Level must be a whole number." },
                    run.Unexpected.Where(o => o.StartsWith("Management:")).Select(o => o.Substring(o.IndexOf(": ") + 2).Trim()));
                Assert.Equal(1L, Scalar(run, "SELECT count(*) FROM \"Patients\""));
                Assert.Equal(0L, Scalar(run, "SELECT count(*) FROM \"RiskElements\""));
            }
        }

        [Fact]
        public void EachManagementMenuItemOpensItsTabWithItsList()
        {
            using (var run = new MibemexRun())
            {
                // Menu texts keep their ampersand mnemonics as the items carry them; the expected
                // tab names further down are the same text without the ampersand.
                string[] menu = { "&Patient", "&Attending Provider", "Requesting Pro&vider", "&Resident", "&Fee Schedule", "&Note Macros", "&Modifiers", "&Specialty/Sub-Specialty", "Risk &Elements", "Pay&or" };
                var shown = new List<string>();
                run.LogIn()
                    .Then<frmMain>(Loaded, f => Menu(f, "&Patient"))
                    .Then<frmManagement>(f => f.Visible, f =>
                    {
                        var tabs = MibemexRun.All<TabControl>(f).First();
                        // One item is saved first on every tab, so each list later shows exactly
                        // one entry.
                        foreach (TabPage page in tabs.TabPages)
                        {
                            tabs.SelectedTab = page;
                            Press(page, "New");
                            Fill(page, "1");
                            Press(page, "Save");
                        }
                        MibemexRun.Click(f, "Close");
                    });
                // Each menu item adds another pair of steps to the same run before Run is called.
                foreach (string item in menu)
                {
                    // The condition requires that no modal form is open, so the previous
                    // management window has closed before the next menu item is clicked.
                    run.Then<frmMain>(f => f.Visible && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => Menu(f, item))
                        .Then<frmManagement>(f => f.Visible, f =>
                        {
                            TabPage page = MibemexRun.All<TabControl>(f).First().SelectedTab;
                            // Records the tab text, the list count and whether archive is enabled,
                            // for example "Patient 1 False".
                            shown.Add(page.Text + " " + MibemexRun.All<ListBox>(page).First().Items.Count + " " + page.Controls["archive"].Enabled);
                            MibemexRun.Click(f, "Close");
                        });
                }
                run.Run();
                Assert.Equal(new[] { "Patient", "Attending Provider", "Requesting Provider", "Resident", "Fee Schedule", "Note Macros", "Modifiers", "Specialty/Sub-Specialty", "Risk Elements", "Payor" }.Select(o => o + " 1 False"), shown);
            }
        }

        [Fact]
        public void AfterAVisitIsSavedThePatientsFirstNameAloneChangesInManagement()
        {
            using (var run = new MibemexRun())
            {
                // The SELECT inserts one patient for each row of Offices, so it uses whatever
                // office the run created.
                run.Sql("INSERT INTO \"Patients\" (\"OfficeID\", \"PatientID\", \"LastName\", \"FirstName\", \"DOB\", \"Archive\", \"Revision\", \"RevisionDate\") SELECT \"OfficeID\", 'P1', 'Lee', 'Bo', '1980-03-15', false, 1, now() FROM \"Offices\"");
                string saved = null;
                run.LogIn()
                    .Then<frmMain>(Loaded, f =>
                    {
                        Screens.ScreenJobTests.Ready(f, 10002);
                        MibemexRun.All<TextBox>(f).First(t => t.Name == "txtPatientID").Text = "P1";
                        Screens.ScreenJobTests.Click(f, "End");
                        Screens.ScreenJobTests.Click(f, "bttnFinish");
                    })
                    .Then<Cydario.Finish.frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                    .Then<frmMain>(f => f.Visible && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f =>
                    {
                        // The cast shows that DOB is stored as text; the check after the run
                        // expects it in the current culture's short date format.
                        saved = (string)Scalar(run, "SELECT \"DOB\" FROM \"Patients\"");
                        Menu(f, "&Patient");
                    })
                    .Then<frmManagement>(f => f.Visible, f =>
                    {
                        TabPage patient = MibemexRun.All<TabControl>(f).First().SelectedTab;
                        var list = (ListBox)patient.Controls["list"];
                        list.SelectedItem = list.Items.Cast<object>().Single();
                        // Only FirstName is changed; the check below expects DOB to stay as it was
                        // saved after the visit.
                        patient.Controls["FirstName"].Text = "Bob";
                        Press(patient, "Save");
                        MibemexRun.Click(f, "Close");
                    })
                    .Run();
                Assert.Equal(new DateTime(1980, 3, 15).ToShortDateString(), saved);
                Assert.DoesNotContain(run.Unexpected, o => o.StartsWith("Management:"));
                // The latest revision must hold the new first name with the DOB unchanged, "Bob "
                // followed by the saved text.
                Assert.Equal("Bob " + saved, Scalar(run, "SELECT \"FirstName\" || ' ' || \"DOB\" FROM \"Patients\" ORDER BY \"Revision\" DESC LIMIT 1"));
            }
        }

        [Fact]
        public void PointPreferencesSaveAndTheReauditListShowsTheProvidersDue()
        {
            using (var run = new MibemexRun())
            {
                // The office ID is read first so that the inserted provider, patient and visits
                // all belong to it.
                string officeID = (string)Scalar(run, "SELECT \"OfficeID\" FROM \"Offices\"");
                Scalar(run, "INSERT INTO \"ProvidersAttending\" (\"OfficeID\", \"ProviderID\", \"LastName\", \"FirstName\", \"ExamTypeID\", \"Archive\", \"ReauditDate\", \"Revision\", \"RevisionDate\") VALUES ('" + officeID + "', 'A1', 'Due', 'Dana', 1, false, '2000-01-01', 1, now());"
                    + "INSERT INTO \"Patients\" (\"OfficeID\", \"PatientID\", \"Archive\", \"Revision\", \"RevisionDate\") VALUES ('" + officeID + "', 'P1', false, 1, now());");
                using (var db = new Mibemex.DataAccess.Office.clsOffice().GetEntity(false))
                {
                    // Two visits for the same provider: on v1 the billed code equals the user
                    // code, on v2 it differs.
                    foreach (var (id, number, billed) in new[] { ("v1", 1, "99213"), ("v2", 2, "99214") })
                    {
                        db.VisitMaster.Add(new OfficeServer.VisitMaster { VisitID = id, OfficeID = officeID, VisitSecondaryID = number, VisitDate = DateTime.Now, PatientID = "P1", AttendingProviderID = "A1" });
                        db.Set<OfficeServer.VisitFinal>().Add(new OfficeServer.VisitFinal { VisitID = id, ExamTypeID = 1, ProviderCode = billed, UserCode = "99213" });
                    }
                    db.SaveChanges();
                }
                string[] reaudit = null;
                run.LogIn()
                    .Then<frmMain>(Loaded, f => ((Button)MibemexRun.All<Button>(f).First(b => b.Name == "bttnPreferences")).PerformClick())
                    .Then<frmPointPreferences>(f => f.Visible, f =>
                    {
                        var values = MibemexRun.All<NumericUpDown>(f).ToArray();   // possible points, reaudit, the tiers row by row, visit points
                        values[2].Value = 10;     // tier one from 10 % …
                        values[3].Value = 5;      // … to 5 %: refused
                        MibemexRun.Click(f, "OK");
                        values[0].Value = 20;     // the accurate visit's 10 points of 20 fall in tier one (40-60 %): 12 months
                        values[2].Value = 40;
                        values[3].Value = 60;
                        MibemexRun.Click(f, "OK");
                    })
                    .Then<frmMain>(f => MibemexRun.All<ListBox>(f).First(l => l.Name == "lbxReauditProviders").Items.Count > 0,
                        f => reaudit = MibemexRun.All<ListBox>(f).First(l => l.Name == "lbxReauditProviders").Items.Cast<System.Data.DataRowView>().Select(r => r["Name"] + " " + r["Months"]).ToArray())
                    .Run();
                // One provider is due, shown as "Last, First #ID" followed by the tier-one months,
                // 12.
                Assert.Equal(new[] { "Due, Dana #A1 12" }, reaudit);
                // The tiers are saved as XML; only the element for tier one is checked.
                Assert.Contains("<One Min=\"40\" Max=\"60\" Months=\"12\" />", (string)Scalar(run, "SELECT \"PercentagesXML\" FROM \"PointPreferences\""));
                Assert.Contains(run.Unexpected, o => o.Contains("Tier 1: the minimum is above the maximum."));
            }
        }
    }
}
