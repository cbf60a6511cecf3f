using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.End;
using Cydario.Finish;
using Cydario.Tests.Login;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.CPTCodes;
using Xunit;
using static Cydario.Tests.Screens.ScreenJobTests;

namespace Cydario.Tests.End
{
    /// <summary>The End screen, Finish and the saved visit, from the program's start.</summary>
    public class FinishTests
    {
        /// <summary>Picks the provider's E/M code the way a click in the list does.</summary>
        internal static void PickProviderCode(ctrlEnd end, string code)
        {
            var list = Find<ListBox>(end, "lbxProviderEM");
            list.SelectedIndex = list.Items.Cast<clsCPTCodeData>().ToList().FindIndex(c => c.Code == code);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void FinishSavesTheVisitAndItReopensWithItsValues()
        {
            Run(main =>
            {
                Ready(main, 1200);
                Click(main, "End");
                var end = Find<ctrlEnd>(main);
                PickProviderCode(end, "99213");
                Find<TextBox>(end, "txtFaceToFace").Text = "25";
                string id = main.Visit.VisitID;
                string feeSchedule = main.Visit.Final.FeeScheduleID;
                Click(main, "bttnFinish");

                Assert.NotEqual(id, main.Visit.VisitID);     // a new blank visit, same office and fee schedule
                Assert.Equal(feeSchedule, main.Visit.Final.FeeScheduleID);
                clsVisitMasterData saved = new VisitMaster().GetVisitMaster(id, main.SelectedOffice.OfficeID);
                Assert.Equal("P100", saved.PatientID);
                Assert.Equal(1200, saved.ServiceTypeID);
                Assert.Equal("99213", saved.Final.ProviderCode);
                Assert.Equal(25, saved.Final.FaceToFaceTime);
                Assert.Contains(saved.Procedures, p => p.Provider && p.Ordinal == -1 && p.Code == "99213");

                main.Visit = saved;
                Click(main, "End");
                Assert.Equal("25", Find<TextBox>(end, "txtFaceToFace").Text);
                Assert.Equal("P100", Find<TextBox>(end, "txtPatientID").Text);
            }, run => run.Then<frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save")));
        }
    }
}
