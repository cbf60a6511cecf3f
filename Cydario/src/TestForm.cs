/*
 * A small form holding one ctrlAutoCompleteTextbox at a fixed position and size; the constructor
 * builds it through InitializeComponent, and Dispose releases the components container.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cydario
{
    public class testForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Mibemex.UIControls.ctrlAutoCompleteTextbox ctrlAutoCompleteTextbox1;

        public testForm()
        {
            InitializeComponent();

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            this.ctrlAutoCompleteTextbox1 = new Mibemex.UIControls.ctrlAutoCompleteTextbox();
            this.SuspendLayout();
            //
            // ctrlAutoCompleteTextbox1
            //
            this.ctrlAutoCompleteTextbox1.Location = new System.Drawing.Point(13, 24);
            this.ctrlAutoCompleteTextbox1.Name = "ctrlAutoCompleteTextbox1";

            this.ctrlAutoCompleteTextbox1.Size = new System.Drawing.Size(235, 20);

            this.ctrlAutoCompleteTextbox1.TabIndex = 0;
            //
            // testForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.ctrlAutoCompleteTextbox1);
            this.Name = "testForm";
            this.Text = "testForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }

}
