using System.Linq;
using System.Windows.Forms;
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
                    Ready(main, 1200);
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
    }
}
