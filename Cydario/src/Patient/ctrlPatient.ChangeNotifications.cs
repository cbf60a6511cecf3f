/*
 * Keeps the patient control in step with data changes raised by the main form, and exposes the
 * visit's patient and provider selections. Change events are routed by area to background reload
 * workers, each started only when it is idle. Property-change handlers refresh radio buttons, the
 * service tree and the consult requirement directly. The resident and attending-provider loaders
 * build DataTables that begin with a blank row and a new-item row, record the newest revision date
 * seen, and later fetch only records changed since that date; resident reloads also check the past
 * hour of audit trail updates and use a dictionary kept in cboResident.Tag to find rows.
 */
using Mibemex;
using Mibemex.Business;
using Mibemex.Business.Patient;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.UIControls;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Cydario.Patient
{
  /// <summary>
  /// Part of Mibemex 11.
  /// In charge of patient information and service selection.
  /// </summary>
  public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
  {
    #region Changenotifications

    /// <summary>
    /// Routes a change notification, by its area name, to the reload work it affects. Each
    /// RunWorkerAsync is guarded by IsBusy because a BackgroundWorker throws if it is started while
    /// running, so a notification that arrives during a running reload is skipped rather than
    /// queued. Areas not listed here are ignored.
    /// </summary>
    private void frm_Main_OnDataChanged(object sender, DataChangeEventArg e)
    {
      switch (e.Area)
      {
        case "Patient":
          if (!bwPatientReload.IsBusy)
          {
            // The patient worker receives true as its argument here, while updateAll starts it
            // with no argument.
            bwPatientReload.RunWorkerAsync(true);
          }

          if (!bwAuditPrepReload.IsBusy)
          {
            bwAuditPrepReload.RunWorkerAsync();
          }

          break;

        case "Attending Provider":
          if (!bwAttendingProviderReload.IsBusy)
          {
            bwAttendingProviderReload.RunWorkerAsync();
          }

          if (!bwAuditPrepReload.IsBusy)
          {
            bwAuditPrepReload.RunWorkerAsync();
          }

          break;

        case "Requesting Provider":
          if (!bwRequestingProviderReload.IsBusy)
          {
            bwRequestingProviderReload.RunWorkerAsync();
          }

          break;

        case "Feeschedule":

          if (!bwFeeScheduleReload.IsBusy)
          {
            bwFeeScheduleReload.RunWorkerAsync();
          }

          // When a fee schedule is deleted, attending providers are reloaded too (their rows carry
          // a DefaultFeeSchedule column), and so are payors.
          if (e.Action == "Delete")
          {
            if (!bwAttendingProviderReload.IsBusy)
            {
              bwAttendingProviderReload.RunWorkerAsync();
            }

            if (!bwPayorReload.IsBusy)
            {
              bwPayorReload.RunWorkerAsync();
            }
          }

          break;

        case "Payor":

          if (!bwPayorReload.IsBusy)
          {
            bwPayorReload.RunWorkerAsync();
          }

          break;

        case "Resident":
          if (!bwResidentReload.IsBusy)
          {
            bwResidentReload.RunWorkerAsync();
          }

          break;

        // For note macros the sender is the list of changed macros itself and is cast directly; a
        // sender of any other type throws InvalidCastException.
        case "Note Macro":
          if (e.Action == "Delete")
          {
            RemoveNoteMacros((List<clsNoteMacrosData>)sender);
          }
          else
          {
            UpdateNoteMacros((List<clsNoteMacrosData>)sender);
          }

          break;

        // Risk elements are reloaded through the main form's own worker rather than one owned by
        // this control.
        case "Risk Element":
          if (!frm_Main.bwRiskElementReload.IsBusy)
          {
            frm_Main.bwRiskElementReload.RunWorkerAsync();
          }

          break;

        case "Timer":
          updateAll();
          break;

        case "Office":
          // A sync of the office refreshes everything through updateAll; any other office action
          // only reloads users.
          if (e.Action== "Sync")
          {
            updateAll();
          }
          else if (!bwUserReload.IsBusy)
          {
            bwUserReload.RunWorkerAsync();
          }
          break;
      }
    }

    /// <summary>
    /// Starts every reload worker that is idle, including the main form's risk element worker;
    /// workers already running are left to finish and are not restarted.
    /// </summary>
    private void updateAll()
    {
      if (!bwPatientReload.IsBusy)
      {
        bwPatientReload.RunWorkerAsync();
      }
      if (!bwAttendingProviderReload.IsBusy)
      {
        bwAttendingProviderReload.RunWorkerAsync();
      }

      if (!bwRequestingProviderReload.IsBusy)
      {
        bwRequestingProviderReload.RunWorkerAsync();
      }

      if (!bwFeeScheduleReload.IsBusy)
      {
        bwFeeScheduleReload.RunWorkerAsync();
      }

      if (!bwPayorReload.IsBusy)
      {
        bwPayorReload.RunWorkerAsync();
      }

      if (!bwResidentReload.IsBusy)
      {
        bwResidentReload.RunWorkerAsync();
      }

      if (!bwAuditPrepReload.IsBusy)
      {
        bwAuditPrepReload.RunWorkerAsync();
      }

      if (!bwUserReload.IsBusy)
      {
        bwUserReload.RunWorkerAsync();
      }

      if (!frm_Main.bwRiskElementReload.IsBusy)
      {
        frm_Main.bwRiskElementReload.RunWorkerAsync();
      }
    }

    private void frm_Main_OnUserDataChanged()
    {
      if (!bwUserReload.IsBusy)
      {
        bwUserReload.RunWorkerAsync();
      }
    }

    /// <summary>
    /// Replaces visit macros in place with the updated copies that share their NoteMacroID, then
    /// pushes the whole collection to the main form. Macros in the list whose ID the visit does not
    /// hold are ignored, so this never adds any. Example: the visit holds A and B and the list
    /// holds B' and C; the result is A and B'. Duplicate IDs within Visit.NoteMacros make
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    private void UpdateNoteMacros(List<clsNoteMacrosData> list)
    {
      if (list == null)
      {
        return;
      }

      Dictionary<string, clsNoteMacrosData> noteMacroDic = new Dictionary<string, clsNoteMacrosData>();
      for (int i = 0; i < Visit.NoteMacros.Count; i++)
      {
        clsNoteMacrosData macro = Visit.NoteMacros[i];
        noteMacroDic.Add(macro.NoteMacroID, macro);
      }

      for (int i = 0; i < list.Count; i++)
      {
        if (noteMacroDic.ContainsKey(list[i].NoteMacroID))
        {
          // IndexOf finds the position of the original object taken from the dictionary, so the
          // replacement lands in that macro's slot and the list order is kept.
          Visit.NoteMacros[Visit.NoteMacros.IndexOf(noteMacroDic[list[i].NoteMacroID])] = list[i];
        }
      }

      frm_Main.SetNoteMacros(Visit.NoteMacros);
    }

    private void frm_Main_OfficePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The two radio buttons are set as a pair so that exactly one of them reflects the office's
      // RVUFacility flag.
      if (e.PropertyName == "Offices.RVUFacility")
      {
        rbtnFacility.Checked = frm_Main.SelectedOffice.RVUFacility;
        rbtnNonFacility.Checked = !frm_Main.SelectedOffice.RVUFacility;
      }
    }

    private void frm_Main_VisitPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "VisitMaster.Patient")
      {
        SetPatientInformation(Visit.Patient);
      }
    }

    private void frm_Main_PreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Preferences.OrderServicesAlphabetically")
      {
        // Stays true when nothing was selected before the reload or the old selection is found
        // again, so the tree is then enabled unless the control is in report viewer mode.
        bool ServicePickable = true;
        clsServiceTypesData sType = null;
        // The selected service type is read from the node's Tag before the rebuild, because
        // ReloadServiceTypes replaces the nodes and the old selection would otherwise be lost.
        if (lbxServiceType.SelectedNode != null)
        {
          sType = ((serviceSubservicePoint)lbxServiceType.SelectedNode.Tag).serviceType;
        }

        lbxServiceType.SuspendLayout();

        ReloadServiceTypes();

        // After reordering, the same service type is searched for and reselected. If it is gone,
        // the first node is chosen; if the tree is empty, the no-service message is shown and the
        // tree is disabled.
        if (sType != null)
        {
          TreeNode selectNode = findInTree(lbxServiceType, sType);
          if (selectNode != null)
          {
            lbxServiceType.SelectedNode = selectNode;
          }
          else if (lbxServiceType.Nodes.Count > 0)
          {
            lbxServiceType.SelectedNode = lbxServiceType.Nodes[0];
            SetNoServiceMessage(false);
            ServicePickable = true;
          }
          else
          {
            SetNoServiceMessage(true);
            ServicePickable = false;
          }
        }

        lbxServiceType.Enabled = ServicePickable && !isReportViewer;

        lbxServiceType.ResumeLayout();
      }
      if (e.PropertyName == "Preferences.RequireConsult")
      {
        // The shared variable is updated before validation so that ValidateRequiredData sees the
        // new consult requirement when the button enable state is recomputed.
        MibemexVariables.SetData<bool>("IsRequireConsultVerification", frm_Main.Preferences.RequireConsult);
        frm_Main.SetButtonEnableState(ValidateRequiredData());
      }
    }

    #endregion Changenotifications

    #region Properties

    public string PatientID { get { return txtPatientID.Text; } }
    public string FirstName { get { return txtFirstName.Text; } }
    public string LastName { get { return txtLastName.Text; } }
    /// <summary>
    /// Returns DateTime.MinValue when the picker holds no date; SetPatientInformation writes the
    /// same value for a patient without a DOB.
    /// </summary>
    public DateTime DOB
    {
      get
      {
        if (dtpDOB.Value.HasValue)
        {
          return dtpDOB.Value.Value;
        }
        else
        {
          return DateTime.MinValue;
        }
      }
    }
    public DateTime VisitDate
    {
      get
      {
        DateTime vDate = dtpVisitDate.Value;
        return dtpVisitDate.Value;
      }
    }
    public string Gender { get; set; }

    /// <summary>
    /// Reads the ProviderID column of the selected DataRowView; an empty string means nothing is
    /// selected.
    /// </summary>
    public string AttendingProviderID
    {
      get
      {
        if (!(cboAttendingProvider.SelectedItem == null))
        {
          return (((DataRowView)cboAttendingProvider.SelectedItem)["ProviderID"].ToString());
        }
        else
        {
          return "";
        }
      }
    }

    /// <summary>
    /// The selected value is the provider object from the row. The blank and new-item rows store
    /// null in Data, which the DataTable holds as DBNull, so both DBNull and null give null here.
    /// </summary>
    public clsAttendingProviderData AttendingProvider
    {
      get
      {
        if (!(cboAttendingProvider.SelectedValue is DBNull) && cboAttendingProvider.SelectedValue != null)
        {
          return (clsAttendingProviderData)cboAttendingProvider.SelectedValue;
        }
        else
        {
          return null;
        }
      }
      set
      {
        SetAttendingProviderInformation(value, 0);
      }
    }

    /// <summary>
    /// Both accessors return the empty result without touching cboAdditionalProvider when it is
    /// null; RunLoadAttendingProviders checks it the same way.
    /// </summary>
    public string AdditionalProviderID
    {
      get
      {
        if (cboAdditionalProvider != null)
        {
          if (!(cboAdditionalProvider.SelectedItem == null))
          {
            return (((DataRowView)cboAdditionalProvider.SelectedItem)["ProviderID"].ToString());
          }
          else
          {
            return "";
          }
        }
        else
        {
          return "";
        }
      }
    }

    public clsAttendingProviderData AdditionalProvider
    {
      get
      {
        if (cboAdditionalProvider != null)
        {
          if (!(cboAdditionalProvider.SelectedValue is DBNull) && cboAdditionalProvider.SelectedValue != null)
          {
            return (clsAttendingProviderData)cboAdditionalProvider.SelectedValue;
          }
          else
          {
            return null;
          }
        }
        else
        {
          return null;
        }
      }
      set
      {
        SetAdditionalProviderInformation(value, 0);
      }
    }

    /// <summary>
    /// Converts SelectedValue to text, unlike the attending provider ID, which reads a row column;
    /// returns an empty string when nothing is selected.
    /// </summary>
    public string RequestingProviderID
    {
      get
      {
        if (cboRequestingProvider.SelectedValue != null)
        {
          return (cboRequestingProvider.SelectedValue.ToString());
        }
        else
        {
          return "";
        }
      }
    }

    /// <summary>
    /// Converts between the visit's null and the empty string used by callers: reading null gives
    /// "", and writing "" stores null. The saved-visits property below follows the same rule.
    /// </summary>
    public string AuditedDocumentID
    {
      get
      {
        if (Visit.AuditedDocumentID == null)
        {
          return "";
        }
        else
        {
          return Visit.AuditedDocumentID;
        }
      }
      set
      {
        if (value == "")
        {
          Visit.AuditedDocumentID = null;
        }
        else
        {
          Visit.AuditedDocumentID = value;
        }
      }
    }
    public string SavedVisitsAuditedDocumentID
    {
      get
      {
        if (_savedVisitsAuditedDocumentID == null)
        {
          return "";
        }
        else
        {
          return _savedVisitsAuditedDocumentID;
        }
      }
      set
      {
        if (value == "")
        {
          _savedVisitsAuditedDocumentID = null;
        }
        else
        {
          _savedVisitsAuditedDocumentID = value;
        }
      }
    }

    public clsAuditedDocumentData AuditedDocument => null;


    #endregion Properties

    #region Load Data

    #region Patient Info Control

    /// <summary>
    /// Copies a patient into the visit and onto the form controls, then sets the New or Established
    /// radio buttons. IsLoading is held true for the whole update. A null patient clears the ID,
    /// names and DOB and marks the visit New.
    /// </summary>
    public void SetPatientInformation(clsPatientData PatientRow)
    {
      IsLoading = true;
      Visit.Patient = PatientRow;

      string patID = "";
      string fName = "";
      string lName = "";
      DateTime vDate = DateTime.MinValue;

      if (PatientRow != null)
      {
        patID = PatientRow.PatientID;
        fName = Visit.Patient.FirstName;
        lName = Visit.Patient.LastName;
        if (!String.IsNullOrEmpty(Visit.Patient.DOB))
        {
          vDate = DataConversion.ToDateTime(Visit.Patient.DOB);
        }
        else
        {
          vDate = DateTime.MinValue;
        }
      }

      // While patDataChangedFromID_TextChanged is set, the ID box keeps its current text instead
      // of being overwritten.
      if (!patDataChangedFromID_TextChanged)
      {
        txtPatientID.Text = patID;
      }
      txtFirstName.Text = fName;
      txtLastName.Text = lName;

      CheckPatientGender();

      // A DOB picker that has focus is not overwritten, so an edit in progress is kept.
      if (!dtpDOB.ContainsFocus)
      {
        dtpDOB.Value = vDate;
      }

      // The ID is trimmed before the lookup, so " 123 " and "123" match the same key. A patient
      // found in patientLookup is Established; any other patient, or none, is New.
      string patient_lookup_id = PatientRow?.PatientID.Trim();
      if (PatientRow != null && patientLookup.ContainsKey(patient_lookup_id))
      {
        rbtnEstablished.Checked = true;
        rbtnNew.Checked = false;
      }
      else
      {
        rbtnEstablished.Checked = false;
        rbtnNew.Checked = true;
      }

      // Linked parent and child visits get the same patient object, so all three stay consistent.
      if (Visit.ParentVisit != null)
      {
        Visit.ParentVisit.Patient = Visit.Patient;
      }
      if (Visit.ChildVisit != null)
      {
        Visit.ChildVisit.Patient = Visit.Patient;
      }

      IsLoading = false;
    }

    /// <summary>
    /// Takes the patient from a grid row whose Data cell holds the patient object. Visit.Status is
    /// set after the general update: a Status value of true gives Established, false gives New, and
    /// grids without that column are treated as Established.
    /// </summary>
    public void SetPatientInformation(DataGridViewRow PatientRow)
    {
      clsPatientData Data = (clsPatientData)PatientRow.Cells["Data"].Value;
      SetPatientInformation(Data);
      if (PatientRow.DataGridView.Columns.Contains("Status"))
      {
        bool newStatus = DataConversion.ToBoolean(PatientRow.Cells["Status"].Value);
        Visit.Status = newStatus ? "Established" : "New";
      }
      else
      {
        Visit.Status = "Established";
      }
    }

    #endregion Patient Info Control

    #region Residents

    /// <summary>
    /// Incremental fetch of residents of the visit's office changed since LastTimestamp. No Archive
    /// filter is applied here, because ReloadResidents handles archived entries itself.
    /// </summary>
    private IEnumerable<clsResidentsData> RunLoadResidents(DateTime? LastTimestamp)
    {
      var Ctrl = new Mibemex.DataAccess.Office.Residents.Residents();
      IEnumerable<Mibemex.DataAccess.Office.Residents.clsResidentsData> cData = Ctrl.GetResidents(Visit.OfficeID, LastTimestamp);
      return cData;
    }

    /// <summary>
    /// Full fetch that rebuilds dt_Residents from scratch. Row 0 is a blank entry and row 1 the
    /// new-resident entry, followed by every non-archived resident. ResidentRevision ends as the
    /// newest RevisionDate seen, and later incremental reloads start from it.
    /// </summary>
    private void RunLoadResidents()
    {
      System.Diagnostics.Stopwatch singleWatch = new System.Diagnostics.Stopwatch();
      singleWatch.Start();

      var Ctrl = new Mibemex.DataAccess.Office.Residents.Residents();
      var cData = Ctrl.GetResidents(frm_Main.SelectedOffice.OfficeID);
      // remove any archived data
      cData = cData.Where(AP => (AP.Archive == false));

      // The combo box is detached before the table is replaced so it does not stay bound to the
      // old table; loadResidents binds it again.
      cboResident.DataSource = null;

      dt_Residents = new DataTable();
      dt_Residents.Columns.Add(new DataColumn("ResidentID", typeof(System.String)));
      dt_Residents.Columns.Add(new DataColumn("Name", typeof(System.String)));
      dt_Residents.Columns.Add(new DataColumn("Data", typeof(Mibemex.DataAccess.Office.Residents.clsResidentsData)));

      dt_Residents.BeginLoadData();

      DataRow drArray = dt_Residents.NewRow();
      drArray["ResidentID"] = "";
      drArray["Name"] = "";
      drArray["Data"] = null;
      dt_Residents.Rows.Add(drArray);

      drArray = dt_Residents.NewRow();
      drArray["ResidentID"] = NEW_MANAGEMENT_ITEM_ID;
      drArray["Name"] = "---New Resident...---";
      drArray["Data"] = null;
      dt_Residents.Rows.Add(drArray);

      if (cData != null)
      {
        foreach (var Obj in cData)
        {
          DateTime RevDate = Obj.RevisionDate;

          if (ResidentRevision == null)
          {
            ResidentRevision = Obj.RevisionDate;
          }
          else
          {
            if (Obj.RevisionDate > ResidentRevision)
            {
              ResidentRevision = Obj.RevisionDate;
            }
          }

          drArray = dt_Residents.NewRow();
          drArray["ResidentID"] = Obj.ResidentID;
          // Display names take the form "Last, First #ID", so the ID is visible even when two
          // residents share a name.
          drArray["Name"] = Obj.LastName + ", " + Obj.FirstName + " #" + Obj.ResidentID;
          drArray["Data"] = Obj;
          dt_Residents.Rows.Add(drArray);
        }
      }

      dt_Residents.EndLoadData();

      singleWatch.Stop();
      long t = singleWatch.ElapsedMilliseconds;
      Console.WriteLine("getting Residents: {0}", t);
    }

    /// <summary>
    /// Brings the resident list up to date without a full rebuild. First it reads the last hour of
    /// audit trail updates to the Residents table and removes any row, with its index entry, whose
    /// resident has a newer audited revision. It then fetches residents changed since
    /// ResidentRevision and merges them through the cboResident.Tag index. The office selected at
    /// the start is recorded so the work stops if the selection changes midway, and any exception
    /// is logged and rethrown.
    /// </summary>
    public void ReloadResidents()
    {
      try
      {
        string starterID = SelectedOffice.OfficeID;
        Stopwatch residentStopwatch = new Stopwatch();
        residentStopwatch.Start();

        AuditTrail atCtrl = new AuditTrail();
        var resList = new List<Tuple<string, DateTime>>();
        var StartOffices = new List<string>();
        StartOffices.Add(this.Visit.OfficeID);
        int operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
        int tableNameID = (int)AuditTrail.TableNameParameters.Residents;
        // The window runs from one hour before UTC now to UTC now and covers UPDATE operations on
        // the Residents table for the visit's office.
        foreach (AuditTrailData at in atCtrl.GetAuditTrails(StartOffices, "", operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
        {
          // Each audit entry's PrimaryIds XML holds a PrimaryIds/table element with one child per
          // changed row, each carrying UID and RevisionDate. A missing element throws
          // NullReferenceException, which the catch logs and rethrows.
          foreach (var n in at.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
          {
            string UID = ((n as XElement).Element("UID")).Value;
            DateTime RevisionDate = DataConversion.ToDateTime((n as XElement).Element("RevisionDate").Value);
            resList.Add(new Tuple<string, DateTime>(UID, RevisionDate));
          }
        }

        var toDelete = new List<DataRow>();
        if (resList.Count > 0)
        {
          foreach (DataRow row in dt_Residents.Rows)
          {
            // Placeholder rows hold DBNull in Data and are skipped. Example: a row at revision
            // 10:00 with an audit entry for the same ID at 10:05 is removed, while a row at 10:05
            // with an audit entry at 10:00 stays.
            var res = row["Data"].GetType() != typeof(DBNull) ? (Mibemex.DataAccess.Office.Residents.clsResidentsData)row["Data"] : null;
            DateTime? resRevisionDate = null;
            if (res != null)
            {
              resRevisionDate = res.RevisionDate;
            }
            if (res != null && resList.Exists(rid => ((rid.Item1 == res.ResidentID) && (rid.Item2 > res.RevisionDate))))
            {
              toDelete.Add(row);
              ((Dictionary<string, DataRowView>)cboResident.Tag).Remove(res.ResidentID);
            }
          }
          // The selection is recorded before the removals; if its row was deleted, the combo box
          // falls back to index 0, the blank row.
          var currentSelection = cboResident.SelectedItem;
          foreach (DataRow row in toDelete)
          {
            // If the selected office has changed since the reload began, it stops here so the list
            // of another office is not edited.
            if (starterID != SelectedOffice?.OfficeID)
              return;
            dt_Residents.Rows.Remove(row);
          }
          if (currentSelection != null && !cboResident.Items.Contains(currentSelection))
          {
            cboResident.SelectedIndex = 0;
          }
        }
        IEnumerable<clsResidentsData> cData = RunLoadResidents(ResidentRevision);
        // The index comes from cboResident.Tag, which loadResidents fills; while it is null the
        // merge step is skipped entirely.
        var index = (Dictionary<string, DataRowView>)this.cboResident.Tag;
        if (index != null)
        {
          foreach (clsResidentsData obj in cData)
          {
            if (starterID != SelectedOffice?.OfficeID)
              return;
            DataRow droArray = null;
            // For an archived resident, a row already named with the "(Archived)" suffix is
            // refreshed in place. Otherwise the row is removed from the table and the index, and
            // the combo box is first reset to the blank row if it was the visit's resident.
            if (obj.Archive == true)
            {
              if (index.ContainsKey(obj.ResidentID))
              {
                // but we already have a reference to it, meaning it has not been marked archived.

                if (index[obj.ResidentID].Row["Name"].ToString().EndsWith("(Archived)"))
                {
                  droArray = index[obj.ResidentID].Row;
                  droArray["ResidentID"] = obj.ResidentID;
                  droArray["Name"] = obj.LastName + ", " + obj.FirstName + " #" + obj.ResidentID + " (Archived)";
                  droArray["Data"] = obj;
                }
                else
                {
                  if (Visit.ResidentID == obj.ResidentID)
                  {
                    cboResident.SelectedIndex = 0;
                  }
                  DataRowView ri = index[obj.ResidentID];
                  this.dt_Residents.Rows.Remove(ri.Row);
                  index.Remove(obj.ResidentID);
                }
              }
            }
            else
            {
              // An active resident either updates its existing row in place or gets a new row
              // appended and indexed.
              if (index.ContainsKey(obj.ResidentID))
              {
                // we already have a reference to it
                droArray = index[obj.ResidentID].Row;
              }
              else
              {
                droArray = this.dt_Residents.NewRow();
              }
              droArray["ResidentID"] = obj.ResidentID;
              droArray["Name"] = obj.LastName + ", " + obj.FirstName + " #" + obj.ResidentID;
              droArray["Data"] = obj;
              if (!index.ContainsKey(obj.ResidentID))
              {
                dt_Residents.Rows.Add(droArray);
                // The new row is taken from the last position of DefaultView, which matches the
                // appended row only while the view is unsorted and unfiltered; that view row is
                // stored in the index.
                DataRowView ri = dt_Residents.DefaultView[dt_Residents.Rows.Count - 1];
                index.Add(obj.ResidentID, ri);
              }
            }

            DateTime RevDate = obj.RevisionDate;

            // ResidentRevision advances to the newest revision merged, so the next call fetches
            // only later changes.
            if (ResidentRevision == null)
            {
              ResidentRevision = obj.RevisionDate;
            }
            else
            {
              if (obj.RevisionDate > ResidentRevision)
              {
                ResidentRevision = obj.RevisionDate;
              }
            }

          }
        }
        residentStopwatch.Stop();
        Console.WriteLine("Reload Residents: " + residentStopwatch.ElapsedMilliseconds + "ms");
      }
      catch (Exception ex)
      {
        frmError.logException(ex);
        throw;
      }
    }

    /// <summary>
    /// Runs a full load, then binds the combo box to show Name and return the resident object as
    /// its value. The combo box gets its own BindingContext, so its position is not shared with
    /// other controls bound through the form's context. The index built afterwards maps each
    /// ResidentID, including the blank "" and the new-item ID, to its row view, and ReloadResidents
    /// looks rows up through it; for a repeated ID, the last row view wins.
    /// </summary>
    public void loadResidents()
    {
      RunLoadResidents();
      frm_Main.AddToChangedItems("ctrlPatient.Resident", "");

      cboResident.BindingContext = new BindingContext();
      cboResident.ValueMember = "Data";
      cboResident.DisplayMember = "Name";
      cboResident.DataSource = dt_Residents;
      
      Dictionary<string, DataRowView> index = new Dictionary<string, DataRowView>();
      int rowIndex = 0;
      foreach (DataRowView dr in cboResident.Items)
      {
        rowIndex++;
        index[(string)dr["ResidentID"]] = dr;
      }
      cboResident.Tag = index;
    }

    #endregion Residents

    #region Attending Providers

    /// <summary>
    /// Incremental fetch of attending providers for the visit's office changed since LastTimestamp.
    /// </summary>
    private IEnumerable<clsAttendingProviderData> RunLoadAttendingProviders(DateTime? LastTimestamp)
    {
      var ctrl = new Mibemex.DataAccess.Office.Attending_Provider.AttendingProvider();
      IEnumerable<Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData> cData = ctrl.GetAttendingProviders(Visit.OfficeID, LastTimestamp);
      return cData;
    }

    /// <summary>
    /// Full rebuild of dt_AttendingProviders from non-archived providers, with the blank row first
    /// and the new-provider row second. The DrawItem handler and both data sources are detached
    /// during the rebuild, and the handler is attached again afterwards. Both combo boxes are left
    /// here without a data source.
    /// </summary>
    private void RunLoadAttendingProviders()
    {
      System.Diagnostics.Stopwatch singleWatch = new System.Diagnostics.Stopwatch();
      singleWatch.Start();

      var ctrl = new Mibemex.DataAccess.Office.Attending_Provider.AttendingProvider();
      var cData = ctrl.GetAttendingProviders(frm_Main.SelectedOffice.OfficeID);
      // remove any archived data
      cData = cData.Where(AP => (AP.Archive == false));

      cboAttendingProvider.SuspendLayout();
      cboAttendingProvider.DrawItem -= allComboBoxes_DrawItem;
      cboAttendingProvider.DataSource = null;
      if (cboAdditionalProvider != null)
      {
        cboAdditionalProvider.SuspendLayout();
        cboAdditionalProvider.DataSource = null;
      }

      dt_AttendingProviders = new DataTable();
      dt_AttendingProviders.Columns.Add(new DataColumn("ProviderID", typeof(System.String)));
      dt_AttendingProviders.Columns.Add(new DataColumn("Name", typeof(System.String)));
      dt_AttendingProviders.Columns.Add(new DataColumn("DefaultFeeSchedule", typeof(System.String)));
      dt_AttendingProviders.Columns.Add(new DataColumn("ProviderDefaultExam", typeof(System.String)));
      dt_AttendingProviders.Columns.Add(new DataColumn("Data", typeof(Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData)));


      // The blank row leaves DefaultFeeSchedule and ProviderDefaultExam as DBNull, while the
      // new-provider row sets them to empty strings.
      DataRow drArray = dt_AttendingProviders.NewRow();
      drArray["ProviderID"] = "";
      drArray["Name"] = "";
      drArray["Data"] = null;
      dt_AttendingProviders.Rows.Add(drArray);
      drArray = dt_AttendingProviders.NewRow();
      drArray["ProviderID"] = NEW_MANAGEMENT_ITEM_ID;
      drArray["Name"] = "---New Attending Provider…---";
      drArray["DefaultFeeSchedule"] = "";
      drArray["ProviderDefaultExam"] = "";
      drArray["Data"] = null;
      dt_AttendingProviders.Rows.Add(drArray);

      dt_AttendingProviders.BeginLoadData();

      if (cData != null)
      {
        if (cData.Any())
        {
          // APRevision becomes the newest RevisionDate among the loaded providers, or null when
          // there are none, and incremental fetches can start from it.
          APRevision = cData.Select(o => o.RevisionDate).Max();
        }
        else
        {
          APRevision = null;
        }
        foreach (var Obj in cData)
        {
          drArray = dt_AttendingProviders.NewRow();
          drArray.BeginEdit();
          drArray["ProviderID"] = Obj.ProviderID;
          drArray["Name"] = Obj.LastName + ", " + Obj.FirstName + " #" + Obj.ProviderID;
          // A provider with no fee schedule stores an empty string rather than DBNull, so readers
          // of this column always get text for provider rows.
          drArray["DefaultFeeSchedule"] = Obj.FeeScheduleID ?? string.Empty;
          drArray["ProviderDefaultExam"] = Obj.ExamTypeID.ToString();
          drArray["Data"] = Obj;
          drArray.EndEdit();
          dt_AttendingProviders.Rows.Add(drArray);
        }
      }
      
      dt_AttendingProviders.EndLoadData();

      cboAttendingProvider.ResumeLayout();
      cboAttendingProvider.DrawItem += allComboBoxes_DrawItem;
      if (cboAdditionalProvider != null)
      {
        cboAdditionalProvider.ResumeLayout();
      }


      singleWatch.Stop();
      long t = singleWatch.ElapsedMilliseconds;
      Console.WriteLine("getting Attending Providers: {0}", t);
    }

    #endregion Attending Providers


    #endregion Load Data
  }
}
