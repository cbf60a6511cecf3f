/*
 * Starts the program with no arguments onto the evaluation screen and acts on that form through
 * ProgramRun's Start, Find, Click and TextOf. The checks cover the screen's labels, the product
 * chosen, whether the login window follows, and the stored values in MibemexVariables, the
 * configuration and the registry. The expired case writes yesterday's date into the registry and
 * restores the earlier value afterwards.
 */
using System;
using System.Windows.Forms;
using Mibemex;
using Xunit;
using static Cydario.Tests.Licensing.ProgramRun;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cydario.Tests.Licensing
{
    /// <summary>
    /// The evaluation screen at the start (frmActivation), on the 30-day evaluation that the first
    /// start begins.
    /// </summary>
    public class EvaluationTests
    {
        [Fact]
        public void ClosingTheEvaluationScreenEndsTheProgram()
        {
            string title = null, date = null, days = null;
            bool canContinue = false;
            ProgramRun run = Start(null, new string[0], f =>
            {
                title = f.Text;
                date = Find(f, "lblDate").Text;
                days = Find(f, "lblDaysRemaining").Text;
                canContinue = Find(f, "Continue Evaluation").Enabled;
                f.Close();
            });
            Assert.Equal("Mibemex Evaluation", title);
            // The end date is 30 days from today, in long date form.
            Assert.Equal(DateTime.Today.AddDays(30).ToLongDateString(), date);
            Assert.Equal("30 Days Remaining", days);
            Assert.True(canContinue);
            // Closing the screen ends the start, so the login window never opens.
            Assert.DoesNotContain("frmUserLogin", run.Windows);
            // The first start's new common password is the session's too.
            Assert.NotEmpty(MibemexVariables.GetData<string>("COMMON_PWD"));
            Assert.Equal(new MibemexConfiguration().GetValue("COMMON_PWD"), MibemexVariables.GetData<string>("COMMON_PWD"));
        }

        [Fact]
        public void ContinueEvaluationSetsTheProductAndGoesOnToTheLogin()
        {
            ProgramRun run = Start(null, new string[0], f =>
            {
                ((RadioButton)Find(f, "Pro")).Checked = true;
                Click("Continue Evaluation")(f);
            });
            Assert.Equal("2", MibemexVariables.GetData<string>("ProductID"));
            Assert.Equal("2", new MibemexConfiguration().GetValue("EvaluationProductID"));
            Assert.Contains("frmUserLogin", run.Windows);
        }

        [Fact]
        public void ReportViewerGoesOnWithProductZero()
        {
            // The report viewer continues as product 0 and still reaches the login.
            ProgramRun run = Start(null, new string[0], Click("Read-Only Report Viewer"));
            Assert.Equal("0", MibemexVariables.GetData<string>("ProductID"));
            Assert.Contains("frmUserLogin", run.Windows);
        }

        [Fact]
        public void AnExpiredEvaluationCannotBeContinued()
        {
            var licensing = new Mibemex.Licensing.Licensing();
            licensing.LoadLicenseFromRegistry();
            string stored = licensing.GetMibemexEvaluation();
            // Yesterday's date, in yyyy/MM/dd form, makes the evaluation expired.
            licensing.SetMibemexEvaluation(DateTime.Today.AddDays(-1).ToString("yyyy/MM/dd"));
            licensing.SaveEvaluationToRegistry();
            string said = null;
            bool canContinue = true;
            try
            {
                Start(null, new string[0], f =>
                {
                    said = TextOf(f);
                    canContinue = Find(f, "Continue Evaluation").Enabled;
                    f.Close();
                });
            }
            finally
            {
                // Back to the evaluation the earlier starts began (or none, as on a fresh install).
                if (stored != null)
                {
                    licensing.SetMibemexEvaluation(stored);
                    licensing.SaveEvaluationToRegistry();
                }
                else
                {
                    // Opens the key for writing, as DeleteValue needs, and removes the value
                    // written by this test.
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Mibemex\Licensing", true).DeleteValue("MibemexEvaluation");
                }
            }
            Assert.False(canContinue);
            Assert.Contains("Evaluation Expired after:", said);
            Assert.Contains("No Days Remaining", said);
        }
    }
}
