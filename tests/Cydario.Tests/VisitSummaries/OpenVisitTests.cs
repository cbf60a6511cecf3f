using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.Decision;
using Cydario.End;
using Cydario.Finish;
using Cydario.History;
using Cydario.Patient;
using Cydario.Tests.End;
using Cydario.Tests.Login;
using Cydario.Visit_Summaries;
using Xunit;
using static Cydario.Tests.Screens.ScreenJobTests;

namespace Cydario.Tests.VisitSummaries
{
    public class OpenVisitTests
    {
        [Fact]
        public void EditVisitShowsTheSavedVisitOnThePatientScreen()
        {
            using (var run = new MibemexRun())
            {
                string id = null, patient = null;
                bool patientScreen = false, chiefComplaint = false;
                run.LogIn().Then<frmMain>(f => f.Visible && f.Visit != null, main =>
                {
                    Ready(main, 10002);
                    Click(main, "bttnHistory");
                    Find<ctrlHistory>(main).cbxChiefComplaintDocumented.Checked = true;
                    Click(main, "End");
                    FinishTests.PickProviderCode(Find<ctrlEnd>(main), "99213");
                    id = main.Visit.VisitID;
                    Click(main, "bttnFinish");
                })
                    .Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                    .Then<frmMain>(f => f.Visible && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => MibemexRun.Menu(f, "Visit Summaries").PerformClick())
                    .Then<frmVisitSummaries>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                    {
                        var grid = MibemexRun.All<DataGridView>(f).Single();
                        grid.ClearSelection();
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["VisitMasterID"].Value == id).Selected = true;
                        MibemexRun.Click(f, "&Edit Visit");
                    })
                    .Then<frmMain>(f => f.Visible && f.Visit.VisitID == id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), main =>
                    {
                        patientScreen = Find<ctrlPatient>(main).Visible;
                        patient = Find<TextBox>(main, "txtPatientID").Text;
                        chiefComplaint = Find<ctrlHistory>(main).cbxChiefComplaintDocumented.Checked;
                    });
                run.Run();
                Assert.True(patientScreen);
                Assert.Equal("P100", patient);
                Assert.True(chiefComplaint);
            }
        }

        /// <summary>What the decision screens and the End screen show of the visit's decision, toggles and modifiers.</summary>
        static string Decision(frmMain main)
        {
            string Screen(Control screen) => string.Join(" ", FindAll<NumericUpDown>(screen).Select(n => n.Value.ToString()))
                + " " + string.Join("", FindAll<CheckBox>(screen).Select(c => c.Checked ? "1" : "0"))
                + " " + string.Join("", FindAll<ListView>(screen).Single().Items.Cast<ListViewItem>().Select(i => i.Checked ? "1" : "0"))
                + " " + FindAll<Label>(screen).Single(l => l.Text.StartsWith("Decision:")).Text;
            var end = Find<ctrlEnd>(main);
            var reviewer = FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider);
            return Screen(Find<ctrlMarshfieldDecision>(main)) + " | " + Screen(Find<ctrlAMADecision>(main))
                + " | " + string.Join(" ", new[] { "txtDecisionLevel", "txtMDMSub1", "txtMDMSub2", "txtMDMRisk" }.Select(b => Find<TextBox>(end, b).Text))
                + " | " + string.Join(" ", new[] { "bttnPreferTime", "bttnMDMRequired" }.Select(b => Find<Button>(reviewer, b).Visible + " " + (Find<Button>(reviewer, b).BackColor == Color.Maroon)))
                + " | " + Find<Label>(end, "lblMDMSub1").Text
                + " | " + string.Join(" ", main.lstModifiers);
        }

        [Fact]
        public void AReopenedVisitShowsItsDecisionElementsEndBoxesTogglesAndModifiersAndTheNextVisitStartsBlank()
        {
            using (var run = new MibemexRun())
            {
                string id = null, entered = null, fresh = null, reopened = null, answered = null;
                run.LogIn().Then<frmMain>(f => f.Visible && f.Visit != null, main =>
                {
                    Ready(main, 10002);
                    Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2022, 6, 15);
                    Click(main, "Decision");
                    main.Visit.Final.DecisionTypeID = (int)DecisionType.Marshfield;
                    var cms = Find<ctrlMarshfieldDecision>(main);
                    Count(cms, "Established problems, worsening", 1);
                    FindAll<CheckBox>(cms).First(c => c.Text.Contains("radiology")).Checked = true;
                    main.Visit.Final.DecisionTypeID = (int)DecisionType.AMA;
                    var ama = Find<ctrlAMADecision>(main);
                    Count(ama, "Stable chronic", 2);
                    Count(ama, "Prior external notes", 1);
                    FindAll<CheckBox>(ama).First(c => c.Text.Contains("independent historian")).Checked = true;
                    CheckRisk(ama, "Prescription drug management");
                    TabPage incidentTo = Find<TabControl>(main, "tabcPatientTabs").TabPages.Cast<TabPage>().First(t => t.Text.Contains("Incident To"));
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FindAll<Button>(incidentTo).First(b => b.Text == "Y"), new object[] { EventArgs.Empty });   // its tab is not shown
                    Click(main, "End");
                    var end = Find<ctrlEnd>(main);
                    var reviewer = FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider);
                    Find<Button>(reviewer, "bttnPreferTime").PerformClick();
                    Find<Button>(reviewer, "bttnMDMRequired").PerformClick();
                    if (!Find<Panel>(end, "pnlMedicalNecessity").Visible)
                        Find<Button>(end, "bttnMedicalNecessity").PerformClick();
                    var questions = FindAll<Mibemex.Business.End.ctrlEndQuestion>(end).OrderBy(o => o.QuestionNumber).ToList();
                    Find<Button>(questions[0], "bttnNo").PerformClick();
                    Find<Button>(questions[1], "bttnYes").PerformClick();
                    entered = Decision(main);
                    id = main.Visit.VisitID;
                    Click(main, "bttnFinish");
                })
                    .Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"))
                    .Then<frmMain>(f => f.Visible && f.Visit.VisitID != id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f =>
                    {
                        fresh = Decision(f);
                        Find<DateTimePicker>(f, "dtpVisitDate").Value = new DateTime(2024, 6, 1);   // hides the toggles
                        MibemexRun.Menu(f, "Visit Summaries").PerformClick();
                    })
                    .Then<frmVisitSummaries>(f => f.Visible, f => Find<RadioButton>(f, "rbtnAuditDate").Checked = true)   // the visit date lies in 2022
                    .Then<frmVisitSummaries>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                    {
                        VisitSummariesTests.Select(f, id);
                        MibemexRun.Click(f, "&Edit Visit");
                    })
                    .Then<frmMain>(f => f.Visible && f.Visit.VisitID == id && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), main =>
                    {
                        TabPage incidentTo = Find<TabControl>(main, "tabcPatientTabs").TabPages.Cast<TabPage>().First(t => t.Text.Contains("Incident To"));
                        answered = incidentTo.Text + " " + (FindAll<Button>(incidentTo).First(b => b.Text == "Y").BackColor == Color.Maroon);
                        Click(main, "End");
                        reopened = Decision(main);
                    });
                run.Run();
                Assert.Equal("0 0 1 0 0 0100000 00000000 Decision: Straightforward | 0 2 0 0 0 0 1 0 0 100 00100000 Decision: Moderate | Moderate Moderate Limited Moderate | True True True True | Problems | Y DC", entered);
                Assert.Equal("0 0 0 0 0 0000000 00000000 Decision:  | 0 0 0 0 0 0 0 0 0 000 00000000 Decision:  |     | False False False False | Problems | ", fresh);   // a new visit starts blank
                Assert.Equal(entered, reopened);
                Assert.Equal("[Y] Incident To True", answered);
            }
        }
    }
}
