/*
 * A one-line control showing a procedure modifier with a remove button. The handler passed to the
 * constructor is bound to the remove event, which fires from the button or from Remove() and is
 * then unbound.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.End
{
    public class ctrlEndModifier : UserControl
    {
        public event RemoveClick Remove_Click;

        private RemoveClick remove_event;

        private System.ComponentModel.IContainer components;

        private Button bttnRemove;

        private Label lblModifierDescription;

        /// <summary>
        /// Removes in code as if the button were clicked, passing the button as sender and empty
        /// event args.
        /// </summary>
        public void Remove()
        {
            if (Remove_Click != null)
            {
                Remove_Click(bttnRemove, new System.EventArgs());
            }
            RemoveEvents();
        }

        public ctrlEndModifier(RemoveClick remove)
        {
            InitializeComponent();
            remove_event = remove;
            Remove_Click += remove_event;
        }

        public string Modifier { get; set; }

        public string Description
        {
            set
            {
                lblModifierDescription.Text = value;
            }
        }

        /// <summary>
        /// Unbinding after raising makes the constructor's handler fire at most once.
        /// </summary>
        private void bttnRemove_Click(object sender, EventArgs e)
        {
            if (Remove_Click != null)
            {
                Remove_Click(sender, e);
            }
            RemoveEvents();
        }

        /// <summary>
        /// Declared with new, so it runs only when called through a ctrlEndModifier reference.
        /// </summary>
        public new void Dispose()
        {
            RemoveEvents();
            base.Dispose();
        }

        public void RemoveEvents()
        {
            Remove_Click -= remove_event;
            remove_event = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bttnRemove = new Button();
            this.lblModifierDescription = new Label();
            this.SuspendLayout();
            // 
            // bttnRemove
            // 
            this.bttnRemove.BackColor = Color.FromArgb(0, 0, 192);
            this.bttnRemove.Location = new Point(4, 4);
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new Size(27, 11);
            this.bttnRemove.TabIndex = 1;
            this.bttnRemove.Text = "-";
            this.bttnRemove.UseVisualStyleBackColor = false;
            this.bttnRemove.Click += new EventHandler(this.bttnRemove_Click);
            // 
            // lblModifierDescription
            // 
            this.lblModifierDescription.AutoSize = true;
            this.lblModifierDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblModifierDescription.ForeColor = Color.Navy;
            this.lblModifierDescription.Location = new Point(33, 3);
            this.lblModifierDescription.Name = "lblModifierDescription";
            this.lblModifierDescription.Size = new Size(187, 13);
            this.lblModifierDescription.TabIndex = 2;
            this.lblModifierDescription.Text = "421.0 AC/SUBAC BACT ENDOCARD";
            // 
            // ctrlEndModifier
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bttnRemove);
            this.Controls.Add(this.lblModifierDescription);
            this.Name = "ctrlEndModifier";
            this.Size = new Size(315, 19);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
