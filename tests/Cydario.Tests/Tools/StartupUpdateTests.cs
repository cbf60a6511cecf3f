using Cydario.Tests.Licensing;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Dialog;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class StartupUpdateTests
    {
        [Fact]
        public void AutomaticUpdatesOfferANewerVersionAtTheStartBesideTheLicenceScreen()
        {
            var config = new MibemexConfiguration();
            config.SetValue("AutomaticUpdates", "Y");
            config.SaveChanges();
            try
            {
                using (var folder = new UpdateFolder())
                {
                    folder.Write("changelog.json", "[{\"version\":\"99.0\",\"issues\":[\"Later\"]}]");
                    // The offer comes from its own thread: the licence screen stays until it has come.
                    bool offered = false;
                    System.Action<Form> step = f =>
                    {
                        if (f is dlgConfirmation) offered = true;
                        if (offered) f.Close();
                    };
                    var run = ProgramRun.Start(null, new string[0], step, step);
                    Assert.True(offered);
                    Assert.Contains("frmActivation", run.Windows);
                }
            }
            finally
            {
                config.SetValue("AutomaticUpdates", "N");
                config.SaveChanges();
            }
        }
    }
}
