using System;
using System.Linq;
using System.Windows.Forms;
using Cydario.Licensing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cydario.Tests.Startup
{
    public class StartTests
    {
        static Control Find(Control parent, string text) =>
            parent.Controls.Cast<Control>().Select(c => c.Text == text ? c : Find(c, text)).FirstOrDefault(c => c != null);

        [Fact]
        public void StartOnAFreshConfigurationReachesTheEvaluationScreen()
        {
            string title = null;
            bool canContinue = false;
            EventHandler idle = (s, e) =>
            {
                frmActivation form = Application.OpenForms.OfType<frmActivation>().FirstOrDefault();
                if (form == null || title != null) return;
                title = form.Text;
                canContinue = Find(form, "Continue Evaluation")?.Enabled == true;
                form.Close();
            };
            Application.Idle += idle;
            try
            {
                typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Application.Idle -= idle;
            }
            Assert.Equal("Mibemex Evaluation", title);
            Assert.True(canContinue);
        }
    }
}
