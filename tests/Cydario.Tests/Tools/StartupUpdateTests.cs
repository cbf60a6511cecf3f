using System.Linq;
using System.Windows.Forms;
using Cydario.Licensing;
using Mibemex;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class StartupUpdateTests
    {
        [Fact]
        public void AutomaticUpdatesWithNoServerDoNotEndTheStart()
        {
            var config = new MibemexConfiguration();
            config.SetValue("AutomaticUpdates", "Y");
            config.SaveChanges();
            try
            {
                var shown = Modal.Answering(() => typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), f => f.Close());
                Assert.Contains(shown, s => s.StartsWith("Mibemex Evaluation"));
            }
            finally
            {
                config.SetValue("AutomaticUpdates", "N");
                config.SaveChanges();
            }
        }
    }
}
