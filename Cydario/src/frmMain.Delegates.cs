/*
 * Declares delegate signatures nested in the partial frmMain, named for office, office ID, user,
 * user data, visit and tab-validation changes and for closing a form. It also declares an
 * exception type whose three constructors pass the message and inner exception straight to
 * System.Exception.
 */
#region Using
using Mibemex.DataAccess.Office;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Licensing;
using Mibemex.UIControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Entity.Core;
using Mibemex.Security.Administration;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.VisitMaster;

using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Provided.RiskElements;
using Mibemex.DataAccess.Office.NoteMacros;
#endregion

namespace Cydario
{
	public partial class frmMain : System.Windows.Forms.Form, iLockable
	{
		public delegate void OfficeChange();
		public delegate void OfficeIDChange();
		public delegate void TabValidationChange(System.Windows.Forms.TabPage Data, string Name);
		public delegate void UserChange(Mibemex.DataAccess.Office.User.iLoginUser Data);
		public delegate void UserDataChange();
		public delegate void VisitChange(clsVisitMasterData Data);
		public delegate void closeForm();
	}

	/// <summary>
	/// Carries no extra state; it differs from System.Exception only by its type, so callers can
	/// catch it separately.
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
