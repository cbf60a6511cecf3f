/*
 * A borderless splash form that brings itself to the front when loaded; closeForm closes and
 * disposes it, then activates the first open frmMain if there is one.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Cydario
{
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
        }

        public void closeForm()
        {
            // Any exception from closing or activating is swallowed.
            try
            {
                this.Close();
                this.Dispose();
                frmMain mMain = System.Windows.Forms.Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                mMain?.Activate();
            }
            catch
            {
            }
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            Activate();
        }
    }
}
