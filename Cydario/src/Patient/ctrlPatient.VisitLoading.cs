/*
 * Loads a selected visit into the patient editing control and keeps the control, its question tabs
 * and the main form's change tracking in step with it. HandleVisitChanged drives the load: it
 * clears question answers, settles which audited document IDs belong to this visit and its split
 * partner, and fills the patient, date, service, provider, payor and resident fields. It records
 * each loaded value as a baseline through AddToChangedItems and finally starts a points run.
 * IsLoading is shared state: while it is true the main form's code calculator is paused, and the
 * patient lookup methods do nothing when handed it. Patients come from a cached dictionary that is
 * filled in full on load or office change and refreshed incrementally from the audit trail in
 * GetPatientData, while service types are rebuilt into a tree whose nodes NodesDict also indexes
 * by service type ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;
using Mibemex.Business.Questions;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {



        /// <summary>
        /// Clears the answers held by every question control on the patient tabs, so that a newly
        /// loaded visit starts without the previous visit's answers. Each question keeps its
        /// number, but its data object is replaced by a fresh instance of the same runtime type, so
        /// that type needs a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        private void Reset()
        {
            if (lstPatientTabs != null)
            {                
                // Tabs without a Tag are skipped. For the others, the first child control's Tag
                // holds the question controls keyed by int, either wrapped in an OtherQuestionTag
                // or as the dictionary itself; any other Tag type makes the cast below throw.
                foreach (TabPage tab in lstPatientTabs.Values)
                {          
                    if (tab.Tag != null)
                    {
                        Dictionary<int, ctrlPatientQuestion> controls = null;

                        var asOtherQuestionTag = tab.Controls[0].Tag as OtherQuestionTag;

                        if(asOtherQuestionTag!= null)
                        {
                            controls = asOtherQuestionTag.Controls;
                        }
                        else
                        {
                            controls = (Dictionary<int, ctrlPatientQuestion>)tab.Controls[0].Tag;
                        }

                        

                        if (controls != null && controls.Any())
                        {
                            foreach (var KeyVal in controls)
                            {
                                var qData = (iPatientQuestionData)System.Activator.CreateInstance(KeyVal.Value.Data.GetType());
                                qData.QuestionNumber = KeyVal.Value.Data.QuestionNumber;
                                // A question whose "No" behaviour is anything but None starts
                                // unanswered (null); a question with no such behaviour starts as
                                // false.
                                qData.Continue = (KeyVal.Value.NoBehaviour != Mibemex.Business.Patient.ButtonState.None ? new bool?() : false);
                                KeyVal.Value.Data = qData;
                            }
                        }
                    }                    
                }
            }
        }


        /// <summary>
        /// Loads Data into every field of the control. IsLoading stays true, with the code
        /// calculator paused, through nearly the whole load and is dropped only just before points
        /// are recalculated. The changed-items entries written here become the baseline that later
        /// edits are compared against.
        /// </summary>
        private void HandleVisitChanged(clsVisitMasterData Data)
        {

            IsLoading = true;
            ClearArchivedItems();
            AddArchivedItems(Data);


            // The box is ticked when the visit has a resident or a non-empty teaching code and
            // cleared otherwise, so it never carries over from the previous visit;
            // SetResidentInformation below depends on it.
            if (Visit.Resident != null || (Visit.TeachingCode != null && Visit.TeachingCode != ""))
            {
                cbxTeachingPhysician.Checked = true;
            }
            else
            {
                cbxTeachingPhysician.Checked = false;
            }

            //fixing code behind questions being set when switching visits
            Reset();


            // For a saved visit, two fields track the document ID of this visit and of its split
            // partner. On the first swap the current ID moves to the partner slot and Data's ID
            // takes its place; on later swaps the two slots simply exchange, so IDs A and B become
            // B and A. Without a swap the partner slot is emptied.
            if (!Data.isNewVisit)
            {
                if (frm_Main.isSwappingSplitVisits)
                {
                    if (frm_Main.hasSwappedSplitVisits)
                    {
                        var swap = otherVisitSavedDocumentID;
                        otherVisitSavedDocumentID = SavedVisitsAuditedDocumentID;
                        SavedVisitsAuditedDocumentID = swap;
                    }
                    else
                    {
                        otherVisitSavedDocumentID = SavedVisitsAuditedDocumentID;
                        SavedVisitsAuditedDocumentID = Data.AuditedDocumentID;
                        
                    }

                    SelectedAuditPrep = null;
                    
                }
                else
                {                   
                    otherVisitSavedDocumentID = "";
                    SelectedAuditPrep = null;
                    SavedVisitsAuditedDocumentID = Data.AuditedDocumentID;
                }
                    
            }
            else
            {
                // A new visit has no saved document yet, so the shared current-document entry is
                // removed. The parent's document ID is published only when the parent has a
                // non-empty one, so a parent ID left from another visit cannot linger.
                SavedVisitsAuditedDocumentID = null;

                MibemexVariables.RemoveData("CurrentVisitAuditedDocumentID");

                if (Visit.ParentVisit != null && Visit.ParentVisit.AuditedDocumentID != null && Visit.ParentVisit.AuditedDocumentID != "")
                {
                    MibemexVariables.SetData<string>("CurrentVisitsParentsDocID", Visit.ParentVisit.AuditedDocumentID);
                }
                else
                {
                    MibemexVariables.RemoveData("CurrentVisitsParentsDocID");
                }
            }


            // In both branches oldAuditedDocumentID keeps the ID as it arrived. Only when the
            // document itself is missing is the visit's ID blanked, so the baseline recorded
            // further down is then an empty string.
            if (Data.AuditedDocument != null)
            {
                oldAuditedDocumentID = Data.AuditedDocumentID;
                this.txtDocument.Text = (Data.AuditedDocument.DocumentName);
            }
            else
            {
                oldAuditedDocumentID = Data.AuditedDocumentID;
                this.txtDocument.Text = "";
                Data.AuditedDocumentID = "";
            }
           
            SetPatientInformation(Data.Patient);

            // Setting IsLoading again has no effect when it is already true, because the setter
            // acts only on a change of value.
            IsLoading = true;

            if (Data.IsNewPatient)
            {
                rbtnNew.Checked = true;
            }
            else
            {
                rbtnEstablished.Checked = true;
            }
            
            
            // The service type ID is held in p and applied further down by SetServiceType, which
            // finds its node through NodesDict.
            int p = Data.ServiceTypeID;


            //Added for Shared-Service code
            if (!string.IsNullOrEmpty(Data.SplitSharedCode) && Data.VisitDate.Year >= 2022)
            {
                frm_Main.AddToChangedItems("ctrlPatient.SplitShared", true.ToString());

                cbxSharedVisit.Checked = true;
            }
            else
            {
                frm_Main.AddToChangedItems("ctrlPatient.SplitShared", false.ToString());
                cbxSharedVisit.Checked = false;
            }

            // This runs before the picker is assigned, so it records whether the loaded visit's
            // date differs from the date the picker held beforehand.
            VisitDateChangedOnLoad = dtpVisitDate.Value.Date != Data.VisitDate.Date;        
            
            // DateTimePicker throws for values below MinDate, so an earlier visit date is clamped
            // to MinDate instead.
            if (Data.VisitDate < dtpVisitDate.MinDate)
            {
                this.dtpVisitDate.Value = dtpVisitDate.MinDate;
            }
            else
            {
                this.dtpVisitDate.Value = Data.VisitDate;
            }


            // A visit dated after today turns AllowFutureDates on; nothing in this method turns it
            // back off when a later visit is dated in the past.
            if (dtpVisitDate.Value.Date > DateTime.Now.Date)
            {
                AllowFutureDates = true;
            }

            // The decision controller receives the picker's value, which is the clamped date
            // rather than Data.VisitDate.
            frm_Main.DecisionController.SetDate(dtpVisitDate.Value);

            IsLoading = true;

            var node = lbxServiceType.SelectedNode;

            // SetServiceType selects the node for p through NodesDict. If p is not indexed, the
            // tree keeps its earlier selection, and frm_Main.Service is taken from whatever node
            // is still selected.
            SetServiceType(p);

            if (lbxServiceType.SelectedNode != null)
                frm_Main.Service = (lbxServiceType.SelectedNode.Tag as serviceSubservicePoint).serviceType; // need to set the server serviceType in order to post point decisions.

            // The facility flag drives two radio buttons that are set to opposite values, so
            // exactly one of them is checked.
            frm_Main.AddToChangedItems("ctrlPatient.RVU", Data.RVUFacility.ToString());
            rbtnFacility.Checked = Data.RVUFacility;
            rbtnNonFacility.Checked = !Data.RVUFacility;

            // The split box is ticked only for a saved visit that already has a child visit; new
            // visits always start unticked.
            cbxSplitVisit.Checked = !Data.isNewVisit && Data.ChildVisit != null;
           

            SetPatientTabs();
                            
            SetAttendingProviderInformation(Data.AttendingProvider);
            SetAdditionalProviderInformation(Data.AdditionalProvider);
            
            // Each entry records the value just loaded, with an empty string standing for a
            // missing object, so later changes can be detected against it.
            frm_Main.AddToChangedItems("ctrlPatient.Patient", (Data.Patient == null ? "" : Data.Patient.PatientID));
            frm_Main.AddToChangedItems("ctrlPatient.Status", !Data.IsNewPatient);
            frm_Main.AddToChangedItems("ctrlPatient.ServiceType", Service == null || Service.ServiceType == null ? "" : Service.ServiceTypeID.ToString());
            frm_Main.AddToChangedItems("ctrlPatient.AttendingProvider", (Data.AttendingProvider == null ? "" : Data.AttendingProvider.ProviderID));
            frm_Main.AddToChangedItems("ctrlPatient.AdditionalProvider", (Data.AdditionalProvider == null ? "" : Data.AdditionalProvider.ProviderID));
            frm_Main.AddToChangedItems("ctrlPatient.RequestingProvider", (Data.RequestingProvider == null ? "" : Data.RequestingProvider.ProviderID));
            frm_Main.AddToChangedItems("ctrlPatient.Resident", (Data.Resident == null ? "" : Data.Resident.ResidentID));
            frm_Main.AddToChangedItems("ctrlPatient.Payor", (Data.Payor == null ? "" : Data.PayorID));
            // This reads Data.Final directly, so Final must not be null for a visit passed to this
            // method.
            frm_Main.AddToChangedItems("ctrlPatient.Feeschedule", (Data.Final.FeeSchedule == null ? "" : Data.Final.FeeScheduleID));
            frm_Main.AddToChangedItems("ctrlPatient.AuditedDocument", (Data.AuditedDocumentID == null ? "" : Data.AuditedDocumentID));
            // The date baseline is stored as MM/dd/yyyy text taken from the picker, so a clamped
            // date is recorded as clamped.
            frm_Main.AddToChangedItems("ctrlPatient.VisitDate", dtpVisitDate.Value.ToString("MM/dd/yyyy"));            

            // These setters run after the baselines are written. The resident setter returns at
            // once unless the teaching physician box, set at the top of this method, is ticked.
            SetRequestingProviderInformation(Data.RequestingProvider);
            SetPayorInformation(Data.Payor);
            SetFeeScheduleInformation(Data.Final.FeeSchedule);
            SetResidentInformation(Data.Resident);




            // For a saved visit linked to another visit, the button loads the partner. A visit
            // with a parent offers the parent, otherwise a visit with a child offers the child,
            // and when both links exist the parent wins. A new Font is created on each load.
            if (!Data.isNewVisit)
            {
                bttnLoadSickVisit.Visible =  (Data.ParentVisit != null || Data.ChildVisit != null);
                if (Data.ParentVisit != null) {
                    bttnLoadSickVisit.Text = "Load Preventive Visit";
                    bttnLoadSickVisit.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
                } else if (Data.ChildVisit != null)
                {
                    bttnLoadSickVisit.Text = "Load Sick Visit";
                    bttnLoadSickVisit.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
                }
            } else
            {
                bttnLoadSickVisit.Visible = false;
            }

            // Questions are answered from the visit and the reset tracking is cleared while
            // loading is still on. IsLoading then goes false, which resumes the calculator, before
            // the points run starts.
            SetInitialQuestionAnswers();
            QuestionsReset.Clear();
            ShownQuestionReset = false;

            IsLoading = false;

            RunApplyPointsAsync(true, false);

            // Both dirty flags are cleared last, so the loading steps above leave the document
            // marked clean.
            isDirtyDocument = false;
            isOtherVisitDocumentDirty = false;
        }

        /// <summary>
        /// Selects the visit's resident in cboResident, whose Tag holds a dictionary from resident
        /// ID to row. On a miss it starts the background resident reload if that is not already
        /// running, then calls itself at once with Tries + 1 without waiting for the worker. Once
        /// Tries reaches RetryLimit the ID is treated as an empty string. For example, with a limit
        /// of 3 the calls with Tries 0, 1 and 2 miss, and the fourth call looks up "" and selects
        /// nothing if that key is absent.
        /// </summary>
        public void SetResidentInformation(
            clsResidentsData ProviderRow, int Tries = 0)
        {
            if (!this.cbxTeachingPhysician.Checked)
                return;

            string residentID = "";

            if (ProviderRow != null && Tries < RetryLimit)
            {
                residentID = ProviderRow.ResidentID;
            }

            var rDict = (Dictionary<string, DataRowView>)this.cboResident.Tag;

            DataRowView resident = null;

            if (rDict.ContainsKey(residentID))
            {
                resident = rDict[residentID];
            }

            if (resident == null)
            {
                if (Tries < RetryLimit)
                {
                    if (!bwResidentReload.IsBusy)
                    {
                        bwResidentReload.RunWorkerAsync();
                    }

                    SetResidentInformation(ProviderRow, Tries + 1);
                }

            }
            else
            {
                //select the value set for this visit        
                this.cboResident.SelectedItem = resident;                  

                // The selection is reported to the main form, with the string hash of the resident
                // ID as the change value.
                frm_Main.handleElementChange(cboResident, "ctrlPatient.Resident", "Resident", 3, residentID.GetHashCode(), null, null, null, 1, null, false);
            }
        }

        /// <summary>
        /// Selects the tree node that NodesDict indexes under serviceTypeID and returns true. When
        /// the ID is not indexed it returns false and leaves the selection as it was.
        /// </summary>
        public bool setServiceSubserviceType(int serviceTypeID, int subserviceTypeID)
        {
            TreeView tree = this.lbxServiceType;


            // An ID of -1 first selects the first top-level node. The lookup below still runs, so
            // the method returns false for -1 unless NodesDict holds that key, even though a node
            // was selected.
            if (serviceTypeID == -1)
            {
                if (tree.Nodes.Count > 0)
                {
                    tree.SelectedNode = tree.Nodes[0];                    
                }
            }

            TreeNode node = null;

            if (NodesDict.ContainsKey(serviceTypeID))
            {
                node = NodesDict[serviceTypeID];
            }

            if (node == null)
            {
                return false;
            }
            
            tree.SelectedNode = node;
            return true;
        }
        /// <summary>
        /// Searches curNode's descendants depth-first in pre-order for the first node whose tag's
        /// service type has serviceTypeID. curNode itself is not tested, and every descendant's Tag
        /// must be a serviceSubservicePoint. Returns null when nothing matches.
        /// </summary>
        private TreeNode findNode(TreeNode curNode, int serviceTypeID)
        {
            foreach (TreeNode node in curNode.Nodes)
            {
                if ((node.Tag as serviceSubservicePoint).serviceType.ServiceTypeID == serviceTypeID)
                {
                    return node;
                }

                if (node.Nodes.Count > 0)
                {
                    TreeNode node2 = findNode(node, serviceTypeID);
                    if (node2 != null)
                    {
                        return node2;
                    }
                }
            }
            return null;
        }



        private void SetServiceType(int p)
        {
            setServiceSubserviceType(p, -1);


        }

        #region "PatientInformation"


        /// <summary>
        /// Refreshes the cached patient list for the selected office and then applies the typed
        /// patient ID through GetPatientDataFromLookup. With no cache yet it loads every patient.
        /// Otherwise it drops cached patients that the audit trail shows as updated and adds
        /// patients revised after PatientRevision. It returns at once while loading, and returns
        /// without applying the ID if the office changes mid-refresh.
        /// </summary>
        public void GetPatientData(bool _IsLoading, bool patChanged = false)
        {
            if (_IsLoading)
                return;

            try
            {
                //to detect prefix change while getting Patient Data            
                string currentOfficeUID = this.SelectedOffice.OfficeID;


                String txtPatientIDText = this.PatientID;

                #region Populate Entire Local Patient Table

                // Get the entire patient data in the SQLLite Db
                Mibemex.DataAccess.Office.Patient.Patient localDataAccessPatient = new Mibemex.DataAccess.Office.Patient.Patient();


                // On a full load the lookup is rebuilt from the list. When no list comes back, the
                // lookup is emptied and PatientRevision is set to the current timestamp, so the
                // next incremental pass starts from now.
                if (PatientData == null)
                {
                    PatientData = localDataAccessPatient.GetPatients(frm_Main.SelectedOffice.OfficeID);
                
                    if (PatientData != null)
                    {
                        ResetPatientLookup(PatientData);
                    }
                    else
                    {
                        patientLookup = new Dictionary<string, clsPatientData>();

                        PatientRevision = AuditTrail.GetTimeStamp();
                    }

                }
                else
                {

                    Stopwatch sw = new Stopwatch();

                    sw.Start();
                    // Errors in the incremental refresh are logged and swallowed, so the lookup is
                    // still applied afterwards; errors anywhere else are logged and rethrown.
                    try
                    {
                        List<Tuple<string, DateTime>> patientRevisions = new List<Tuple<string, DateTime>>();
                        var auditTrailClient = new AuditTrail();

                        // Only updates from the last hour are read, so a refresh run at 14:00 UTC
                        // sees changes made from 13:00 UTC onwards.
                        var reloadRange = DateTime.UtcNow.AddHours(-1);
                        var auditTrailResults = auditTrailClient
                            .GetAuditTrails(
                                new List<string>() { Visit.OfficeID }, "", (int)AuditTrail.OperationTypeParameters.UPDATE, (int)AuditTrail.TableNameParameters.Patient,
                                reloadRange, DateTime.UtcNow);

                        foreach(var auditTrail in auditTrailResults)
                        {
                            // Each audit entry holds XML under PrimaryIds/table with one child per
                            // changed row, carrying its UID and RevisionDate. A row missing either
                            // element throws, which ends the refresh through the catch below.
                            foreach(var changedRow in auditTrail.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                            {
                                
                                var PatientUID = (changedRow as System.Xml.Linq.XElement).Element("UID").Value;
                                var RevisionDate = DataConversion.ToDateTime((changedRow as System.Xml.Linq.XElement)
                                        .Element("RevisionDate").Value);


                                patientRevisions.Add(new Tuple<string, DateTime>(PatientUID, RevisionDate));
                            }
                        }

                        //Delete changed rows from patientLookup
                        foreach (var changedPatient in patientRevisions)
                        {
                            if (currentOfficeUID != this.SelectedOffice?.OfficeID)
                            {
                                //office Change has been detected.
                                return;
                            }

                            // The lookup key is the trimmed UID, but removal also needs the stored
                            // PatientID to equal the untrimmed UID exactly.
                            var revItem = changedPatient.Item1.Trim();
                            if (patientLookup.ContainsKey(revItem))
                            {
                                var currentPatient = patientLookup[revItem];
                                if(currentPatient.PatientID == changedPatient.Item1)
                                {
                                    // Both revision times are cut to whole seconds, for example
                                    // 10:00:05.700 becomes 10:00:05, so a value that lost
                                    // precision on the way still counts as equal; only a newer
                                    // revision drops the entry, for GetNewPatients to read again.
                                    var changedRevision = changedPatient.Item2.AddTicks(-(changedPatient.Item2.Ticks % TimeSpan.TicksPerSecond));
                                    var currentRevision = currentPatient.RevisionDate.AddTicks(-(currentPatient.RevisionDate.Ticks % TimeSpan.TicksPerSecond));

                                    if(changedRevision > currentRevision)
                                    {
                                        patientLookup.Remove(revItem); 
                                    }
                                }
                            }
                        }

                        

                        //load new patients from server
                        var newPatients = localDataAccessPatient.GetNewPatients(frm_Main.SelectedOffice.OfficeID, PatientRevision);

                        if (newPatients != null)
                        {
                            //add new patients to the lookup
                            foreach (var row in newPatients)
                            {
                                //detect office change 
                                if (currentOfficeUID != this.SelectedOffice?.OfficeID)
                                {
                                    //office Change has been detected.
                                    return;
                                }
                    
                                AddToPatientLookup(row);
                                
                                if (row.RevisionDate > PatientRevision)
                                {
                                    PatientRevision = row.RevisionDate;
                                }
                            }
                        }

                        // PatientData now mirrors the lookup's values rather than any list
                        // returned by the server.
                        PatientData = patientLookup.Values.AsEnumerable();
                    }
                    catch(Exception ex)
                    {
                        frmError.logException(ex);
                    }
                    sw.Stop();

                    Console.WriteLine("Reload Patients: " + sw.ElapsedMilliseconds.ToString() + "ms");
                }

                #endregion


                //Call function to execute the rest of Method.
                GetPatientDataFromLookup(_IsLoading);
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                throw;
            }


           
        }

        /// <summary>
        /// Applies the patient ID typed in the control to the visit, under a lock on patientLookup.
        /// With patChanged set and the ID in the lookup, the visit gets a copy of that patient and
        /// the status Established. With patChanged set and no match, it gets a new patient with
        /// that ID, Unknown gender, revision 1 and the status New. Without patChanged, only the
        /// radio buttons are reconciled.
        /// </summary>
        public void GetPatientDataFromLookup(bool _IsLoading, bool patChanged = false)
        {           
            if (_IsLoading)
                return;
            String txtPatientIDText = this.PatientID;         

            String firstName = "";
            String lastName = "";
            Boolean isEstablishedPatient = false; 

            lock (patientLookup)
            {
                // The typed ID is trimmed before lookup, so surrounding spaces in the text box do
                // not hide a known patient.
                string lookupPatient = txtPatientIDText.Trim();
                if (patChanged && patientLookup.ContainsKey(lookupPatient))
                {
                    var patient = patientLookup[lookupPatient];
                    firstName = patient.FirstName;
                    lastName = patient.LastName;
                    DateTime DOB = DataConversion.ToDateTime(patient.DOB);

                    //setting new status on established patient
                    if (patChanged)
                    {
                        Visit.Status = "Established";
                    }

                    // This is read after Status is set and comes from the visit's own new-patient
                    // flag.
                    isEstablishedPatient = !(Visit.IsNewPatient);

                    Visit.PatientID = patient.PatientID;
                    Visit.Patient = new clsPatientData
                    {                        
                        PatientID = patient.PatientID,
                        FirstName = patient.FirstName,
                        LastName = patient.LastName,
                        Gender = patient.Gender,
                        DOB = patient.DOB,
                        OfficeID = patient.OfficeID,
                        Revision = patient.Revision,
                        RevisionDate = patient.RevisionDate,
                        isNewPatient = false
                    };

                }
                else
                {
                    if (patChanged)
                    {
                        firstName = "";
                        lastName = "";
                        isEstablishedPatient = false;
                        //newStatus
                        Visit.Status = "New";
                        Visit.PatientID = txtPatientIDText;
                        Visit.Patient = new clsPatientData
                        {                            
                            PatientID = txtPatientIDText,
                            FirstName = firstName,
                            LastName = lastName,
                            Gender = "Unknown",
                            DOB = null,
                            OfficeID = Visit.OfficeID,
                            Revision = 1,
                            RevisionDate = AuditTrail.GetTimeStamp(),
                            isNewPatient = true,
                        };
                    }
                    else
                    {
                        // Without a patient change, the current radio choice is taken as the
                        // established state, so the check below leaves the buttons alone.
                        isEstablishedPatient = !(this.rbtnNew.Checked);
                    }
                }

                //sets children patient information
                if (Visit.ParentVisit != null)
                {
                    Visit.ParentVisit.Status = Visit.Status;
                }

                if (Visit.ChildVisit != null)
                {
                    Visit.ChildVisit.Status = Visit.Status;
                }

                if (patChanged)
                {
                    SetPatientInformation(Visit.Patient);
                }


                // When the buttons disagree with the computed state, both are set, so exactly one
                // matches it.
                if (rbtnEstablished.Checked != isEstablishedPatient)
                {
                    rbtnNew.Checked = !isEstablishedPatient;
                    rbtnEstablished.Checked = isEstablishedPatient;
                }

            }
        }

        /// <summary>
        /// A loading flag shared by the whole control. The setter acts only on a change of value:
        /// going true pauses the main form's code calculator and going false resumes it. Repeated
        /// sets in either direction are therefore harmless, and pauses do not nest.
        /// </summary>
        private bool IsLoading
        {
            get
            {               
                return this._isLoading;
            }
            set
            {
                if (value != this._isLoading)
                {
                    this._isLoading = value;
                    if (value)
                    {
                        frm_Main.CodeCalculator?.Pause();
                    }
                    else
                    {
                        frm_Main.CodeCalculator?.Resume(false);
                    }
                }
            }
        }        

        /// <summary>
        /// Runs on every edit of the patient ID. The flag set here is true only while this handler
        /// runs. The handler applies the lookup with patChanged set, refreshes the save button from
        /// ValidateRequiredData, reports the change with the text's hash, and hands subscribers a
        /// patient built from the current fields.
        /// </summary>
        private void txtPatientID_TextChanged(object sender, EventArgs e)
        {
            this.patDataChangedFromID_TextChanged = true;
            // While IsLoading is true this call returns at once, so text set during a visit load
            // does not rebuild the visit's patient.
            GetPatientDataFromLookup(this.IsLoading, true);
            this.frm_Main.SetButtonEnableState(this.ValidateRequiredData());
            frm_Main.handleElementChange(null, "ctrlPatient.Patient", "Patient - Patient ID - " + this.txtPatientID.Text, 3, this.txtPatientID.Text.GetHashCode(), null, null, null, 2, null, false);

            // Need to reset save button on change.
            if (onPatientChange != null)
            {
                clsPatientData patData = new clsPatientData();
                patData.PatientID = this.txtPatientID.Text;
                patData.OfficeID = Visit.OfficeID;
                patData.FirstName = txtFirstName.Text;
                patData.LastName = txtLastName.Text;
                patData.Gender = Gender;
                //using yyyy-MM-dd format to mirror WPF binding format                
                patData.DOB = this.DOB.ToString("yyyy-MM-dd");

                //Preventing control resetting to prev value after tab refresh
                onPatientChange(patData, e);
            }
            this.patDataChangedFromID_TextChanged = false;

        }

        /// <summary>
        /// Returns false at the first missing requirement. The checks, in order, are: a patient ID,
        /// a selected service, a known patient for users without the permission, a reviewer that is
        /// both selected and has non-empty text, and a valid consult when the consult verification
        /// setting is on and the service is a child of 1300.
        /// </summary>
        public bool ValidateRequiredData()
        {
            if (this.txtPatientID.Text.Trim().Length <= 0)
            {
                return false;
            }
            if (this.lbxServiceType.SelectedNode == null)
            {
                return false;
            }
            // Users without this permission, the same one that unlocks the name, gender and DOB
            // fields, can pass only with a patient ID already in the lookup.
            if (!SelectedUser.HasPermission("c586d1a3787c4fdc9cd342ed6534f67b") && !patientLookup.ContainsKey(txtPatientID.Text.Trim()))
            {
                return false;
            }
            if (this.cboReviewer.SelectedItem == null)
            {
                return false;
            }
            //Fixing bug when selecting a reviewer that has been deleted
            if (cboReviewer.Text.Trim().Length <= 0)
            {
                return false;
            }

            if (MibemexVariables.GetData<bool>("IsRequireConsultVerification") && this.Service.isChildOf(1300) && !bool_IsConsultValid)
            {
                return false;
            }

            return true;
        }

        public void BindPatientControl()
        {
        }

        /// <summary>
        /// Puts the given user into the reviewer combo and the visit. The combo changes only when
        /// something is already selected and its UserID differs; the row with the matching UserID
        /// is then selected, or the selection is cleared if no row matches. The assignments go
        /// through Invoke so they run on the combo's UI thread, and Visit.SetUser runs in every
        /// case.
        /// </summary>
        public void  SelectUser(iLoginUser user)
        {
            var cbo = cboReviewer;
            //Don't change the user unless it's different from the current provider.
            if (cbo.SelectedItem != null && ((DataRowView)cbo.SelectedItem)["UserID"].ToString() != user.UserID)
            {
                var qry = (from DataRowView o in cbo.Items where o["UserID"].ToString() == user.UserID select (DataRowView)o);
                if (qry.Any())
                {
                    cbo.Invoke((MethodInvoker)(() => cbo.SelectedItem = qry.First()));
                }
                else
                {
                    cbo.Invoke((MethodInvoker)(() => cbo.SelectedItem = null));
                }

            }

            Visit.SetUser(user);
           
        }


        #endregion


        /// <summary>
        /// Builds the control on first load. The tab control is emptied before the question tabs
        /// are added, the resident binding handler is attached before residents load, and the
        /// reviewer is chosen with IsLoading on so the calculator stays paused. It then loads the
        /// full patient list, applies the editing permission, loads audit prep and starts a points
        /// run. It finishes with the patient tabs, DPI scaling and the decision controller's date.
        /// </summary>
        private void ctrlPatient_Load(object sender, EventArgs e)
        {

            frm_Main.onLock += frm_Main_onLock;

            SetTeachingPhysicanEnabled();

            bool isEditorEnabled = MibemexVariables.GetData<bool>("IsEditorEnabled");

            // OtherQuestionTabs and NodesDict are created here, before LoadOtherQuestionTabs and
            // LoadProvidedInfo fill them.
            this.OtherQuestionTabs = new List<QuestionTab>();

            this.dgrAuditPrep.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;

            NodesDict = new Dictionary<int, TreeNode>();

            this.xml_Patient = new clsPatientXML(this);
            this.xml_Patient.SetControls(this.Controls);

            this.tabcPatientTabs.TabPages.Clear();
            LoadOtherQuestionTabs();

            this.loadAttendingProviders();
            this.loadFeeSchedules();
            this.loadRequestingProviders();
            
            this.cboResident.DataBindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.DataBindings_CollectionChanged);
            this.loadResidents();
            this.loadUsers();
            this.loadPayors();
            this.LoadProvidedInfo();

            frm_Main.AddToChangedItems("ctrlPatient.AuditedDocument", "");

            rbtnFacility.Checked = Visit.RVUFacility;
            rbtnNonFacility.Checked = !Visit.RVUFacility;

            IsLoading = true;
            //Restore sensible behavior for setting reviewer at login time
            SelectUser(SelectedUser);
            IsLoading = false;

            Mibemex.DataAccess.Office.Patient.Patient localDataAccessPatient = new Mibemex.DataAccess.Office.Patient.Patient();
            // Unlike the office-change path, a null result here leaves patientLookup and
            // PatientRevision as they were.
            PatientData = localDataAccessPatient.GetPatients(Visit.OfficeID);

            if (PatientData != null)
            {
                ResetPatientLookup(PatientData);
            }

            dtpDOB.Value = null;

            var allowedToEditPatientData = frm_Main.SelectedUser.HasPermission("c586d1a3787c4fdc9cd342ed6534f67b");
            this.Gender = "Unknown";


            this.txtLastName.Enabled = allowedToEditPatientData;
            this.txtFirstName.Enabled = allowedToEditPatientData;
            this.rbtnFemale.Enabled = allowedToEditPatientData;
            this.rbtnMale.Enabled = allowedToEditPatientData;
            this.rbtnOther.Enabled = allowedToEditPatientData;
            this.rbtnUnknown.Enabled = allowedToEditPatientData;
            this.dtpDOB.Enabled = allowedToEditPatientData;

            // The calculator's visit date comes from the picker as it stands at load time.
            this.CodeCalculator.VisitDate = dtpVisitDate.Value;

            this.bttnAttachDocumentation.Enabled = isEditorEnabled;
                                   

            LoadVisitAuditPrep();            
            RunApplyPointsAsync(false, true);

            // The shared-visit box is offered only for visits in or after the same year threshold
            // that HandleVisitChanged applies to the shared flag.
            if (Visit.VisitDate.Year < 2022)
            {
                cbxSharedVisit.Visible = false;
            }
            else
            {
                cbxSharedVisit.Visible = true;
            }

            SetPatientTabs();
            tabcPatientTabs.AdjustDPI();
            this.frm_Main.DecisionController.SetDate(dtpVisitDate.Value);
        }

        /// <summary>
        /// Shows the teaching physician box only for the two product IDs checked here. Without a
        /// stored ProductID, the box's visibility is left as it was.
        /// </summary>
        public void SetTeachingPhysicanEnabled()
        {
            if (MibemexVariables.DataExists("ProductID")){
                string data = MibemexVariables.GetData<string>("ProductID");
                cbxTeachingPhysician.Visible = (data == "3" || data == "4");
            }
            
        }

        /// <summary>
        /// Re-raises the main form's lock event to this control's own subscribers, passing the
        /// original sender through.
        /// </summary>
        private void frm_Main_onLock(object sender, EventArgs e)
        {
            if (this.onLock != null)
                this.onLock(sender, e);
        }

        /// <summary>
        /// Re-applies the current SelectedUser's patient-editing permission to the same fields that
        /// are set on load.
        /// </summary>
        private void handleUserChanged(iLoginUser data)
        {
            var allowedToEditPatientData = SelectedUser.HasPermission("c586d1a3787c4fdc9cd342ed6534f67b");
            this.txtLastName.Enabled = allowedToEditPatientData;
            this.txtFirstName.Enabled = allowedToEditPatientData;
            this.rbtnMale.Enabled = allowedToEditPatientData;
            this.rbtnFemale.Enabled = allowedToEditPatientData;
            this.rbtnOther.Enabled = allowedToEditPatientData;
            this.rbtnUnknown.Enabled = allowedToEditPatientData;
            this.dtpDOB.Enabled = allowedToEditPatientData;
        }

        /// <summary>
        /// Reloads every office-specific list and the patient cache after an office change.
        /// isOfficeChange stays true for the whole reload, so ReloadServiceTypes selects the first
        /// service even while the main form reports that it is loading. A null patient list empties
        /// the lookup and restarts PatientRevision at the current timestamp. The reviewer is then
        /// chosen again from the new office's users, and points are recalculated.
        /// </summary>
        private void handleOfficeChanged()
        {
            isOfficeChange = true;
            this.loadAttendingProviders();
            this.loadFeeSchedules();
            this.loadRequestingProviders();
            this.cboResident.DataBindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.DataBindings_CollectionChanged);
            this.loadResidents();
            this.loadUsers();
            this.loadPayors();
            this.LoadVisitAuditPrep();
            this.LoadProvidedInfo();
            Mibemex.DataAccess.Office.Patient.Patient localDataAccessPatient = new Mibemex.DataAccess.Office.Patient.Patient();
            PatientData = localDataAccessPatient.GetPatients(frm_Main.SelectedOffice.OfficeID);

            if (PatientData != null)
            {
                ResetPatientLookup(PatientData);
            }
            else
            {
                patientLookup = new Dictionary<string, clsPatientData>();

                PatientRevision = AuditTrail.GetTimeStamp();
            }


            dtpDOB.Value = null;

            //Fixes the bug where flipping between offices did not update the current provider
            this.SelectUser(frm_Main.SelectedUser);
            RunApplyPointsAsync(false, true);
            isOfficeChange = false;
        }

        /// <summary>
        /// The picker's date is stored in the shared variables before the service tree is rebuilt.
        /// </summary>
        public void LoadProvidedInfo()
        {
            MibemexVariables.SetData<DateTime>("VisitDate", dtpVisitDate.Value);
            ReloadServiceTypes();
        }

        /// <summary>
        /// Rebuilds the service type tree and NodesDict from scratch. Drawing is suspended around
        /// the rebuild, and the nodes are added through Invoke on the tree's UI thread. The finally
        /// block always resumes drawing and enables the tree only when it has nodes and the control
        /// is not a report viewer.
        /// </summary>
        public void ReloadServiceTypes()
        {            
            bool enabled = false;
            this.lbxServiceType.SuspendLayout();
            this.lbxServiceType.BeginUpdate();

            try
            {
                TreeView tree = lbxServiceType;

                TreeNode selected = tree.SelectedNode;
                tree.Nodes.Clear();

                NodesDict.Clear();

                bool orderAlphaServices = frm_Main.Preferences.OrderServicesAlphabetically;

                TreeNode[] serviceNodes = LoadServiceTypes(tree, 1, -1, orderAlphaServices);

                tree.Invoke((MethodInvoker)(() =>
                {
                    tree.Nodes.AddRange(serviceNodes);

                }));



                // Reselects the old node object only while it is still in the tree (never after the
                // clear above), so the first node is chosen.
                tree.SelectedNode = selected?.TreeView == tree ? selected : null;

                // When nodes exist, the first one is selected unless the main form is loading
                // outside an office change, the no-service message is hidden and the tree is
                // enabled. With no nodes, the message is shown and the tree stays disabled.
                if (tree.SelectedNode == null)
                {
                    if (tree.Nodes.Count > 0)
                    {
                        if (!this.frm_Main.isLoading || isOfficeChange)
                        {
                            tree.SelectedNode = tree.Nodes[0];
                        }

                        SetNoServiceMessage(false);
                        enabled = true;
                    }
                    else
                    {
                        SetNoServiceMessage(true);
                        enabled = false;
                    }
                }

            }
            catch
            {
                throw;
            }

            finally
            {
                this.lbxServiceType.EndUpdate();
                this.lbxServiceType.ResumeLayout();
                this.lbxServiceType.Enabled = enabled && !this.isReportViewer;
            }




        }

        /// <summary>
        /// Builds service nodes through clsPatientXML, which also receives NodesDict so it can
        /// index the nodes by service type ID. A serviceYear of -1 means the year of VisitDate, so
        /// a visit in year Y lists the services for year Y.
        /// </summary>
        public TreeNode[] LoadServiceTypes(TreeView _ServiceTypeListBox,
                                                    int level, int parent = -1, bool ShouldOrderAlphabetically = false, int serviceYear = -1)
        {
            if (serviceYear == -1)
            {
                serviceYear = VisitDate.Year;
            }


            return clsPatientXML.LoadServiceTypes(
                _ServiceTypeListBox, level, parent, ShouldOrderAlphabetically, serviceYear, NodesDict);


        }

        /// <summary>
        /// Answers the automatic teaching physician question from the code shown on the main form.
        /// It does nothing while loading, when the teaching box is unticked, when there is no
        /// visit, or when the visit's year is before TeachingChangeDate's year. The first five
        /// characters of the code label are checked against an allowed-code list, so a label such
        /// as "ABCDE-25" is tested as "ABCDE".
        /// </summary>
        public void SetTeachingPhysicianCodeQuestion()
        {
            if (!IsLoading && cbxTeachingPhysician.Checked && Visit != null )
            {
                if (Visit.VisitDate.Year >= TeachingChangeDate.Year)
                {
                    string destinationText = frm_Main.lblCPTCode.Text;

                    TabPage geAlertQuestionTab;
                    if (OtherQuestionTabLookup.TryGetValue((int)enumOtherQuestions.TeachingPhysician, out geAlertQuestionTab))
                    {
                        var QT = geAlertQuestionTab as QuestionTab;
                        if (QT != null)
                        {

                            bool b;

                            // A label that is empty or shorter than five characters answers false
                            // without consulting either list.
                            if (String.IsNullOrEmpty(destinationText) || destinationText.Length < 5)
                            {
                                b = false;
                            }
                            else
                            {
                                destinationText = destinationText.Substring(0, 5);

                                
                                var Q4 = QT.GetQuestionControl(TP_AUTO_QUESTION_NUMBER);
                                // The second list is used only when the automatic question's text
                                // contains that code string; otherwise the default list applies.
                                if (Q4 != null && Q4.Question.Contains("99215"))//Verify 99215
                                {
                                    b = GE_Allowed_Codes_Corona.Contains(destinationText);
                                }
                                else
                                {
                                    b = GE_Allowed_Codes.Contains(destinationText);
                                }
                            
                            
                            }

                            // The answer is always set, true or false, and never left null.
                            QT.SetAnswer(TP_AUTO_QUESTION_NUMBER, (bool?)b);
                        }
                    }

                    
                    

                }
            }


            


        }


        //Properties
        Dictionary<int, TabPage> OtherQuestionTabLookup { get => frm_Main.OtherQuestionTabLookup; set => frm_Main.OtherQuestionTabLookup = value; }
        /// <summary>
        /// Like the tab lookup above it, this forwards to the main form. The question data belongs
        /// to the main form's code calculator, so validators added here are shared with it.
        /// </summary>
        public clsQuestionData QuestionData { get => frm_Main.CodeCalculator.Questions; }

        //Functions        
        private void LoadOtherQuestionTabs()
        {
            // Builds the question tabs and registers them in alphabetical order of their text.
            // Each tab's validator joins the calculator's question data and the tab is shown. Its
            // type ID is mapped to its text, with the first tab of a type kept, and the shared tab
            // lookup gets an entry.
            var tabs = QuestionTab.MakeQuestionTabs(this.frm_Main, this.tabcPatientTabs);

            var orderedTabs = tabs.OrderBy(o => o.Text);

            foreach (var tab in orderedTabs)
            {
                //Question Validation of local question 
                QuestionData.Add(tab.Validator);
                this.tabcPatientTabs.TabPages.Add(tab);
                if (!otherQuestionType.ContainsKey(tab.QuestionTypeID))
                    otherQuestionType.Add(tab.QuestionTypeID, tab.Text);

                // Dictionary.Add throws when the key already exists, so each question type ID may
                // appear on only one tab, and the shared lookup must not already hold it.
                OtherQuestionTabLookup.Add(tab.QuestionTypeID, tab);

                OtherQuestionTabs.Add(tab);
            }

            // Special questions are set up only after every tab has been registered.
            SetUpSpecialQuestions();
        }





    }
}
