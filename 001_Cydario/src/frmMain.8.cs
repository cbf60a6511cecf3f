#region Using
using Mibemex.Apps;
using Mibemex.Apps.Missions;
using Mibemex.Apps.Run;
using Mibemex.Chart;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Users;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DictionaryAccess;
using Mibemex.DocumentEditor;
using Mibemex.DocumentEditor.SpellCheck;
using Mibemex.MibemexLogging;
using Mibemex.Licensing;
using Mibemex.MedicalDocuments;
using Mibemex.MedicalDocuments.Education;
using Mibemex.MedicalDocuments.Encounter;
using Mibemex.MedicalDocuments.Schedule;
using Mibemex.NoteProcessing;
using Mibemex.Offices.Admin;
using Mibemex.Security.Directory;	
using Mibemex.TableEditing;
using Mibemex.UIControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Entity.Core;
using Mibemex.Security.Administration;
using Mibemex.Offices.Tasks;
using Mibemex.ePrecribing.manager;
using Mibemex.ePrecribing.admin;
using Mibemex.Offices.Flowsheets;
using System.Windows.Forms;
using System.Windows.Controls;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.myHealth.manager;
using Mibemex.Licensing.Support;

using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.Risk_Mapping;
using Mibemex.DataAccess.Provided.RiskElements;
using Mibemex.DataAccess.Office.NoteMacros;
using MibemexPopulationHealth;
using Mibemex.Integration.General;
using Mibemex.Patient_Portal.HereToHelp;
using IUS.ClinicalAssessments.UI;
using Cydario.Policies;
using IccIcsUI.UI.Admin;
using Cydario.Medications.ePrescriptions.Admin;
using Mibemex.DataAccess.ePrecribing;
using Mibemex.Medications.ePrescriptions;
#endregion

namespace Cydario
{
	public partial class frmMain : System.Windows.Forms.Form, iLockable
	{
		/// <summary>
		/// Signature of a window-enumeration callback; returning true continues the enumeration and
		/// false stops it.
		/// </summary>
		private delegate bool IECallBack(int hwnd, int lParam);
		/// <summary>
		/// Layout must match the Win32 LASTINPUTINFO structure: cbSize has to be set to the struct
		/// size before a call fills dwTime.
		/// </summary>
		internal struct LASTINPUTINFO
		{
			public uint cbSize;
			/// <summary>
			/// Tick count of the last input event, in milliseconds since system start, so it wraps
			/// after roughly 49.7 days.
			/// </summary>
			public uint dwTime;
		}

		/// <summary>
		/// Handler signatures raised by the main window; subscribers receive the changed tab, user
		/// or visit directly.
		/// </summary>
		public delegate void OfficeChange();
		public delegate void OfficeIDChange();
		public delegate void TabValidationChange(System.Windows.Forms.TabPage Data, string Name);
		public delegate void UserChange(Mibemex.DataAccess.Office.User.iLoginUser Data);
		public delegate void UserDataChange();
		public delegate void VisitChange(clsVisitMasterData Data);
		public delegate void closeForm();
	}

	/// <summary>
	/// Exception type carrying a message and optional inner exception for failed saves, so callers
	/// can catch saves separately.
	/// </summary>
	public class mibemexSaveException : System.Exception
	{
		public mibemexSaveException()
		{
		}

		public mibemexSaveException(string p) : base(p)
		{
		}

		public mibemexSaveException(string p, System.Exception inner) : base(p, inner)
		{
		}
	}
}
