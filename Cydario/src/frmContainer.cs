/*
 * Hosts a fixed set of screen controls (patient, three history variants, exam, three decision
 * variants and end) inside a borderless form and shows one at a time. LoadFrmContainer must run
 * before the other members, because it creates the controls, docks each to fill, hides them and
 * stores this form under the "ControlContainer" key. LoadControl hides every child and then shows
 * the one chosen by the requested type. The history variant comes from the patient control's
 * service, and the decision variant comes from the visit's final decision type. The visit itself
 * lives on the main form passed to the constructor, and the prolonged-time members read it there
 * to decide whether to prompt and jump to a question tab.
 */
using Mibemex;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario
{
	public class frmContainer : Form
	{
		private frmMain frm_Main;
		private Cydario.Patient.ctrlPatient ctrl_Patient;
		private Cydario.History.ctrlHistory ctrl_History;
		private Cydario.History.ctrlIPPEHistory ctrl_IPPEHistory;
		private Cydario.Exam.ctrlExam ctrl_Exam;
		private Cydario.Decision.ctrlMarshfieldDecision ctrl_CMSDecision;
		private Cydario.Decision.ctrlTrailblazerDecision ctrl_TrailblazerDecision;
		private Cydario.Decision.ctrlAMADecision ctrl_AMADecision;
		private Cydario.End.ctrlEnd ctrl_End;
		private Cydario.History.ctrlAWVHistory awv_history;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Picks the decision control from Visit.Final.DecisionTypeID, and any unmatched id falls
		/// back to the Marshfield control. It is null when there is no visit or no final, and also
		/// before LoadFrmContainer has created the controls, so callers use null-conditional
		/// access.
		/// </summary>
		private iDecision Decision
		{
			get
			{
				if (Visit != null && Visit.Final != null)
				{
					switch ((Cydario.Decision.DecisionType)Visit.Final.DecisionTypeID)
					{
						case Cydario.Decision.DecisionType.TrailBlazer:
							return ctrl_TrailblazerDecision;
						case Cydario.Decision.DecisionType.Marshfield:
							return ctrl_CMSDecision;
						case Cydario.Decision.DecisionType.AMA:
							return ctrl_AMADecision;
						default:
							return ctrl_CMSDecision;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// With no decision control the visit counts as clean, so this returns true.
		/// </summary>
		public  bool  IsDecisionClean()
		{
			return  this.Decision?.IsClean() ?? true;
		}
		public void RecalculateDecision()
		{
			this.Decision?.CalculateNow();
		}

		public  ControlType ActiveControlType { get; set; }
        public frmContainer(frmMain _Main)
		{
			InitializeComponent();
			frm_Main = _Main;
		}

		public  iDecision getDecisionControl()
		{
			return  this.Decision;
		}

		/// <summary>
		/// Reads and writes go straight to the main form, so setting this replaces the main form's
		/// visit.
		/// </summary>
		clsVisitMasterData Visit { get { return frm_Main.Visit; } set { frm_Main.Visit = value; } }

		public void LoadFrmContainer()
		{
			// Each stage's elapsed milliseconds is written to the console; Restart zeroes the
			// watch so every figure covers only its own stage.
			var stopwatch = new System.Diagnostics.Stopwatch();
			stopwatch.Start();
			
			ctrl_Patient					    = new Cydario.Patient.ctrlPatient(frm_Main);
			ctrl_History					    = new Cydario.History.ctrlHistory(frm_Main);
			awv_history                         = new Cydario.History.ctrlAWVHistory(frm_Main);
			ctrl_IPPEHistory				    = new Cydario.History.ctrlIPPEHistory(frm_Main);
			ctrl_Exam						    = new Cydario.Exam.ctrlExam(frm_Main);
			ctrl_CMSDecision				    = new Cydario.Decision.ctrlMarshfieldDecision(frm_Main);
			ctrl_TrailblazerDecision		    = new Cydario.Decision.ctrlTrailblazerDecision(frm_Main);
			ctrl_AMADecision = new Cydario.Decision.ctrlAMADecision(frm_Main);
			ctrl_End							= new Cydario.End.ctrlEnd(frm_Main);
            
            stopwatch.Stop();
            Console.WriteLine("making controls: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            // Every control is added, docked to fill the whole client area and hidden; only
            // LoadControl makes one visible.
            this.Controls.Add(ctrl_Patient);
			ctrl_Patient.Dock = DockStyle.Fill;
			ctrl_Patient.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding Patient: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            this.Controls.Add(ctrl_AMADecision);
			ctrl_AMADecision.Dock = DockStyle.Fill;
			ctrl_AMADecision.Hide();

			this.Controls.Add(ctrl_CMSDecision);
			ctrl_CMSDecision.Dock = DockStyle.Fill;
			ctrl_CMSDecision.Hide();

			this.Controls.Add(ctrl_TrailblazerDecision);
			ctrl_TrailblazerDecision.Dock = DockStyle.Fill;
			ctrl_TrailblazerDecision.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding Decisions: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            this.Controls.Add(ctrl_End);
			ctrl_End.Dock = DockStyle.Fill;
			ctrl_End.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding end: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            this.Controls.Add(ctrl_History);
			ctrl_History.Dock = DockStyle.Fill;
			ctrl_History.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding History: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();


            this.Controls.Add(awv_history);
            awv_history.Dock = DockStyle.Fill;
            awv_history.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding AWVHistory: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

			this.Controls.Add(ctrl_IPPEHistory);
			ctrl_IPPEHistory.Dock = DockStyle.Fill;
			ctrl_IPPEHistory.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding IPPEHistory: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            this.Controls.Add(ctrl_Exam);
			ctrl_Exam.Dock = DockStyle.Fill;
			ctrl_Exam.Hide();
            
            stopwatch.Stop();
            Console.WriteLine("adding exam: {0}", stopwatch.ElapsedMilliseconds);
            stopwatch.Restart();

            // Stores this form in the shared variable store under "ControlContainer" so other code
            // can look it up after loading.
            MibemexVariables.SetData("ControlContainer", this);
        }

		private void frmContainer_Load( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Only the end screen is paused or resumed; the other children are untouched.
		/// </summary>
		public void PauseChildren()
		{
			ctrl_End.PauseLoad();
		}

		public void ResumeChildren()
		{
			ctrl_End.ResumeLoad();
		}

		public void
			SetMarshfieldDecision( Cydario.Decision.ctrlMarshfieldDecision _Decision )
		{

		}

		public void
			SetTrailblazerDecision( Cydario.Decision.ctrlTrailblazerDecision _Decision )
		{

		}

		private void HideControls()
		{
			// Hides every child in the Controls collection, not just the fields above, so anything
			// added later is hidden too.
			foreach (var con in this.Controls)
			{
				((Control)con).Hide();
			}
		}

		public Control LoadControl(ControlType _type)
		{
			Control selectedControl = null;
			// Hiding first leaves exactly the selected control visible, since all children are
			// docked to fill and would overlap.
			HideControls();
			switch (_type)
			{
				case ControlType.Patient:
					selectedControl = ctrl_Patient;
					ctrl_Patient.Show();
					break;
				case ControlType.History:
					// A null service shows the standard history. A screen id for two histories and
					// one exam shows the IPPE history, three histories and one exam shows the AWV
					// history, and any other id falls back to the standard history.
					if (ctrl_Patient.Service == null)
					{
						selectedControl = ctrl_History;
						ctrl_History.Show();
					}
					else if (ctrl_Patient.Service.HistoryScreenID == (int)enumHistoryScreens.For2HistoriesAnd1Exam)
					{
						selectedControl = ctrl_IPPEHistory;
						ctrl_IPPEHistory.Show();
					}
					else if (ctrl_Patient.Service.HistoryScreenID == (int)enumHistoryScreens.For3HistoriesAnd1Exam)
					{
						selectedControl = awv_history;
                        awv_history.Show();
					}
					else
					{
						selectedControl = ctrl_History;
						ctrl_History.Show();
					}
					break;
				case ControlType.Exam:
					selectedControl = ctrl_Exam;
					ctrl_Exam.Show();
					break;
				case ControlType.Decision:
					// When Decision is null, nothing is shown and null is returned.
					// ActiveControlType is still set to Decision below, as it is for an unmatched
					// type.
					selectedControl = (Control)Decision;
					Decision?.Show();
					Decision?.bringStartingTabToFocus();
					break;
				case ControlType.End:
					selectedControl = ctrl_End;
					ctrl_End.Show();
					break;
			}
			ActiveControlType = _type;
			return selectedControl;
		}

		public void reset()
		{

		}

		private void frmContainer_Resize( object sender, EventArgs e )
		{

		}

		/// <summary>
		/// wasPrompted is true whenever the dialog is shown. The method returns true only when the
		/// user presses OK and has been moved to the question. The year split matches
		/// CheckProlongedNeedsAnswer: a 2023 visit gives 2023 &gt; 2022, so it gets the CPT/CMS
		/// message and tab 28.
		/// </summary>
		public bool HandleProlongedQuestionPrompt(out bool wasPrompted)
		{
			wasPrompted = false;
            if (CheckProlongedNeedsAnswer())
			{

                int year = Visit.VisitDate.Year;

                wasPrompted = true;
				var dialogInfo = new DialogInfo();
				dialogInfo.DlgButtons = DialogButtons.OK;
				dialogInfo.DlgType = DialogType.OK;
				dialogInfo.DlgTitle = "Prolonged Time";
				dialogInfo.DlgReason = "This visit may be eligible for a prolonged time code.";
                if (year > 2022)
                {
					dialogInfo.DlgMessage = "Please answer the \"Prolonged Services CPT/CMS\" question.";
				}
                else
                {
					dialogInfo.DlgMessage = "Please answer the \"Prolonged Office or Other Outpatient\" question.";
				}

				var form = new frmError(dialogInfo);
				var dialogResult = form.ShowDialog(this);
				if (dialogResult == DialogResult.OK)
				{
					// Switches the main form to the patient screen before selecting the tab on it.
					frm_Main.bttnPatient.PerformClick();
                    if (year > 2022)
                    {
						ctrl_Patient?.SelectQuestionTab(28);
                    }
                    else
                    {
						ctrl_Patient?.SelectQuestionTab(19);
					}
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// From 2023 on, a reminder needs question type 28 on the visit, a service type for which
		/// CheckProblemWithDocumentation is false, final prolonged time of at least 15, a user code
		/// without "/" and no yes or no answers to question 28. For 2021 and 2022, the first two
		/// conditions are replaced by a service type id whose text starts with "1000", such as
		/// 10001, and the question is 19. Visits in 2020 or earlier never trigger it.
		/// </summary>
		public bool CheckProlongedNeedsAnswer()
		{
			bool remindToAnswerProlonged = false;
			if (frm_Main != null && Visit != null)
			{
				if (Visit.VisitDate.Year >= 2023)
				{
					if (frm_Main.VisitHasQuestionType(28))
					{
                        if (!Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData.CheckProblemWithDocumentation(Visit.ServiceTypeID))
                        {
							// A null Final yields 0, which fails the 15 test, so Final is non-null
							// when UserCode is read below. A null UserCode makes the comparison
							// false, so no reminder is given.
							if ((Visit.Final?.ProlongedTime ?? 0) >= 15)
							{
								if (Visit.Final.UserCode?.Contains("/") == false)
								{
									frm_Main.GetAnswerCounts(28, out var yes, out var no);
									if (yes == 0 && no == 0)
									{
										remindToAnswerProlonged = true;
									}
								}
							}
						}
					}
				}
				else if (Visit.VisitDate.Year > 2020)
				{
					if (Visit.ServiceTypeID.ToString().StartsWith("1000"))
					{
						if ((Visit.Final?.ProlongedTime ?? 0) >= 15)
						{
							if (Visit.Final.UserCode?.Contains("/") == false)
							{
								frm_Main.GetAnswerCounts(19, out var yes, out var no);
								if (yes == 0 && no == 0)
								{
									remindToAnswerProlonged = true;
								}
							}
						}
					}

				}
			}
			return remindToAnswerProlonged;
		}

		/// <summary>
		/// Null until LoadFrmContainer has run.
		/// </summary>
		public Cydario.End.ctrlEnd EndScreen
		{
			get
			{
				return ctrl_End;
			}
		}

		/// <summary>
		/// Null when no decision control applies.
		/// </summary>
		public  byte[] GetDecisionLevels()
		{
			return this.Decision?.GetDecisionLevels();
		}
		/// <summary>
		/// Only designer components are disposed here; the base Form disposal takes care of the
		/// child controls in Controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds a borderless form with no control box, icon or taskbar entry, and wires Load and
		/// Resize to handlers that do nothing.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContainer));
			this.SuspendLayout();
			//
			// frmContainer
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(656, 370);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmContainer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "frmContainer";
			this.Load += new System.EventHandler(this.frmContainer_Load);
			this.Resize += new System.EventHandler(this.frmContainer_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}

}
