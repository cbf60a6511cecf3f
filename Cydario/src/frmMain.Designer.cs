using Cydario.Properties;
using Mibemex.DataAccess.Provided;

namespace Cydario
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Mibemex.UIControls;
    using NHunspellComponent.Spelling;

    partial class frmMain
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.rtxtHelp = new System.Windows.Forms.RichTextBox();
            this.rtxNoteMacros = new System.Windows.Forms.RichTextBox();
            this.picFontColor = new System.Windows.Forms.PictureBox();
            this.lblFontColor = new System.Windows.Forms.Label();
            this.lblShowFontSize = new System.Windows.Forms.Label();
            this.lblFontName = new System.Windows.Forms.Label();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.rtxtNotes = new Mibemex.UIControls.NoImageRichTextBox();
            this.bttnSpell = new System.Windows.Forms.Button();
            this.bttnFont = new System.Windows.Forms.Button();
            this.bttnRightJustify = new System.Windows.Forms.Button();
            this.bttnCenterJustify = new System.Windows.Forms.Button();
            this.bttnLeftJustify = new System.Windows.Forms.Button();
            this.bttnFontColorMain = new System.Windows.Forms.Button();
            this.bttnStrikeout = new System.Windows.Forms.Button();
            this.label59 = new System.Windows.Forms.Label();
            this.bttnItalic = new System.Windows.Forms.Button();
            this.bttnBold = new System.Windows.Forms.Button();
            this.bttnUnderline = new System.Windows.Forms.Button();
            this.label58 = new System.Windows.Forms.Label();
            this.txtAuditDate = new System.Windows.Forms.TextBox();
            this.bttnNoteMacros = new System.Windows.Forms.Button();
            this.txtRevisedDate = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retrievedSavedReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.managementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.patientMaintenanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.providerMaintenaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requestingProviderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.residentMaintenanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feeScheduleMaintenaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noteMacroMaintenanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifierCodesMaintenanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.riskElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.payorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitSummariesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitSummariesArchiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletedVisitisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userConnectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeUserConnectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.officeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cMSGuidelinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResources = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repairOfficeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportOfficeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncOfficeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OfficeToolSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewAuditLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiManageUserOffices = new System.Windows.Forms.ToolStripMenuItem();
            this.administratorPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mibemexHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mibemexUsersManualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.licenseAgreementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disclaimerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeSerialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.dataVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangelog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpButtonMenuItem = new DataMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.printSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblCPTCode = new System.Windows.Forms.Label();
            this.lblComponentLabel = new System.Windows.Forms.Label();
            this.bttnModifiers = new System.Windows.Forms.Button();
            this.bttnFinish = new System.Windows.Forms.Button();
            this.bttnEnd = new Mibemex.UIControls.CustomDisabledButton();
            this.bttnDecision = new Mibemex.UIControls.CustomDisabledButton();
            this.bttnExam = new Mibemex.UIControls.CustomDisabledButton();
            this.bttnHistory = new Mibemex.UIControls.CustomDisabledButton();
            this.bttnPatient = new Mibemex.UIControls.CustomDisabledButton();
            this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.bttnCut = new System.Windows.Forms.Button();
            this.bttnCopy = new System.Windows.Forms.Button();
            this.bttnPaste = new System.Windows.Forms.Button();
            this.bttnPasteText = new System.Windows.Forms.Button();
            this.clrMainDlg = new System.Windows.Forms.ColorDialog();
            this.fntDialogMain = new System.Windows.Forms.FontDialog();
            this.spellchkMain = new NHunspellComponent.Spelling.SpellingWorker();
            this.panel2 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlDecisionType = new System.Windows.Forms.Panel();
            this.gbxDecisionType = new System.Windows.Forms.GroupBox();
            this.rbtnAMA = new System.Windows.Forms.RadioButton();
            this.rbtnMarshfield = new System.Windows.Forms.RadioButton();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picFontColor)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlDecisionType.SuspendLayout();
            this.gbxDecisionType.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtxtHelp
            // 
            this.rtxtHelp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.panel2.SetColumnSpan(this.rtxtHelp, 22);
            this.rtxtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtHelp.Location = new System.Drawing.Point(3, 114);
            this.rtxtHelp.Name = "rtxtHelp";
            this.rtxtHelp.ReadOnly = true;
            this.rtxtHelp.Size = new System.Drawing.Size(1254, 31);
            this.rtxtHelp.TabIndex = 17;
            this.rtxtHelp.TabStop = false;
            this.rtxtHelp.Text = "";
            // 
            // rtxNoteMacros
            // 
            this.rtxNoteMacros.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.SetColumnSpan(this.rtxNoteMacros, 3);
            this.rtxNoteMacros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxNoteMacros.Location = new System.Drawing.Point(891, 38);
            this.rtxNoteMacros.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
            this.rtxNoteMacros.Name = "rtxNoteMacros";
            this.rtxNoteMacros.ReadOnly = true;
            this.rtxNoteMacros.Size = new System.Drawing.Size(366, 70);
            this.rtxNoteMacros.TabIndex = 16;
            this.rtxNoteMacros.Text = "";
            this.rtxNoteMacros.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rtxNoteMacros_MouseUp);
            // 
            // picFontColor
            // 
            this.picFontColor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.picFontColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picFontColor.Location = new System.Drawing.Point(748, 23);
            this.picFontColor.Name = "picFontColor";
            this.picFontColor.Size = new System.Drawing.Size(11, 9);
            this.picFontColor.TabIndex = 71;
            this.picFontColor.TabStop = false;
            // 
            // lblFontColor
            // 
            this.lblFontColor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblFontColor.AutoSize = true;
            this.lblFontColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFontColor.ForeColor = System.Drawing.Color.Navy;
            this.lblFontColor.Location = new System.Drawing.Point(694, 22);
            this.lblFontColor.Name = "lblFontColor";
            this.lblFontColor.Size = new System.Drawing.Size(40, 13);
            this.lblFontColor.TabIndex = 0;
            this.lblFontColor.Text = "Color:";
            // 
            // lblShowFontSize
            // 
            this.lblShowFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblShowFontSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowFontSize.Location = new System.Drawing.Point(617, 21);
            this.lblShowFontSize.Name = "lblShowFontSize";
            this.lblShowFontSize.Size = new System.Drawing.Size(36, 14);
            this.lblShowFontSize.TabIndex = 0;
            this.lblShowFontSize.Text = "0";
            // 
            // lblFontName
            // 
            this.panel2.SetColumnSpan(this.lblFontName, 3);
            this.lblFontName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFontName.Location = new System.Drawing.Point(617, 1);
            this.lblFontName.Name = "lblFontName";
            this.lblFontName.Size = new System.Drawing.Size(119, 14);
            this.lblFontName.TabIndex = 0;
            this.lblFontName.Text = "FontName";
            // 
            // lblFontSize
            // 
            this.lblFontSize.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFontSize.ForeColor = System.Drawing.Color.Navy;
            this.lblFontSize.Location = new System.Drawing.Point(576, 22);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(35, 13);
            this.lblFontSize.TabIndex = 0;
            this.lblFontSize.Text = "Size:";
            // 
            // lblFont
            // 
            this.lblFont.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblFont.AutoSize = true;
            this.lblFont.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFont.ForeColor = System.Drawing.Color.Navy;
            this.lblFont.Location = new System.Drawing.Point(575, 1);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(36, 13);
            this.lblFont.TabIndex = 0;
            this.lblFont.Text = "Font:";
            // 
            // rtxtNotes
            // 
            this.panel2.SetColumnSpan(this.rtxtNotes, 19);
            this.rtxtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtNotes.IsPassWordProtected = false;
            this.rtxtNotes.IsSpellingAutoEnabled = true;
            this.rtxtNotes.IsSpellingEnabled = true;
            this.rtxtNotes.Location = new System.Drawing.Point(3, 38);
            this.rtxtNotes.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.rtxtNotes.Name = "rtxtNotes";
            this.rtxtNotes.Size = new System.Drawing.Size(877, 70);
            this.rtxtNotes.TabIndex = 15;
            this.rtxtNotes.Text = "";
            this.rtxtNotes.UnderlinedSections = ((System.Collections.Generic.Dictionary<int, int>)(resources.GetObject("rtxtNotes.UnderlinedSections")));
            this.rtxtNotes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtxtNotes_KeyDown);
            this.rtxtNotes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.rtxtNotes_KeyUp);
            this.rtxtNotes.Leave += new System.EventHandler(this.rtxtNotes_Leave);
            this.rtxtNotes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rtxtNotes_MouseUp);
            // 
            // bttnSpell
            // 
            this.bttnSpell.Image = global::Cydario.Properties.Resources.SpellChk;
            this.bttnSpell.Location = new System.Drawing.Point(3, 4);
            this.bttnSpell.MaximumSize = new System.Drawing.Size(40, 26);
            this.bttnSpell.MinimumSize = new System.Drawing.Size(40, 26);
            this.bttnSpell.Name = "bttnSpell";
            this.panel2.SetRowSpan(this.bttnSpell, 2);
            this.bttnSpell.Size = new System.Drawing.Size(40, 26);
            this.bttnSpell.TabIndex = 0;
            this.toolTipMain.SetToolTip(this.bttnSpell, "Spell Check…");
            this.bttnSpell.UseVisualStyleBackColor = true;
            this.bttnSpell.Click += new System.EventHandler(this.bttnSpell_Click);
            this.bttnSpell.MouseEnter += new System.EventHandler(this.bttnSpell_MouseEnter);
            this.bttnSpell.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnFont
            // 
            this.bttnFont.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bttnFont.Font = new System.Drawing.Font("Times New Roman", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnFont.Location = new System.Drawing.Point(483, 4);
            this.bttnFont.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.bttnFont.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnFont.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnFont.Name = "bttnFont";
            this.panel2.SetRowSpan(this.bttnFont, 2);
            this.bttnFont.Size = new System.Drawing.Size(30, 26);
            this.bttnFont.TabIndex = 12;
            this.bttnFont.Text = "A";
            this.toolTipMain.SetToolTip(this.bttnFont, "Font…");
            this.bttnFont.UseVisualStyleBackColor = true;
            this.bttnFont.Click += new System.EventHandler(this.bttnFont_Click);
            this.bttnFont.MouseEnter += new System.EventHandler(this.bttnFont_MouseEnter);
            this.bttnFont.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnRightJustify
            // 
            this.bttnRightJustify.Image = global::Cydario.Properties.Resources.RightBlack;
            this.bttnRightJustify.Location = new System.Drawing.Point(289, 4);
            this.bttnRightJustify.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnRightJustify.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnRightJustify.Name = "bttnRightJustify";
            this.panel2.SetRowSpan(this.bttnRightJustify, 2);
            this.bttnRightJustify.Size = new System.Drawing.Size(30, 26);
            this.bttnRightJustify.TabIndex = 7;
            this.toolTipMain.SetToolTip(this.bttnRightJustify, "Align Right (Ctrl+R)");
            this.bttnRightJustify.UseVisualStyleBackColor = true;
            this.bttnRightJustify.Click += new System.EventHandler(this.bttnRightJustify_Click);
            this.bttnRightJustify.MouseEnter += new System.EventHandler(this.bttnRightJustify_MouseEnter);
            this.bttnRightJustify.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnCenterJustify
            // 
            this.bttnCenterJustify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnCenterJustify.Image = global::Cydario.Properties.Resources.CenterBlack;
            this.bttnCenterJustify.Location = new System.Drawing.Point(255, 4);
            this.bttnCenterJustify.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnCenterJustify.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnCenterJustify.Name = "bttnCenterJustify";
            this.panel2.SetRowSpan(this.bttnCenterJustify, 2);
            this.bttnCenterJustify.Size = new System.Drawing.Size(30, 26);
            this.bttnCenterJustify.TabIndex = 6;
            this.toolTipMain.SetToolTip(this.bttnCenterJustify, "Align Center (Ctrl+E)");
            this.bttnCenterJustify.UseVisualStyleBackColor = true;
            this.bttnCenterJustify.Click += new System.EventHandler(this.bttnCenterJustify_Click);
            this.bttnCenterJustify.MouseEnter += new System.EventHandler(this.bttnCenterJustify_MouseEnter);
            this.bttnCenterJustify.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnLeftJustify
            // 
            this.bttnLeftJustify.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bttnLeftJustify.BackColor = System.Drawing.Color.Navy;
            this.bttnLeftJustify.Image = global::Cydario.Properties.Resources.LeftWhite;
            this.bttnLeftJustify.Location = new System.Drawing.Point(221, 4);
            this.bttnLeftJustify.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.bttnLeftJustify.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnLeftJustify.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnLeftJustify.Name = "bttnLeftJustify";
            this.panel2.SetRowSpan(this.bttnLeftJustify, 2);
            this.bttnLeftJustify.Size = new System.Drawing.Size(30, 26);
            this.bttnLeftJustify.TabIndex = 5;
            this.toolTipMain.SetToolTip(this.bttnLeftJustify, "Align Left (Ctrl+L)");
            this.bttnLeftJustify.UseVisualStyleBackColor = false;
            this.bttnLeftJustify.Click += new System.EventHandler(this.bttnLeftJustify_Click);
            this.bttnLeftJustify.MouseEnter += new System.EventHandler(this.bttnLeftJustify_MouseEnter);
            this.bttnLeftJustify.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnFontColorMain
            // 
            this.bttnFontColorMain.Image = ((System.Drawing.Image)(resources.GetObject("bttnFontColorMain.Image")));
            this.bttnFontColorMain.Location = new System.Drawing.Point(515, 4);
            this.bttnFontColorMain.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
            this.bttnFontColorMain.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnFontColorMain.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnFontColorMain.Name = "bttnFontColorMain";
            this.panel2.SetRowSpan(this.bttnFontColorMain, 2);
            this.bttnFontColorMain.Size = new System.Drawing.Size(30, 26);
            this.bttnFontColorMain.TabIndex = 13;
            this.toolTipMain.SetToolTip(this.bttnFontColorMain, "Font Color…");
            this.bttnFontColorMain.UseVisualStyleBackColor = true;
            this.bttnFontColorMain.Click += new System.EventHandler(this.bttnFontColorMain_Click);
            this.bttnFontColorMain.MouseEnter += new System.EventHandler(this.bttnFontColorMain_MouseEnter);
            this.bttnFontColorMain.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnStrikeout
            // 
            this.bttnStrikeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnStrikeout.Image = global::Cydario.Properties.Resources.StrikeBlack;
            this.bttnStrikeout.Location = new System.Drawing.Point(169, 4);
            this.bttnStrikeout.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnStrikeout.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnStrikeout.Name = "bttnStrikeout";
            this.panel2.SetRowSpan(this.bttnStrikeout, 2);
            this.bttnStrikeout.Size = new System.Drawing.Size(30, 26);
            this.bttnStrikeout.TabIndex = 4;
            this.toolTipMain.SetToolTip(this.bttnStrikeout, "Strikeout (Ctrl+K)");
            this.bttnStrikeout.UseVisualStyleBackColor = true;
            this.bttnStrikeout.Click += new System.EventHandler(this.bttnStrikeout_Click);
            this.bttnStrikeout.MouseEnter += new System.EventHandler(this.bttnStrikeout_MouseEnter);
            this.bttnStrikeout.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // label59
            // 
            this.label59.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label59.AutoSize = true;
            this.label59.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label59.ForeColor = System.Drawing.Color.Navy;
            this.label59.Location = new System.Drawing.Point(1055, 22);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(88, 13);
            this.label59.TabIndex = 0;
            this.label59.Text = "Revised Date:";
            // 
            // bttnItalic
            // 
            this.bttnItalic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnItalic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnItalic.Location = new System.Drawing.Point(101, 4);
            this.bttnItalic.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnItalic.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnItalic.Name = "bttnItalic";
            this.panel2.SetRowSpan(this.bttnItalic, 2);
            this.bttnItalic.Size = new System.Drawing.Size(30, 26);
            this.bttnItalic.TabIndex = 2;
            this.bttnItalic.Text = "/";
            this.toolTipMain.SetToolTip(this.bttnItalic, "Italic (Ctrl+I)");
            this.bttnItalic.UseVisualStyleBackColor = true;
            this.bttnItalic.Click += new System.EventHandler(this.bttnItalic_Click);
            this.bttnItalic.MouseEnter += new System.EventHandler(this.bttnItalic_MouseEnter);
            this.bttnItalic.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnBold
            // 
            this.bttnBold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bttnBold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnBold.Location = new System.Drawing.Point(67, 4);
            this.bttnBold.Margin = new System.Windows.Forms.Padding(5, 3, 1, 3);
            this.bttnBold.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnBold.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnBold.Name = "bttnBold";
            this.panel2.SetRowSpan(this.bttnBold, 2);
            this.bttnBold.Size = new System.Drawing.Size(30, 26);
            this.bttnBold.TabIndex = 1;
            this.bttnBold.Text = "B";
            this.toolTipMain.SetToolTip(this.bttnBold, "Bold (Ctrl+B)");
            this.bttnBold.UseVisualStyleBackColor = true;
            this.bttnBold.Click += new System.EventHandler(this.bttnBold_Click);
            this.bttnBold.MouseEnter += new System.EventHandler(this.bttnBold_MouseEnter);
            this.bttnBold.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnUnderline
            // 
            this.bttnUnderline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnUnderline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnUnderline.Location = new System.Drawing.Point(135, 4);
            this.bttnUnderline.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnUnderline.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnUnderline.Name = "bttnUnderline";
            this.panel2.SetRowSpan(this.bttnUnderline, 2);
            this.bttnUnderline.Size = new System.Drawing.Size(30, 26);
            this.bttnUnderline.TabIndex = 3;
            this.bttnUnderline.Text = "U";
            this.toolTipMain.SetToolTip(this.bttnUnderline, "Underline (Ctrl+U)");
            this.bttnUnderline.UseVisualStyleBackColor = true;
            this.bttnUnderline.Click += new System.EventHandler(this.bttnUnderline_Click);
            this.bttnUnderline.MouseEnter += new System.EventHandler(this.bttnUnderline_MouseEnter);
            this.bttnUnderline.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // label58
            // 
            this.label58.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label58.AutoSize = true;
            this.label58.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label58.ForeColor = System.Drawing.Color.Navy;
            this.label58.Location = new System.Drawing.Point(1072, 5);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(71, 13);
            this.label58.TabIndex = 0;
            this.label58.Text = "Audit Date:";
            // 
            // txtAuditDate
            // 
            this.txtAuditDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAuditDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAuditDate.ForeColor = System.Drawing.Color.Blue;
            this.txtAuditDate.Location = new System.Drawing.Point(1149, 4);
            this.txtAuditDate.MinimumSize = new System.Drawing.Size(90, 13);
            this.txtAuditDate.Name = "txtAuditDate";
            this.txtAuditDate.ReadOnly = true;
            this.txtAuditDate.Size = new System.Drawing.Size(90, 13);
            this.txtAuditDate.TabIndex = 0;
            this.txtAuditDate.TabStop = false;
            this.txtAuditDate.Text = "10/17/2010";
            this.txtAuditDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // bttnNoteMacros
            // 
            this.bttnNoteMacros.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnNoteMacros.FlatAppearance.BorderSize = 2;
            this.bttnNoteMacros.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNoteMacros.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNoteMacros.Location = new System.Drawing.Point(890, 4);
            this.bttnNoteMacros.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.bttnNoteMacros.MinimumSize = new System.Drawing.Size(105, 26);
            this.bttnNoteMacros.Name = "bttnNoteMacros";
            this.panel2.SetRowSpan(this.bttnNoteMacros, 2);
            this.bttnNoteMacros.Size = new System.Drawing.Size(105, 26);
            this.bttnNoteMacros.TabIndex = 14;
            this.bttnNoteMacros.Text = "Note Macros";
            this.bttnNoteMacros.UseCompatibleTextRendering = true;
            this.bttnNoteMacros.UseVisualStyleBackColor = true;
            this.bttnNoteMacros.Click += new System.EventHandler(this.bttnNoteMacros_Click);
            this.bttnNoteMacros.MouseEnter += new System.EventHandler(this.bttnNoteMacros_MouseEnter);
            this.bttnNoteMacros.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // txtRevisedDate
            // 
            this.txtRevisedDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRevisedDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRevisedDate.ForeColor = System.Drawing.Color.Blue;
            this.txtRevisedDate.Location = new System.Drawing.Point(1149, 21);
            this.txtRevisedDate.MinimumSize = new System.Drawing.Size(90, 13);
            this.txtRevisedDate.Name = "txtRevisedDate";
            this.txtRevisedDate.ReadOnly = true;
            this.txtRevisedDate.Size = new System.Drawing.Size(90, 13);
            this.txtRevisedDate.TabIndex = 0;
            this.txtRevisedDate.TabStop = false;
            this.txtRevisedDate.Text = "10/17/2010";
            this.txtRevisedDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // menuStrip1
            // 
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.BackColor = System.Drawing.Color.Gainsboro;
            this.menuStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.managementToolStripMenuItem,
            this.visitsToolStripMenuItem,
            this.userConnectionToolStripMenuItem,
            this.officeToolStripMenuItem,
            this.cMSGuidelinesToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.helpButtonMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.menuStrip1.Size = new System.Drawing.Size(1264, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.retrievedSavedReportsToolStripMenuItem,
            this.toolStripMenuItem3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(39, 24);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // retrievedSavedReportsToolStripMenuItem
            // 
            this.retrievedSavedReportsToolStripMenuItem.Name = "retrievedSavedReportsToolStripMenuItem";
            this.retrievedSavedReportsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Alt)));
            this.retrievedSavedReportsToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.retrievedSavedReportsToolStripMenuItem.Text = "&Retrieve Saved Reports…";
            this.retrievedSavedReportsToolStripMenuItem.Click += new System.EventHandler(this.retrievedSavedReportsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(242, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Alt)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // managementToolStripMenuItem
            // 
            this.managementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.patientMaintenanceToolStripMenuItem,
            this.providerMaintenaceToolStripMenuItem,
            this.requestingProviderToolStripMenuItem,
            this.residentMaintenanceToolStripMenuItem,
            this.feeScheduleMaintenaceToolStripMenuItem,
            this.noteMacroMaintenanceToolStripMenuItem,
            this.modifierCodesMaintenanceToolStripMenuItem,
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem,
            this.riskElementToolStripMenuItem,
            this.payorToolStripMenuItem});
            this.managementToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.managementToolStripMenuItem.Name = "managementToolStripMenuItem";
            this.managementToolStripMenuItem.Size = new System.Drawing.Size(93, 24);
            this.managementToolStripMenuItem.Text = "&Management";
            // 
            // patientMaintenanceToolStripMenuItem
            // 
            this.patientMaintenanceToolStripMenuItem.Name = "patientMaintenanceToolStripMenuItem";
            this.patientMaintenanceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.patientMaintenanceToolStripMenuItem.Text = "&Patient";
            this.patientMaintenanceToolStripMenuItem.Click += new System.EventHandler(this.patientMaintenanceToolStripMenuItem_Click);
            // 
            // providerMaintenaceToolStripMenuItem
            // 
            this.providerMaintenaceToolStripMenuItem.Name = "providerMaintenaceToolStripMenuItem";
            this.providerMaintenaceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.providerMaintenaceToolStripMenuItem.Text = "&Attending Provider";
            this.providerMaintenaceToolStripMenuItem.Click += new System.EventHandler(this.providerMaintenaceToolStripMenuItem_Click);
            // 
            // requestingProviderToolStripMenuItem
            // 
            this.requestingProviderToolStripMenuItem.Name = "requestingProviderToolStripMenuItem";
            this.requestingProviderToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.requestingProviderToolStripMenuItem.Text = "Requesting Pro&vider";
            this.requestingProviderToolStripMenuItem.Click += new System.EventHandler(this.requestingProviderToolStripMenuItem_Click);
            // 
            // residentMaintenanceToolStripMenuItem
            // 
            this.residentMaintenanceToolStripMenuItem.Name = "residentMaintenanceToolStripMenuItem";
            this.residentMaintenanceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.residentMaintenanceToolStripMenuItem.Text = "&Resident";
            this.residentMaintenanceToolStripMenuItem.Click += new System.EventHandler(this.residentMaintenanceToolStripMenuItem_Click);
            // 
            // feeScheduleMaintenaceToolStripMenuItem
            // 
            this.feeScheduleMaintenaceToolStripMenuItem.Name = "feeScheduleMaintenaceToolStripMenuItem";
            this.feeScheduleMaintenaceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.feeScheduleMaintenaceToolStripMenuItem.Text = "&Fee Schedule";
            this.feeScheduleMaintenaceToolStripMenuItem.Click += new System.EventHandler(this.feeScheduleMaintenaceToolStripMenuItem_Click);
            // 
            // noteMacroMaintenanceToolStripMenuItem
            // 
            this.noteMacroMaintenanceToolStripMenuItem.Name = "noteMacroMaintenanceToolStripMenuItem";
            this.noteMacroMaintenanceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.noteMacroMaintenanceToolStripMenuItem.Text = "&Note Macros";
            this.noteMacroMaintenanceToolStripMenuItem.Click += new System.EventHandler(this.noteMacroMaintenanceToolStripMenuItem_Click);
            // 
            // modifierCodesMaintenanceToolStripMenuItem
            // 
            this.modifierCodesMaintenanceToolStripMenuItem.Name = "modifierCodesMaintenanceToolStripMenuItem";
            this.modifierCodesMaintenanceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.modifierCodesMaintenanceToolStripMenuItem.Text = "&Modifiers";
            this.modifierCodesMaintenanceToolStripMenuItem.Click += new System.EventHandler(this.modifierCodesMaintenanceToolStripMenuItem_Click);
            // 
            // specialtySubSpecialtyMaintenanceToolStripMenuItem
            // 
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem.Name = "specialtySubSpecialtyMaintenanceToolStripMenuItem";
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem.Text = "&Specialty/Sub-Specialty";
            this.specialtySubSpecialtyMaintenanceToolStripMenuItem.Click += new System.EventHandler(this.specialtySubSpecialtyMaintenanceToolStripMenuItem_Click);
            // 
            // riskElementToolStripMenuItem
            // 
            this.riskElementToolStripMenuItem.Name = "riskElementToolStripMenuItem";
            this.riskElementToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.riskElementToolStripMenuItem.Text = "Risk &Elements";
            this.riskElementToolStripMenuItem.Click += new System.EventHandler(this.riskElementToolStripMenuItem_Click);
            // 
            // payorToolStripMenuItem
            // 
            this.payorToolStripMenuItem.Name = "payorToolStripMenuItem";
            this.payorToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.payorToolStripMenuItem.Text = "Pay&or";
            this.payorToolStripMenuItem.Click += new System.EventHandler(this.payorToolStripMenuItem_Click);
            // 
            // visitsToolStripMenuItem
            // 
            this.visitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.visitSummariesToolStripMenuItem,
            this.visitSummariesArchiveToolStripMenuItem,
            this.deletedVisitisToolStripMenuItem});
            this.visitsToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.visitsToolStripMenuItem.Name = "visitsToolStripMenuItem";
            this.visitsToolStripMenuItem.Size = new System.Drawing.Size(47, 24);
            this.visitsToolStripMenuItem.Text = "&Visits";
            // 
            // visitSummariesToolStripMenuItem
            // 
            this.visitSummariesToolStripMenuItem.Name = "visitSummariesToolStripMenuItem";
            this.visitSummariesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt)));
            this.visitSummariesToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.visitSummariesToolStripMenuItem.Text = "Visit &Summaries";
            this.visitSummariesToolStripMenuItem.Click += new System.EventHandler(this.visitSummariesToolStripMenuItem_Click);
            // 
            // visitSummariesArchiveToolStripMenuItem
            // 
            this.visitSummariesArchiveToolStripMenuItem.Name = "visitSummariesArchiveToolStripMenuItem";
            this.visitSummariesArchiveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Alt)));
            this.visitSummariesArchiveToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.visitSummariesArchiveToolStripMenuItem.Text = "Visit Summaries &Archive";
            this.visitSummariesArchiveToolStripMenuItem.Click += new System.EventHandler(this.visitSummariesArchiveToolStripMenuItem_Click);
            // 
            // deletedVisitisToolStripMenuItem
            // 
            this.deletedVisitisToolStripMenuItem.Name = "deletedVisitisToolStripMenuItem";
            this.deletedVisitisToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Alt)));
            this.deletedVisitisToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.deletedVisitisToolStripMenuItem.Text = "&Deleted Visits";
            this.deletedVisitisToolStripMenuItem.Click += new System.EventHandler(this.deletedVisitsToolStripMenuItem_Click);
            // 
            // userConnectionToolStripMenuItem
            // 
            this.userConnectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeUserConnectionToolStripMenuItem});
            this.userConnectionToolStripMenuItem.Name = "userConnectionToolStripMenuItem";
            this.userConnectionToolStripMenuItem.Size = new System.Drawing.Size(110, 24);
            this.userConnectionToolStripMenuItem.Text = "&User/Connection";
            // 
            // changeUserConnectionToolStripMenuItem
            // 
            this.changeUserConnectionToolStripMenuItem.Name = "changeUserConnectionToolStripMenuItem";
            this.changeUserConnectionToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Alt)));
            this.changeUserConnectionToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.changeUserConnectionToolStripMenuItem.Text = "Change - &User/Connection…";
            this.changeUserConnectionToolStripMenuItem.Click += new System.EventHandler(this.tsmichangeUserConnectionToolStrip_Click);
            // 
            // officeToolStripMenuItem
            // 
            this.officeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem});
            this.officeToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.officeToolStripMenuItem.Name = "officeToolStripMenuItem";
            this.officeToolStripMenuItem.Size = new System.Drawing.Size(50, 24);
            this.officeToolStripMenuItem.Text = "&Office";
            // 
            // chooseCreateChangeOfficesDepartmentsToolStripMenuItem
            // 
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem.Name = "chooseCreateChangeOfficesDepartmentsToolStripMenuItem";
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Alt)));
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem.Size = new System.Drawing.Size(320, 22);
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem.Text = "Create/Change - &Offices/Departments…";
            this.chooseCreateChangeOfficesDepartmentsToolStripMenuItem.Click += new System.EventHandler(this.tsmiChooseCreateChangeOfficesDepartments_Click);
            // 
            // cMSGuidelinesToolStripMenuItem
            // 
            this.cMSGuidelinesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiResources});
            this.cMSGuidelinesToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cMSGuidelinesToolStripMenuItem.Name = "cMSGuidelinesToolStripMenuItem";
            this.cMSGuidelinesToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.cMSGuidelinesToolStripMenuItem.Text = "&Coding Resources";
            // 
            // tsmiResources
            // 
            this.tsmiResources.Name = "tsmiResources";
            this.tsmiResources.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Alt)));
            this.tsmiResources.Size = new System.Drawing.Size(237, 22);
            this.tsmiResources.Text = "View on coderesources.example ";
            this.tsmiResources.Click += new System.EventHandler(this.tsmiGuidelines_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.repairOfficeToolStripMenuItem,
            this.exportOfficeToolStripMenuItem,
            this.syncOfficeToolStripMenuItem,
            this.OfficeToolSeparator,
            this.tsmiChangePassword,
            this.preferencesToolStripMenuItem1,
            this.tsmiViewAuditLog,
            this.tsmiManageUserOffices,
            this.administratorPanelToolStripMenuItem});
            this.toolsToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(49, 24);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // repairOfficeToolStripMenuItem
            // 
            this.repairOfficeToolStripMenuItem.Name = "repairOfficeToolStripMenuItem";
            this.repairOfficeToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.repairOfficeToolStripMenuItem.Text = "&Repair Office…";
            this.repairOfficeToolStripMenuItem.Click += new System.EventHandler(this.repairOfficeToolStripMenuItem_Click);
            // 
            // exportOfficeToolStripMenuItem
            // 
            this.exportOfficeToolStripMenuItem.Name = "exportOfficeToolStripMenuItem";
            this.exportOfficeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Alt)));
            this.exportOfficeToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.exportOfficeToolStripMenuItem.Text = "&Export Office…";
            this.exportOfficeToolStripMenuItem.Click += new System.EventHandler(this.exportOfficeToolStripMenuItem_Click);
            // 
            // syncOfficeToolStripMenuItem
            // 
            this.syncOfficeToolStripMenuItem.Name = "syncOfficeToolStripMenuItem";
            this.syncOfficeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Alt)));
            this.syncOfficeToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.syncOfficeToolStripMenuItem.Text = "Mer&ge Office…";
            this.syncOfficeToolStripMenuItem.Click += new System.EventHandler(this.syncOfficeToolStripMenuItem_Click);
            // 
            // OfficeToolSeparator
            // 
            this.OfficeToolSeparator.Name = "OfficeToolSeparator";
            this.OfficeToolSeparator.Size = new System.Drawing.Size(296, 6);
            // 
            // tsmiChangePassword
            // 
            this.tsmiChangePassword.Name = "tsmiChangePassword";
            this.tsmiChangePassword.Size = new System.Drawing.Size(299, 22);
            this.tsmiChangePassword.Text = "Change &User Password…";
            this.tsmiChangePassword.Click += new System.EventHandler(this.tsmiChangePassword_Click);
            // 
            // preferencesToolStripMenuItem1
            // 
            this.preferencesToolStripMenuItem1.Name = "preferencesToolStripMenuItem1";
            this.preferencesToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Alt)));
            this.preferencesToolStripMenuItem1.Size = new System.Drawing.Size(299, 22);
            this.preferencesToolStripMenuItem1.Text = "&Preferences";
            this.preferencesToolStripMenuItem1.Click += new System.EventHandler(this.preferencesToolStripMenuItem1_Click);
            // 
            // tsmiViewAuditLog
            // 
            this.tsmiViewAuditLog.Name = "tsmiViewAuditLog";
            this.tsmiViewAuditLog.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Alt)));
            this.tsmiViewAuditLog.Size = new System.Drawing.Size(299, 22);
            this.tsmiViewAuditLog.Text = "View Audit Lo&g...";
            this.tsmiViewAuditLog.Click += new System.EventHandler(this.tsmiViewAuditLog_Click);
            // 
            // tsmiManageUserOffices
            // 
            this.tsmiManageUserOffices.Name = "tsmiManageUserOffices";
            this.tsmiManageUserOffices.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Alt)));
            this.tsmiManageUserOffices.Size = new System.Drawing.Size(299, 22);
            this.tsmiManageUserOffices.Text = "Manage User Office Permissions...";
            this.tsmiManageUserOffices.Click += new System.EventHandler(this.tsmiManageUserOffices_Click);
            // 
            // administratorPanelToolStripMenuItem
            // 
            this.administratorPanelToolStripMenuItem.Name = "administratorPanelToolStripMenuItem";
            this.administratorPanelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Alt)));
            this.administratorPanelToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.administratorPanelToolStripMenuItem.Text = "&Administrator Panel…";
            this.administratorPanelToolStripMenuItem.Click += new System.EventHandler(this.administratorPanelToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mibemexHelpToolStripMenuItem,
            this.mibemexUsersManualToolStripMenuItem,
            this.toolStripMenuItem4,
            this.licenseAgreementToolStripMenuItem,
            this.disclaimerToolStripMenuItem,
            this.toolStripMenuItem5,
            this.checkForUpdatesToolStripMenuItem,
            this.changeSerialNumberToolStripMenuItem,
            this.toolStripMenuItem6,
            this.dataVersionToolStripMenuItem,
            this.connectionInformationToolStripMenuItem,
            this.viewLogFileToolStripMenuItem,
            this.tsmiChangelog,
            this.toolStripMenuItem2});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(45, 24);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // mibemexHelpToolStripMenuItem
            // 
            this.mibemexHelpToolStripMenuItem.Image = global::Cydario.Properties.Resources.paper_icon;
            this.mibemexHelpToolStripMenuItem.Name = "mibemexHelpToolStripMenuItem";
            this.mibemexHelpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.mibemexHelpToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.mibemexHelpToolStripMenuItem.Text = "Mibemex &Help";
            this.mibemexHelpToolStripMenuItem.Click += new System.EventHandler(this.mibemexHelpToolStripMenuItem_Click);
            // 
            // mibemexUsersManualToolStripMenuItem
            // 
            this.mibemexUsersManualToolStripMenuItem.Name = "mibemexUsersManualToolStripMenuItem";
            this.mibemexUsersManualToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.mibemexUsersManualToolStripMenuItem.Text = "Mibemex User\'s &Manual";
            this.mibemexUsersManualToolStripMenuItem.Click += new System.EventHandler(this.mibemexUsersManualToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(228, 6);
            // 
            // licenseAgreementToolStripMenuItem
            // 
            this.licenseAgreementToolStripMenuItem.Name = "licenseAgreementToolStripMenuItem";
            this.licenseAgreementToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.licenseAgreementToolStripMenuItem.Text = "License &Agreement";
            this.licenseAgreementToolStripMenuItem.Click += new System.EventHandler(this.licenseAgreementToolStripMenuItem_Click);
            // 
            // disclaimerToolStripMenuItem
            // 
            this.disclaimerToolStripMenuItem.Name = "disclaimerToolStripMenuItem";
            this.disclaimerToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.disclaimerToolStripMenuItem.Text = "&Disclaimer";
            this.disclaimerToolStripMenuItem.Click += new System.EventHandler(this.disclaimerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(228, 6);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check For &Updates…";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // changeSerialNumberToolStripMenuItem
            // 
            this.changeSerialNumberToolStripMenuItem.Name = "changeSerialNumberToolStripMenuItem";
            this.changeSerialNumberToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.changeSerialNumberToolStripMenuItem.Text = "Change Serial &Number…";
            this.changeSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.changeSerialNumberToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(228, 6);
            // 
            // dataVersionToolStripMenuItem
            // 
            this.dataVersionToolStripMenuItem.Name = "dataVersionToolStripMenuItem";
            this.dataVersionToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.dataVersionToolStripMenuItem.Text = "Data &Version";
            this.dataVersionToolStripMenuItem.Click += new System.EventHandler(this.dataVersionToolStripMenuItem_Click);
            // 
            // connectionInformationToolStripMenuItem
            // 
            this.connectionInformationToolStripMenuItem.Name = "connectionInformationToolStripMenuItem";
            this.connectionInformationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Alt)));
            this.connectionInformationToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.connectionInformationToolStripMenuItem.Text = "Connection &Information";
            this.connectionInformationToolStripMenuItem.Click += new System.EventHandler(this.connectionInformationToolStripMenuItem_Click);
            // 
            // viewLogFileToolStripMenuItem
            // 
            this.viewLogFileToolStripMenuItem.Name = "viewLogFileToolStripMenuItem";
            this.viewLogFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Alt)));
            this.viewLogFileToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.viewLogFileToolStripMenuItem.Text = "View &Log File";
            this.viewLogFileToolStripMenuItem.Click += new System.EventHandler(this.viewLogFileToolStripMenuItem_Click);
            // 
            // tsmiChangelog
            // 
            this.tsmiChangelog.Name = "tsmiChangelog";
            this.tsmiChangelog.Size = new System.Drawing.Size(231, 22);
            this.tsmiChangelog.Text = "What\'s New In Mibemex?";
            this.tsmiChangelog.Click += new System.EventHandler(this.tsmiChangelog_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(231, 22);
            this.toolStripMenuItem2.Text = "&About Mibemex";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // helpButtonMenuItem
            // 
            this.helpButtonMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpButtonMenuItem.AutoSize = false;
            this.helpButtonMenuItem.Image = global::Cydario.Properties.Resources.QuestionMark;
            this.helpButtonMenuItem.Name = "helpButtonMenuItem";
            this.helpButtonMenuItem.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.helpButtonMenuItem.Parent = null;
            this.helpButtonMenuItem.Size = new System.Drawing.Size(24, 24);
            this.helpButtonMenuItem.Visible = false;
            this.helpButtonMenuItem.Click += new System.EventHandler(this.mibemexHelpToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(249, 6);
            // 
            // printSetupToolStripMenuItem
            // 
            this.printSetupToolStripMenuItem.Name = "printSetupToolStripMenuItem";
            this.printSetupToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.printSetupToolStripMenuItem.Text = "Print Set&up…";
            this.printSetupToolStripMenuItem.Visible = false;
            this.printSetupToolStripMenuItem.Click += new System.EventHandler(this.printSetupToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.MidnightBlue;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.bttnModifiers);
            this.panel1.Controls.Add(this.bttnFinish);
            this.panel1.Controls.Add(this.bttnEnd);
            this.panel1.Controls.Add(this.bttnDecision);
            this.panel1.Controls.Add(this.bttnExam);
            this.panel1.Controls.Add(this.bttnHistory);
            this.panel1.Controls.Add(this.bttnPatient);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1264, 36);
            this.panel1.TabIndex = 1;
            this.panel1.TabStop = true;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.lblCPTCode);
            this.panel3.Controls.Add(this.lblComponentLabel);
            this.panel3.Location = new System.Drawing.Point(468, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(716, 32);
            this.panel3.TabIndex = 9;
            // 
            // lblCPTCode
            // 
            this.lblCPTCode.AutoSize = true;
            this.lblCPTCode.BackColor = System.Drawing.Color.Transparent;
            this.lblCPTCode.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblCPTCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCPTCode.ForeColor = System.Drawing.Color.Yellow;
            this.lblCPTCode.Location = new System.Drawing.Point(367, 0);
            this.lblCPTCode.MaximumSize = new System.Drawing.Size(0, 32);
            this.lblCPTCode.MinimumSize = new System.Drawing.Size(100, 32);
            this.lblCPTCode.Name = "lblCPTCode";
            this.lblCPTCode.Size = new System.Drawing.Size(349, 32);
            this.lblCPTCode.TabIndex = 8;
            this.lblCPTCode.Text = "99211/99292x100/99481x100/99459x100/G2211x100";
            this.lblCPTCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCPTCode.TextChanged += new System.EventHandler(this.lblCPTCode_TextChanged);
            // 
            // lblComponentLabel
            // 
            this.lblComponentLabel.BackColor = System.Drawing.Color.Transparent;
            this.lblComponentLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblComponentLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComponentLabel.ForeColor = System.Drawing.Color.Yellow;
            this.lblComponentLabel.Location = new System.Drawing.Point(0, 0);
            this.lblComponentLabel.MaximumSize = new System.Drawing.Size(0, 32);
            this.lblComponentLabel.MinimumSize = new System.Drawing.Size(175, 32);
            this.lblComponentLabel.Name = "lblComponentLabel";
            this.lblComponentLabel.Size = new System.Drawing.Size(175, 32);
            this.lblComponentLabel.TabIndex = 7;
            this.lblComponentLabel.Text = "Comprehensive (1994)";
            this.lblComponentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bttnModifiers
            // 
            this.bttnModifiers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnModifiers.BackColor = System.Drawing.SystemColors.Control;
            this.bttnModifiers.Location = new System.Drawing.Point(1190, 5);
            this.bttnModifiers.MaximumSize = new System.Drawing.Size(0, 22);
            this.bttnModifiers.MinimumSize = new System.Drawing.Size(58, 22);
            this.bttnModifiers.Name = "bttnModifiers";
            this.bttnModifiers.Size = new System.Drawing.Size(58, 22);
            this.bttnModifiers.TabIndex = 7;
            this.bttnModifiers.Text = "Modifiers";
            this.bttnModifiers.UseVisualStyleBackColor = false;
            this.bttnModifiers.Visible = false;
            this.bttnModifiers.Click += new System.EventHandler(this.bttnModifiers_Click);
            // 
            // bttnFinish
            // 
            this.bttnFinish.Enabled = false;
            this.bttnFinish.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnFinish.FlatAppearance.BorderSize = 2;
            this.bttnFinish.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnFinish.ForeColor = System.Drawing.Color.Maroon;
            this.bttnFinish.Location = new System.Drawing.Point(395, 2);
            this.bttnFinish.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnFinish.MinimumSize = new System.Drawing.Size(67, 0);
            this.bttnFinish.Name = "bttnFinish";
            this.bttnFinish.Size = new System.Drawing.Size(67, 27);
            this.bttnFinish.TabIndex = 6;
            this.bttnFinish.Text = "Finish";
            this.bttnFinish.UseCompatibleTextRendering = true;
            this.bttnFinish.UseVisualStyleBackColor = true;
            this.bttnFinish.Visible = false;
            this.bttnFinish.Click += new System.EventHandler(this.bttnFinish_Click);
            // 
            // bttnEnd
            // 
            this.bttnEnd.BackColor = System.Drawing.Color.Maroon;
            this.bttnEnd.Enabled = false;
            this.bttnEnd.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnEnd.FlatAppearance.BorderSize = 2;
            this.bttnEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnEnd.ForeColor = System.Drawing.Color.Maroon;
            this.bttnEnd.Location = new System.Drawing.Point(320, 2);
            this.bttnEnd.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnEnd.MinimumSize = new System.Drawing.Size(67, 0);
            this.bttnEnd.Name = "bttnEnd";
            this.bttnEnd.Size = new System.Drawing.Size(67, 27);
            this.bttnEnd.TabIndex = 5;
            this.bttnEnd.Text = "End";
            this.bttnEnd.UseCompatibleTextRendering = true;
            this.bttnEnd.UseVisualStyleBackColor = true;
            this.bttnEnd.Click += new System.EventHandler(this.bttnEnd_Click);
            // 
            // bttnDecision
            // 
            this.bttnDecision.BackColor = System.Drawing.Color.Maroon;
            this.bttnDecision.Enabled = false;
            this.bttnDecision.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnDecision.FlatAppearance.BorderSize = 2;
            this.bttnDecision.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDecision.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDecision.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bttnDecision.Location = new System.Drawing.Point(229, 2);
            this.bttnDecision.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnDecision.MinimumSize = new System.Drawing.Size(85, 27);
            this.bttnDecision.Name = "bttnDecision";
            this.bttnDecision.Size = new System.Drawing.Size(85, 27);
            this.bttnDecision.TabIndex = 4;
            this.bttnDecision.Text = "Decision";
            this.bttnDecision.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.bttnDecision.UseCompatibleTextRendering = true;
            this.bttnDecision.UseVisualStyleBackColor = true;
            this.bttnDecision.Click += new System.EventHandler(this.bttnDecision_Click);
            this.bttnDecision.MouseEnter += new System.EventHandler(this.bttnDecision_MouseEnter);
            // 
            // bttnExam
            // 
            this.bttnExam.BackColor = System.Drawing.Color.Maroon;
            this.bttnExam.Enabled = false;
            this.bttnExam.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnExam.FlatAppearance.BorderSize = 2;
            this.bttnExam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnExam.ForeColor = System.Drawing.Color.Maroon;
            this.bttnExam.Location = new System.Drawing.Point(155, 2);
            this.bttnExam.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnExam.MinimumSize = new System.Drawing.Size(67, 0);
            this.bttnExam.Name = "bttnExam";
            this.bttnExam.Size = new System.Drawing.Size(67, 27);
            this.bttnExam.TabIndex = 3;
            this.bttnExam.Text = "Exam";
            this.bttnExam.UseCompatibleTextRendering = true;
            this.bttnExam.UseVisualStyleBackColor = true;
            this.bttnExam.Click += new System.EventHandler(this.bttnExam_Click);
            // 
            // bttnHistory
            // 
            this.bttnHistory.BackColor = System.Drawing.Color.Maroon;
            this.bttnHistory.Enabled = false;
            this.bttnHistory.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnHistory.FlatAppearance.BorderSize = 2;
            this.bttnHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnHistory.ForeColor = System.Drawing.Color.Maroon;
            this.bttnHistory.Location = new System.Drawing.Point(80, 2);
            this.bttnHistory.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnHistory.MinimumSize = new System.Drawing.Size(67, 0);
            this.bttnHistory.Name = "bttnHistory";
            this.bttnHistory.Size = new System.Drawing.Size(67, 27);
            this.bttnHistory.TabIndex = 2;
            this.bttnHistory.Text = "History";
            this.bttnHistory.UseCompatibleTextRendering = true;
            this.bttnHistory.UseVisualStyleBackColor = true;
            this.bttnHistory.Click += new System.EventHandler(this.bttnHistory_Click);
            // 
            // bttnPatient
            // 
            this.bttnPatient.BackColor = System.Drawing.Color.Maroon;
            this.bttnPatient.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnPatient.FlatAppearance.BorderSize = 2;
            this.bttnPatient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPatient.ForeColor = System.Drawing.Color.White;
            this.bttnPatient.Location = new System.Drawing.Point(2, 2);
            this.bttnPatient.MaximumSize = new System.Drawing.Size(0, 27);
            this.bttnPatient.MinimumSize = new System.Drawing.Size(67, 0);
            this.bttnPatient.Name = "bttnPatient";
            this.bttnPatient.Size = new System.Drawing.Size(67, 27);
            this.bttnPatient.TabIndex = 1;
            this.bttnPatient.Text = "Patient";
            this.bttnPatient.UseCompatibleTextRendering = true;
            this.bttnPatient.UseVisualStyleBackColor = false;
            this.bttnPatient.Click += new System.EventHandler(this.bttnPatient_Click);
            // 
            // bttnCut
            // 
            this.bttnCut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bttnCut.Image = global::Cydario.Properties.Resources.Cut;
            this.bttnCut.Location = new System.Drawing.Point(331, 4);
            this.bttnCut.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnCut.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnCut.Name = "bttnCut";
            this.panel2.SetRowSpan(this.bttnCut, 2);
            this.bttnCut.Size = new System.Drawing.Size(30, 26);
            this.bttnCut.TabIndex = 8;
            this.toolTipMain.SetToolTip(this.bttnCut, "Cut (Ctrl+X)");
            this.bttnCut.UseVisualStyleBackColor = true;
            this.bttnCut.Click += new System.EventHandler(this.bttnCut_Click);
            this.bttnCut.MouseEnter += new System.EventHandler(this.bttnCut_MouseEnter);
            this.bttnCut.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnCopy
            // 
            this.bttnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnCopy.Image = global::Cydario.Properties.Resources.Copy;
            this.bttnCopy.Location = new System.Drawing.Point(367, 4);
            this.bttnCopy.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnCopy.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnCopy.Name = "bttnCopy";
            this.panel2.SetRowSpan(this.bttnCopy, 2);
            this.bttnCopy.Size = new System.Drawing.Size(30, 26);
            this.bttnCopy.TabIndex = 9;
            this.toolTipMain.SetToolTip(this.bttnCopy, "Copy (Ctrl+C)");
            this.bttnCopy.UseVisualStyleBackColor = true;
            this.bttnCopy.Click += new System.EventHandler(this.bttnCopy_Click);
            this.bttnCopy.MouseEnter += new System.EventHandler(this.bttnCopy_MouseEnter);
            this.bttnCopy.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnPaste
            // 
            this.bttnPaste.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnPaste.Image = global::Cydario.Properties.Resources.Paste;
            this.bttnPaste.Location = new System.Drawing.Point(401, 4);
            this.bttnPaste.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnPaste.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnPaste.Name = "bttnPaste";
            this.panel2.SetRowSpan(this.bttnPaste, 2);
            this.bttnPaste.Size = new System.Drawing.Size(30, 26);
            this.bttnPaste.TabIndex = 10;
            this.toolTipMain.SetToolTip(this.bttnPaste, "Paste (Ctrl+V)");
            this.bttnPaste.UseVisualStyleBackColor = true;
            this.bttnPaste.Click += new System.EventHandler(this.bttnPaste_Click);
            this.bttnPaste.MouseEnter += new System.EventHandler(this.bttnPaste_MouseEnter);
            this.bttnPaste.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // bttnPasteText
            // 
            this.bttnPasteText.Image = global::Cydario.Properties.Resources.PasteText;
            this.bttnPasteText.Location = new System.Drawing.Point(435, 4);
            this.bttnPasteText.MaximumSize = new System.Drawing.Size(30, 26);
            this.bttnPasteText.MinimumSize = new System.Drawing.Size(30, 26);
            this.bttnPasteText.Name = "bttnPasteText";
            this.panel2.SetRowSpan(this.bttnPasteText, 2);
            this.bttnPasteText.Size = new System.Drawing.Size(30, 26);
            this.bttnPasteText.TabIndex = 11;
            this.toolTipMain.SetToolTip(this.bttnPasteText, "Paste Text Only (Ctrl+Shift+V)");
            this.bttnPasteText.UseVisualStyleBackColor = true;
            this.bttnPasteText.Click += new System.EventHandler(this.bttnPasteText_Click);
            this.bttnPasteText.MouseEnter += new System.EventHandler(this.bttnPasteText_MouseEnter);
            this.bttnPasteText.MouseLeave += new System.EventHandler(this.allObjects_MouseLeave);
            // 
            // spellchkMain
            // 
            this.spellchkMain.Editor = this.rtxtNotes;
            // 
            // panel2
            // 
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.ColumnCount = 22;
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.672245F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.437937F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.440077F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 3.503916F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 3.733944F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 3.486718F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 3.486718F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.08701F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.671175F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.671175F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6.131586F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.253199F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 2.332378F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.82237F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.44577F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.19577F));
            this.panel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.628013F));
            this.panel2.Controls.Add(this.bttnPasteText, 11, 0);
            this.panel2.Controls.Add(this.bttnPaste, 10, 0);
            this.panel2.Controls.Add(this.bttnCopy, 9, 0);
            this.panel2.Controls.Add(this.bttnCut, 8, 0);
            this.panel2.Controls.Add(this.rtxNoteMacros, 19, 2);
            this.panel2.Controls.Add(this.lblFontColor, 16, 1);
            this.panel2.Controls.Add(this.rtxtHelp, 0, 3);
            this.panel2.Controls.Add(this.lblFontName, 15, 0);
            this.panel2.Controls.Add(this.lblShowFontSize, 15, 1);
            this.panel2.Controls.Add(this.rtxtNotes, 0, 2);
            this.panel2.Controls.Add(this.bttnSpell, 0, 0);
            this.panel2.Controls.Add(this.lblFontSize, 14, 1);
            this.panel2.Controls.Add(this.bttnNoteMacros, 19, 0);
            this.panel2.Controls.Add(this.lblFont, 14, 0);
            this.panel2.Controls.Add(this.bttnBold, 1, 0);
            this.panel2.Controls.Add(this.bttnFontColorMain, 13, 0);
            this.panel2.Controls.Add(this.bttnFont, 12, 0);
            this.panel2.Controls.Add(this.bttnUnderline, 3, 0);
            this.panel2.Controls.Add(this.bttnRightJustify, 7, 0);
            this.panel2.Controls.Add(this.label59, 20, 1);
            this.panel2.Controls.Add(this.txtAuditDate, 21, 0);
            this.panel2.Controls.Add(this.bttnCenterJustify, 6, 0);
            this.panel2.Controls.Add(this.label58, 20, 0);
            this.panel2.Controls.Add(this.bttnLeftJustify, 5, 0);
            this.panel2.Controls.Add(this.txtRevisedDate, 21, 1);
            this.panel2.Controls.Add(this.bttnItalic, 2, 0);
            this.panel2.Controls.Add(this.bttnStrikeout, 4, 0);
            this.panel2.Controls.Add(this.picFontColor, 17, 1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.MinimumSize = new System.Drawing.Size(1000, 148);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panel2.RowCount = 4;
            this.panel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.panel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.panel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 68F));
            this.panel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.panel2.Size = new System.Drawing.Size(1260, 148);
            this.panel2.TabIndex = 14;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 60);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(1);
            this.splitContainer1.MinimumSize = new System.Drawing.Size(1000, 660);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnlDecisionType);
            this.splitContainer1.Panel1MinSize = 515;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2MinSize = 140;
            this.splitContainer1.Size = new System.Drawing.Size(1264, 672);
            this.splitContainer1.SplitterDistance = 518;
            this.splitContainer1.SplitterWidth = 2;
            this.splitContainer1.TabIndex = 18;
            this.splitContainer1.TabStop = false;
            // 
            // pnlDecisionType
            // 
            this.pnlDecisionType.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlDecisionType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlDecisionType.Controls.Add(this.gbxDecisionType);
            this.pnlDecisionType.Location = new System.Drawing.Point(229, 4);
            this.pnlDecisionType.Name = "pnlDecisionType";
            this.pnlDecisionType.Size = new System.Drawing.Size(198, 74);
            this.pnlDecisionType.TabIndex = 501;
            this.pnlDecisionType.Visible = false;
            // 
            // gbxDecisionType
            // 
            this.gbxDecisionType.BackColor = System.Drawing.Color.Gainsboro;
            this.gbxDecisionType.Controls.Add(this.rbtnAMA);
            this.gbxDecisionType.Controls.Add(this.rbtnMarshfield);
            this.gbxDecisionType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxDecisionType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxDecisionType.ForeColor = System.Drawing.Color.Navy;
            this.gbxDecisionType.Location = new System.Drawing.Point(0, 0);
            this.gbxDecisionType.Name = "gbxDecisionType";
            this.gbxDecisionType.Size = new System.Drawing.Size(194, 70);
            this.gbxDecisionType.TabIndex = 0;
            this.gbxDecisionType.TabStop = false;
            this.gbxDecisionType.Text = "Current Decision Type:";
            // 
            // rbtnAMA
            // 
            this.rbtnAMA.AutoSize = true;
            this.rbtnAMA.Location = new System.Drawing.Point(15, 46);
            this.rbtnAMA.Name = "rbtnAMA";
            this.rbtnAMA.Size = new System.Drawing.Size(53, 19);
            this.rbtnAMA.TabIndex = 1;
            this.rbtnAMA.TabStop = true;
            this.rbtnAMA.Text = "AMA";
            this.rbtnAMA.UseVisualStyleBackColor = true;
            this.rbtnAMA.CheckedChanged += new System.EventHandler(this.rbtnDecisionSelection_CheckedChanged);
            // 
            // rbtnMarshfield
            // 
            this.rbtnMarshfield.AutoSize = true;
            this.rbtnMarshfield.Location = new System.Drawing.Point(15, 21);
            this.rbtnMarshfield.Name = "rbtnMarshfield";
            this.rbtnMarshfield.Size = new System.Drawing.Size(93, 19);
            this.rbtnMarshfield.TabIndex = 0;
            this.rbtnMarshfield.TabStop = true;
            this.rbtnMarshfield.Text = "Marshfield";
            this.rbtnMarshfield.UseVisualStyleBackColor = true;
            this.rbtnMarshfield.CheckedChanged += new System.EventHandler(this.rbtnDecisionSelection_CheckedChanged);
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(1264, 747);
            this.Redacted.TabIndex = 20;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(396, 335);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Location = new System.Drawing.Point(0, -18);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(1272, 768);
            this.clickBlocker.TabIndex = 266;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 732);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1024, 770);
            this.Name = "frmMain";
            this.Text = "Mibemex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picFontColor)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlDecisionType.ResumeLayout(false);
            this.gbxDecisionType.ResumeLayout(false);
            this.gbxDecisionType.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
