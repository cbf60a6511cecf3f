/*
 * Drives the End screen from the main form. Each test passes Run a body that works on the screens
 * and, where message boxes are expected, a second delegate naming them and the button that answers
 * each. The first test follows the reviewer's code, variance, conversion factor and prolonged time
 * from a typed face-to-face time; the second toggles the reviewer's prefer-time and MDM-required
 * buttons and sees the visit date hide one of them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.End;
using Cydario.Tests.Login;
using Xunit;
using static Cydario.Tests.End.FinishTests;
using static Cydario.Tests.Screens.ScreenJobTests;

namespace Cydario.Tests.End
{
    /// <summary>The End screen's times, variance, conversion factor and Code Help, from the program's start.</summary>
    public class EndTimeTests
    {
        [Fact]
        public void TimeGivesTheCodeTheVarianceFollowsAndCodeHelpExplainsAMissingCode()
        {
            string help = null;
            Run(main =>
            {
                Ready(main, 10002);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                Assert.True(Find<Button>(end, "bttnCodeHelp").Visible);     // no levels: no code
                // The click raises the Code Help box; the run delegate answers OK and joins its
                // label texts into help, which is checked after Run returns.
                Find<Button>(end, "bttnCodeHelp").PerformClick();
                // Typical time spent with 25 face-to-face minutes gives the reviewer's code 99213
                // from time, and Code Help then hides.
                Find<CheckBox>(end, "cbxUseTypicalTimeSpent").Checked = true;
                Find<TextBox>(end, "txtFaceToFace").Text = "25";
                Assert.Equal(25, main.Visit.Final.FaceToFaceTime);
                Assert.Equal("99213", main.Visit.Final.UserCode);
                Assert.False(Find<Button>(end, "bttnCodeHelp").Visible);
                // A provider code that differs from the reviewer's 99213 makes the variance be
                // filled in automatically.
                PickProviderCode(end, "99214");
                Assert.Equal("1", main.Visit.Final.Variance);                // auto
                Find<ComboBox>(end, "cboVariance").SelectedItem = "WC";      // chosen
                Assert.Equal("WC", main.Visit.Final.Variance);
                // The up-down value lands in the visit as the fee conversion factor, as a float.
                Find<NumericUpDown>(end, "nudConversionFactor").Value = 110;
                Assert.Equal(110f, main.Visit.FeeConversionFactor);
                main.Visit.Final.ProlongedTime = 20;
                // OnLeave is protected, so reflection calls it on the time panel. Leaving the
                // panel with prolonged time set raises the Prolonged Time box.
                typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<TableLayoutPanel>(end, "tlpTime"), new object[] { EventArgs.Empty });
                Assert.Equal(ControlType.Patient, main.ActiveControlType);    // OK opens the question on the Patient screen
            }, run => run.Error("Code Help", "OK", f => help = string.Join("|", MibemexRun.All<Label>(f).Select(c => c.Text)))
                .Error("Prolonged Time"));
            Assert.Contains("insufficient", help);
        }

        [Fact]
        public void TheReviewersPreferTimeAndRequireMDMToggleTheVisitAndTheCode()
        {
            Run(main =>
            {
                Ready(main, 10002);
                // With the 2022 visit date the prefer-time button is shown; moving the date to
                // 2024 below hides it.
                Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2022, 6, 1);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                var reviewer = FindAll<ctrlEndDxEM>(end).First(o => !o.Data.Provider);
                Find<TextBox>(end, "txtFaceToFace").Text = "25";
                // Preferring time sets PreferTime on the visit, gives the reviewer 99213 from the
                // 25 minutes, and colours the button maroon.
                Find<Button>(reviewer, "bttnPreferTime").PerformClick();
                Assert.True(main.Visit.Final.PreferTime);
                Assert.Equal("99213", main.Visit.Final.UserCode);
                Assert.Equal(System.Drawing.Color.Maroon, Find<Button>(reviewer, "bttnPreferTime").BackColor);
                // The MDM-required button sets RequireMDM on the code calculator, not on the
                // visit.
                Find<Button>(reviewer, "bttnMDMRequired").PerformClick();
                Assert.True(main.CodeCalculator.RequireMDM);
                Find<DateTimePicker>(main, "dtpVisitDate").Value = new DateTime(2024, 6, 1);
                Assert.False(Find<Button>(reviewer, "bttnPreferTime").Visible);
            });
        }
    }
}
