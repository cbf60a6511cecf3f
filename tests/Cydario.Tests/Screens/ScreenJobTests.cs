/*
 * Drives the History, Exam and Decision screens through the running program. Run logs in, waits
 * for a main window with a visit, runs the scenario there and reports its failure after the run
 * ends. The helpers find controls by type, name or label position and set them as a user would.
 * Each test fills the required Patient fields with Ready before opening a screen, then reads level
 * names, stored levels and the shown code back from the main window. Dialogs the scenario raises
 * are answered by handlers registered in the after step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cydario.Decision;
using Cydario.Exam;
using Cydario.History;
using Mibemex.Business.Patient;
using Mibemex.UIControls;
using Xunit;
using Cydario.Tests.Login;

namespace Cydario.Tests.Screens
{
    /// <summary>The History, Exam and Decision screens and the code shown, from the program's start.</summary>
    public class ScreenJobTests
    {
        /// <summary>
        /// Looks under the given parent first, then under the control registered as
        /// ControlContainer, so screens hosted outside the main window's tree are found too. A null
        /// name takes the first control of the type, and null comes back when neither search finds
        /// one.
        /// </summary>
        internal static T Find<T>(Control parent, string name = null) where T : Control =>
            MibemexRun.All<T>(parent).FirstOrDefault(c => name == null || c.Name == name)
            ?? MibemexRun.All<T>(Mibemex.MibemexVariables.GetData<frmContainer>("ControlContainer")).FirstOrDefault(c => name == null || c.Name == name);

        internal static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control parent) => MibemexRun.All<T>(parent);

        /// <summary>
        /// Matches a button by name or by text; First throws when none matches.
        /// </summary>
        internal static void Click(frmMain main, string button) => FindAll<Button>(main).First(b => b.Name == button || b.Text == button).PerformClick();

        /// <summary>Runs the program to the main window, the scenario there, then the further steps; rethrows what the scenario threw.</summary>
        internal static void Run(Action<frmMain> scenario, Action<MibemexRun> after = null)
        {
            // The scenario runs inside the run's handler, so its exception is kept here rather
            // than thrown through the message loop.
            Exception failure = null;
            using (var run = new MibemexRun())
            {
                run.LogIn().Then<frmMain>(f => f.Visible && f.Visit != null, f => { try { scenario(f); } catch (Exception e) { failure = e; } });
                // Lets the caller register answers for windows the scenario will raise, before the
                // run starts.
                after?.Invoke(run);
                // When the run fails after a scenario failure, the scenario's exception becomes
                // the inner one. The filter lets a run failure on its own propagate unchanged.
                try { run.Run(); }
                catch (Exception e) when (failure != null) { throw new Exception("Scenario failed", failure); }
                // A scenario failure with a clean run still fails the test, listing the windows
                // the run did not expect.
                if (failure != null) throw new Exception("Scenario failed; other windows: " + string.Join(" | ", run.Unexpected), failure);
            }
        }

        /// <summary>The Patient screen's required fields: an established male patient and the service.</summary>
        internal static void Ready(frmMain main, int serviceTypeID)
        {
            Find<TextBox>(main, "txtPatientID").Text = "P100";
            FindAll<RadioButton>(main).First(r => r.Text == "Established").Checked = true;
            FindAll<RadioButton>(main).First(r => r.Text == "Male").Checked = true;
            SelectService(main, serviceTypeID);
        }

        static void SelectService(frmMain main, int serviceTypeID)
        {
            var tree = Find<TreeView>(main, "lbxServiceType");
            // Searches nodes at every depth. Nodes whose tag is not a serviceSubservicePoint are
            // skipped by the null checks, and First throws when the service is absent.
            TreeNode node = All(tree.Nodes).First(n => (n.Tag as serviceSubservicePoint)?.serviceType?.ServiceTypeID == serviceTypeID);
            tree.SelectedNode = node;
        }

        /// <summary>
        /// Yields each node before its children, depth first.
        /// </summary>
        static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>
        /// Finds the first label starting with the text, then the spin box on the same parent whose
        /// top sits 2 pixels above the label's, and sets its value. Either lookup throws when
        /// nothing matches.
        /// </summary>
        internal static void Count(Control screen, string label, int value) =>
            FindAll<NumericUpDown>(screen).First(n => n.Top + 2 == FindAll<Label>(screen).First(l => l.Text.StartsWith(label)).Top && n.Parent == FindAll<Label>(screen).First(l => l.Text.StartsWith(label)).Parent).Value = value;

        /// <summary>
        /// Expects exactly one list view on the screen and checks the first item whose text starts
        /// with the element.
        /// </summary>
        internal static void CheckRisk(Control screen, string element) =>
            FindAll<ListView>(screen).Single().Items.Cast<ListViewItem>().First(i => i.Text.StartsWith(element)).Checked = true;

        [Fact]
        public void HistoryElementsGiveTheLevelAndPreventiveServicesOpenTheirScreen()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "bttnHistory");
                var history = Find<ctrlHistory>(main);
                Assert.True(history.Visible);
                history.cbxChiefComplaintDocumented.Checked = true;
                var hpi = FindAll<ctrlHPI>(history).ToList();
                // A chief complaint and one HPI element give the lowest history level.
                hpi[0].intValue = 1;
                Assert.Equal("Problem Focused", main.HistoryValue);
                // Four HPI elements, ten ROS boxes and two PFSH boxes for an established patient
                // give level 4, as in the HistoryLevel case with the same counts.
                hpi.Take(4).ToList().ForEach(h => h.intValue = 1);
                var boxes = FindAll<CheckBox>(history).Where(c => c.Tag is HistoryTag).ToList();
                boxes.Where(c => ((HistoryTag)c.Tag).HistoryType == "ROS").Take(10).ToList().ForEach(c => c.Checked = true);
                boxes.Where(c => ((HistoryTag)c.Tag).HistoryType == "PFSH").Take(2).ToList().ForEach(c => c.Checked = true);
                Assert.Equal("Comprehensive", main.HistoryValue);
                Assert.Equal(4, main.Visit.Final.HistoryLevel);

                // Changing the service on the Patient screen makes the History button open a
                // different history screen for each service.
                Click(main, "Patient");
                SelectService(main, 3010);
                Click(main, "bttnHistory");
                Assert.True(Find<ctrlIPPEHistory>(main).Visible);
                Click(main, "Patient");
                SelectService(main, 3020);
                Click(main, "bttnHistory");
                Assert.True(Find<ctrlAWVHistory>(main).Visible);
            });
        }

        [Fact]
        public void ExamLevelsPerTypeAndTheHighestIsOfferedAtTheEnd()
        {
            bool prompted = false;
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "Exam");
                var exam = Find<ctrlExam>(main);
                var lists = FindAll<ExamListView>(exam).ToList();
                exam.tabcExam.SelectedIndex = 1;
                lists[1].Items.Cast<ListViewItem>().Take(12).ToList().ForEach(i => i.Checked = true);  // 2 bullets in 6 areas
                Assert.Equal("Detailed", main.ExamValue);
                exam.tabcExam.SelectedIndex = 0;
                lists[0].Items[0].Checked = true;
                Assert.Equal("Problem Focused", main.ExamValue);
                // The shown value now follows the first type's single item, while HighestExamID
                // stays 2.
                Assert.Equal(2, main.HighestExamID);

                // Ending the visit raises the prompt about the highest coded exam. The after step
                // answers Yes, which leaves the visit on exam type 2 and its Detailed value.
                Click(main, "End");
                Assert.True(prompted);
                Assert.Equal(2, main.Visit.Final.ExamTypeID);
                Assert.Equal("Detailed", main.ExamValue);
            }, run => run.Error("Mibemex", "&Yes", f => prompted = MibemexRun.All<Label>(f).Any(l => l.Text.Contains("not the highest coded Exam"))));
        }

        [Fact]
        public void DecisionLevelsOfTheThreeScreensAndTheInvalidAMAPrompt()
        {
            bool prompted = false;
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "Decision");
                var ama = Find<ctrlAMADecision>(main);
                Assert.True(ama.Visible);
                // Two stable chronic illnesses, one external note, two unique test results and
                // prescription drug management give 3 for problems, data and risk, shown as
                // Moderate.
                Count(ama, "Stable chronic", 2);
                Count(ama, "Prior external notes", 1);
                Count(ama, "Results of unique tests", 2);
                CheckRisk(ama, "Prescription drug management");
                Assert.Equal("Moderate", main.DecisionValue);
                Assert.Equal(new byte[] { 3, 3, 3 }, main.GetDecisionLevels());

                // Adding emergency major surgery marks an element invalid, and the pre-save
                // prompts then raise it.
                CheckRisk(ama, "Decision about emergency major surgery");
                Assert.True(ama.HasInvalidElement);
                // What Finish asks first (the button itself opens only once the visit can be saved).
                Assert.True(main.RunPreSavePrompts());
                Assert.True(prompted);

                // Setting the decision type on the visit is enough to swap in that type's screen.
                main.Visit.Final.DecisionTypeID = (int)DecisionType.Marshfield;
                var cms = Find<ctrlMarshfieldDecision>(main);
                Assert.True(cms.Visible);
                Count(cms, "Established problems, worsening", 1);
                Assert.Equal("Straightforward", main.DecisionValue);   // options limited, data and risk minimal
                // Checking the radiology and clinical lab boxes lifts the level from
                // Straightforward to Low.
                FindAll<CheckBox>(cms).Where(c => c.Text.Contains("radiology") || c.Text.Contains("clinical lab")).ToList().ForEach(c => c.Checked = true);
                Assert.Equal("Low", main.DecisionValue);

                main.Visit.Final.DecisionTypeID = (int)DecisionType.TrailBlazer;
                var tb = Find<ctrlTrailblazerDecision>(main);
                Assert.True(tb.Visible);
                var grid = Find<DataGridView>(tb);
                // The grid row and one risk element together reach High on the TrailBlazer screen.
                grid.Rows.Add("Cough", "3", "1");
                CheckRisk(tb, "Drug needing close monitoring");
                Assert.Equal("High", main.DecisionValue);
            }, run => run.Error("Invalid Decision Data", "&Yes", f => prompted = true));
        }

        [Fact]
        public void DecisionTypeSwitchAndRecommendedTypePrompt()
        {
            bool prompted = false;
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "Decision");
                Assert.True(Find<ctrlAMADecision>(main).Visible);
                // A second click on Decision shows the type chooser instead of the screen.
                Click(main, "Decision");
                Assert.True(Find<Panel>(main, "pnlDecisionType").Visible);
                Find<RadioButton>(main, "rbtnMarshfield").Checked = true;
                Assert.True(Find<ctrlMarshfieldDecision>(main).Visible);
                Find<RadioButton>(main, "rbtnAMA").Checked = true;
                Assert.True(Find<ctrlAMADecision>(main).Visible);

                // A visit kept with Marshfield decisions, which a new service recommends against.
                main.Visit.Final.DecisionTypeID = (int)DecisionType.Marshfield;
                // An entry is made so the visit holds Marshfield data before the service changes.
                Count(Find<ctrlMarshfieldDecision>(main), "Established problems, stable", 1);
                Click(main, "Patient");
                SelectService(main, 10001);
                // Opening Decision under the new service raises the recommendation; answering Yes
                // switches the visit to AMA and shows its screen.
                Click(main, "Decision");
                Assert.True(prompted);
                Assert.Equal((int)DecisionType.AMA, main.Visit.Final.DecisionTypeID);
                Assert.True(Find<ctrlAMADecision>(main).Visible);
            }, run => run.Error("Decision Change Recommended", "&Yes", f => prompted = true));
        }

        [Fact]
        public void TheCodeFollowsTheLevelsAndTheTimeWhereTheVisitPrefersIt()
        {
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "Decision");
                var ama = Find<ctrlAMADecision>(main);
                Count(ama, "Stable chronic", 1);
                CheckRisk(ama, "Over-the-counter medicine");
                // One stable chronic illness with over-the-counter medicine gives 99213; two with
                // prescription drug management give 99214.
                Assert.Equal("99213", main.lblCPTCode.Text);
                Count(ama, "Stable chronic", 2);
                CheckRisk(ama, "Prescription drug management");
                Assert.Equal("99214", main.lblCPTCode.Text);

                Click(main, "End");
                // Once the visit prefers time, 42 face-to-face minutes lift the shown code to
                // 99215.
                main.Visit.Final.PreferTime = true;
                Find<TextBox>(main, "txtFaceToFace").Text = "42";
                Assert.Equal("99215", main.lblCPTCode.Text);
            });
        }
    }
}
