/*
 * Sends visit data from one office to another by rewriting risk-element XML and audited documents
 * so the IDs they carry point at records in the receiving office, creating copies there when
 * nothing matches. HandleDocumentSend either reuses the receiving office's audited document for
 * the same visit and name, or copies the parent and audited document with fresh GUIDs.
 * UpdateDocumentPoints then rewrites annotation links through dictSentRisks and
 * dictSentNoteMacros, keyed "id+sending+receiving". Those maps persist across calls, so a repeated
 * source ID maps to the same receiving record. The file also holds the out-of-memory shutdown
 * path, the summary text box handlers, grid-layout save suspension and disposal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Xml.Linq;
using System.Data.Common;
using Mibemex;
using Mibemex.Business;
using Mibemex.Business.Visit_Summary;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.DataAccess;
using Mibemex.Dialog;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mibemex.DataAccess.Office.Pages;
using System.Web;
using System.Data.Entity.Core;
using static Infragistics.Shared.WinControlHelperBase;

namespace Cydario.Visit_Summaries
{
    public partial class frmVisitSummaries : System.Windows.Forms.Form, iReportable, Mibemex.UIControls.iLockable
    {

        #region mem stuff

        /// <summary>
        /// Risk is gzipped XML of a table element holding row elements. A row is remapped when its
        /// RiskElementID is not an integer key of frm_Main.ProvidedRiskElements: first from
        /// dictSentRisks, else to the receiving office's element with the same RiskDescription,
        /// else to a new copy created there. UpdatedRisks gets the re-gzipped XML only if some row
        /// changed; otherwise it is a null SqlBinary, including when Risk is null.
        /// </summary>
        private void HandleRiskElementSend(byte[] Risk, string sendingOfficeID, string receivingOfficeID, out SqlBinary UpdatedRisks)
        {
            RiskElements riskElementsDA = new RiskElements();

            if (Risk != null)
            {
                bool updated = false;

                XDocument fragment = XDocument.Parse(DataConversion.GZipToString(Risk));

                foreach (XElement riskElement in fragment.Element("table").Elements("row"))
                {
                    string riskElementID = riskElement.Attribute("RiskElementID").Value;

                    int testInt = -1;

                    // Integer IDs found in ProvidedRiskElements are shared across offices and stay
                    // as they are; a non-numeric ID or an unknown integer falls through to
                    // remapping.
                    if (!int.TryParse(riskElementID, out testInt) || !frm_Main.ProvidedRiskElements.ContainsKey(testInt))
                    {
                        // A hit means an earlier row or call already mapped this ID for the same
                        // office pair, so it reuses that receiving element instead of looking up
                        // or creating another.
                        if (dictSentRisks.ContainsKey(riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID))
                        {
                            riskElement.Attribute("RiskElementID").Value = dictSentRisks[riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID];
                            updated = true;
                        }
                        else
                        {
                            var returnedRE = riskElementsDA.GetRiskElementByID(riskElementID) as clsRiskElementsData;
                            // If the source element can't be found, the row keeps its old ID and
                            // nothing is cached.
                            if (returnedRE != null)
                            {
                                // Matching is by description alone; e.g. a source element
                                // described "Fall risk" maps to the receiving office's "Fall risk"
                                // element whatever its category or level.
                                var matchingRE = riskElementsDA.GetRiskElement(receivingOfficeID, returnedRE.RiskDescription) as clsRiskElementsData;
                                if (matchingRE != null)
                                {
                                    riskElement.Attribute("RiskElementID").Value = matchingRE.RiskElementID;
                                    dictSentRisks[riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID] = matchingRE.RiskElementID;
                                    updated = true;
                                }
                                else
                                {
                                    // With no match, the element is copied into the receiving
                                    // office under a new GUID in format "N" (32 hex digits, no
                                    // dashes), carrying over description, archive flag, category,
                                    // level and revision.
                                    clsRiskElementsData newRE = new clsRiskElementsData();
                                    newRE.RiskElementID = Guid.NewGuid().ToString("N");
                                    newRE.OfficeID = receivingOfficeID;
                                    newRE.RiskDescription = returnedRE.RiskDescription;
                                    newRE.Archive = returnedRE.Archive;
                                    newRE.RiskCategoryID = returnedRE.RiskCategoryID;
                                    newRE.RiskLevelID = returnedRE.RiskLevelID;
                                    newRE.Revision = returnedRE.Revision;
                                    newRE.RevisionDate = returnedRE.RevisionDate;
                                    riskElementsDA.AddRiskElements(newRE);
                                    //store new RE GUID, update risk element to reference new RE
                                    riskElement.Attribute("RiskElementID").Value = newRE.RiskElementID;
                                    dictSentRisks[riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID] = newRE.RiskElementID;
                                    updated = true;
                                }
                            }
                        }
                    }
                }

                // The blob is rebuilt only when an ID changed, so a null result tells the caller
                // there is nothing to write.
                if (updated)
                {
                    Risk = DataConversion.StringToGZip(fragment.ToString());
                    UpdatedRisks = (SqlBinary)Risk;
                }
                else
                {
                    UpdatedRisks = (SqlBinary)(byte[])null;
                }
            }
            else
            {
                UpdatedRisks = (SqlBinary)(byte[])null;
            }
        }

        /// <summary>
        /// Resolves the visit's audited document, taking it from VisitMasterObject or else loading
        /// it by sourceDocID, and stores it on visit.AuditedDocument. Returns the other overload's
        /// result, or an empty string when there is no audited document.
        /// </summary>
        private string HandleDocumentSend(VisitSummariesObjects visit, string sourceDocID, string receivingOfficeID, string sendingOfficeID, string sourceSecondaryID)
        {
            if (visit.VisitMasterObject != null)
            {
                visit.AuditedDocument = visit.VisitMasterObject.AuditedDocument;
            }
            else
            {
                // cls_Documents is created on first need and then reused by later calls.
                if (cls_Documents == null)
                {
                    cls_Documents = new Document();
                }
                visit.AuditedDocument = cls_Documents.getDocument(sourceDocID);
            }
            if (visit.AuditedDocument == null)
            {
                return "";
            }
            else
            {
                return HandleDocumentSend((Mibemex.DataAccess.Office.Document.clsDocumentsData)visit.AuditedDocument, receivingOfficeID, sendingOfficeID, sourceSecondaryID);
            }
        }

        /// <summary>
        /// Places sourceDoc in the receiving office and returns the DocumentID it ends up with
        /// there. If the receiving office has a visit master for the same VisitID whose audited
        /// document has the same name, that document's IDs are kept and UseSource decides whose
        /// content wins. Otherwise the parent and the audited document are copied with new IDs.
        /// sourceDoc itself is modified along the way.
        /// </summary>
        private string HandleDocumentSend(clsDocumentsData sourceDoc, string receivingOfficeID, string sendingOfficeID, string sourceSecondaryID)
        {
            string errorOfficeParentDocID = "";
            VisitMaster visitMasterDA = new VisitMaster();
            Document docDA = new Document();
            bool docNotFound = false;
            bool keepReceiving = false;

            clsVisitMasterData receivingPair = visitMasterDA.GetVisitMaster(sourceDoc.VisitID, receivingOfficeID);

            if (receivingPair != null)
            {
                if (receivingPair.AuditedDocument != null)
                {
                    if (receivingPair.AuditedDocument.DocumentName == sourceDoc.DocumentName)
                    {
                        var receivingDoc = receivingPair.AuditedDocument;
                        // Stays null when both references are the same object; null is then
                        // treated as keeping the receiving document.
                        bool? useSourceDoc = null;

                        sourceDoc.OfficeID = receivingOfficeID;
                        if (sourceDoc != receivingDoc)
                        {
                            useSourceDoc = UseSource(sourceDoc.Revision, sourceDoc.RevisionDate, receivingDoc.Revision, receivingDoc.RevisionDate);
                        }
                        if (!useSourceDoc.HasValue)
                        {
                            useSourceDoc = false;
                        }
                        // When UseSource returned false or wasn't called, only the receiving IDs
                        // are adopted, nothing is written, and the point remap at the end is
                        // skipped.
                        if (!useSourceDoc.Value)
                        {
                            sourceDoc.DocumentID = receivingDoc.DocumentID; //keep the receiving doc-guid
                            sourceDoc.DocumentSecondaryID = receivingDoc.DocumentSecondaryID;
                            sourceDoc.OfficeID = receivingDoc.OfficeID;
                            keepReceiving = true;
                        }
                        else
                        {
                            sourceDoc.DocumentID = receivingDoc.DocumentID; //keep the receiving doc-guid and then update it on the server
                            sourceDoc.DocumentSecondaryID = receivingDoc.DocumentSecondaryID;
                            sourceDoc.OfficeID = receivingOfficeID;
                            docDA.UpdateDocument(sourceDoc);
                        }
                        errorOfficeParentDocID = receivingDoc.DocumentID;
                    }
                    else
                    {
                        // A different document name replaces the receiving visit's audited
                        // document: it is deleted, and a fresh copy is made below.
                        docNotFound = true;
                        docDA.DeleteAuditedDocument(receivingPair.AuditedDocumentID);
                    }
                }
                else
                {
                    docNotFound = true;
                }
                
            }
            else
            {
                docNotFound = true;
            }

            // The clone is taken after the receiving IDs were adopted, so in the update path it
            // carries the receiving DocumentID and the point remap saves onto that document.
            clsDocumentsData sourceDoc_clone = sourceDoc.Clone();
            
            if (docNotFound)
            {
                clsPages pageDA = new clsPages();

                //copy parent doc to new office
                clsDocumentsData docParent = docDA.getDocument(sourceDoc.DocumentParentID, sendingOfficeID)?.Clone();

                // A missing parent aborts the send for this visit with an ObjectNotFoundException
                // whose message names sourceSecondaryID.
                if (docParent != null)
                {
                    // The key is the parent GUID plus the sending and receiving office IDs, so a parent shared by
                    // several visits is copied only once per receiving office per send. Item1 holds the new GUID.
                    string key = docParent.DocumentID + docParent.OfficeID + receivingOfficeID; //looking for the parent document GUID and Office IDs
                    // Reusing the stored GUID points this audited document at the parent copy
                    // already added, without adding the parent again.
                    if (officeToOfficeParentDocID.ContainsKey(key))
                    {
                        docParent.DocumentID = officeToOfficeParentDocID[key].Item1;
                        docParent.OfficeID = receivingOfficeID;
                    }
                    else
                    {
                        docParent.DocumentID = Guid.NewGuid().ToString("N"); //assign new ParentDoc GUID
                        officeToOfficeParentDocID[key] = new Tuple<String,String>(docParent.DocumentID, receivingOfficeID);
                        docParent.OfficeID = receivingOfficeID;
                        // Each page of a new parent copy gets fresh page and image IDs, and the
                        // image object's ID is set equal to the page's new ImageID.
                        foreach (clsPagesData page in docParent.Pages)
                        {
                            page.DocumentID = docParent.DocumentID;
                            page.PageID = Guid.NewGuid().ToString("N");
                            page.ImageID = Guid.NewGuid().ToString("N");
                            page.Image.ImageID = page.ImageID;
                        }
                        docDA.AddDocument(docParent);
                    }
                }
                else
                {
                    throw new ObjectNotFoundException("Visit " + sourceSecondaryID + " contains an audited document that does not have an associated parent document. This visit failed to send.");
                }



                //now copy the audited document to the new parent
                    sourceDoc_clone.DocumentID = Guid.NewGuid().ToString("N"); //generate new DocID for the foreign office
                    sourceDoc_clone.DocumentParentID = docParent.DocumentID;
                    sourceDoc_clone.OfficeID = receivingOfficeID;
                    // Pages are walked in PageNumber order. Each page gets a new GUID and the
                    // copy's DocumentID, and each of its points gets a new GUID plus the page's
                    // new document and page IDs.
                    foreach (clsPagesData page in sourceDoc_clone.Pages.OrderBy((clsPagesData a) => a.PageNumber))
                    {
                        page.DocumentID = sourceDoc_clone.DocumentID;
                        page.PageID = Guid.NewGuid().ToString("N");
                        foreach (clsPointsData po in page.Points)
                        {
                            po.DocumentID = page.DocumentID;
                            po.PageID = page.PageID;
                            po.PointID = Guid.NewGuid().ToString("N");
                        }
                    }
                    docDA.AddDocument(sourceDoc_clone);

                // Returned to the caller as this audited document's ID in the receiving office, as
                // in the reuse path.
                errorOfficeParentDocID = sourceDoc_clone.DocumentID;
            }
            // This runs unless the receiving copy was kept as is, so annotation links are remapped
            // whether the document was updated from the source or newly copied.
            if (!keepReceiving)
            {
                UpdateDocumentPoints(sourceDoc_clone, sendingOfficeID, receivingOfficeID);
            }

            return errorOfficeParentDocID;
        }

        /// <summary>
        /// Rewrites the link held in each point's OtherGUID so it names a receiving-office record,
        /// and saves the document once if anything changed. Note macros map the whole OtherGUID
        /// through dictSentNoteMacros. Risk links map only the part after the first '+' through
        /// dictSentRisks. A link changes only if its map already holds the key, so the risks for
        /// this office pair must pass through HandleRiskElementSend before this runs.
        /// </summary>
        private void UpdateDocumentPoints(clsDocumentsData doc, string sendingOfficeID, string receivingOfficeID)
        {
            bool dirty = false;
            foreach (clsPagesData page in doc.Pages)
            {
                foreach (clsPointsData point in page.Points)
                {
                    if (point.ElementTypeID == (int)Mibemex.DataAccess.Office.Points.elementType.noteMacro)
                    {
                        if (dictSentNoteMacros.ContainsKey(point.OtherGUID + "+" + sendingOfficeID + "+" + receivingOfficeID))
                        {
                            point.OtherGUID = dictSentNoteMacros[point.OtherGUID + "+" + sendingOfficeID + "+" + receivingOfficeID];
                            dirty = true;
                        }
                    }
                    else if (point.ElementTypeID == (int)Mibemex.DataAccess.Office.Points.elementType.ReviewComment && point.ElementCategoryID == 6 && point.ElementID == -1 && point.OtherGUID.Contains('+'))//RISK element link
                    {
                        // Example: OtherGUID "A+R1", with dictSentRisks["R1+S+T"] = "R9" for
                        // sending office S and receiving office T, becomes "A+R9". A value like
                        // "+R1" splits into one part and is left alone.
                        string[] links = point.OtherGUID.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                        if (links.Count() > 1)
                        {
                            string riskElementID = links[1];
                            if (dictSentRisks.ContainsKey(riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID))
                            {
                                point.OtherGUID = links[0] + "+" + dictSentRisks[riskElementID + "+" + sendingOfficeID + "+" + receivingOfficeID];
                                dirty = true;
                            }
                        }
                    }
                }
            }

            if (dirty)
            {
                new Document().UpdateDocument(doc);
            }
        }

        #endregion

        private void grdVisits_RowUnshared(object sender, DataGridViewRowEventArgs e)
        {
        }
        /// <summary>
        /// Out-of-memory path: releases the loading image (ignoring any failure), logs the
        /// exception and tells the user. It then sets the loading, clearing and abort flags before
        /// FailAndExit ends the process.
        /// </summary>
        private void HandleMemoryException(object sender, Exception ex)
        {
            try
            {
                clsLoadingImage.Nuke();
            }
            catch
            {

            }
            // Collecting before logging and showing the message gives those steps memory to work
            // with.
            GC.Collect();

            frmError.logException(ex);
            MessageBox.Show(this, "Mibemex has run out of memory.\nPlease restart Mibemex.", "Out of Memory", MessageBoxButtons.OK);
            if (cls_VisitSummary != null)
            {
                cls_VisitSummary.isloading = true;
            }
            bool_IsLoading = true;
            isClearing = true;
            frm_Main.aborting = true;
            FailAndExit();

        }

        /// <summary>
        /// Logs the user out when one is selected, ignoring any error, then ends the process with
        /// Environment.FailFast. FailFast terminates at once without running finally blocks or
        /// finalizers. In a 32-bit process the message suggests the 64-bit build.
        /// </summary>
        private void FailAndExit()
        {
            try
            {
                if (SelectedUser != null)
                {
                    Mibemex.DataAccess.Office.User.Users usersDA = new Mibemex.DataAccess.Office.User.Users();
                    frm_Main.loginManager.LogOut();
                }
            }
            catch
            {
            }

            if (!Environment.Is64BitProcess)
            {
                Environment.FailFast("Mibemex has run out of memory. If this error continues to occur, consider using the 64-bit version of Mibemex if possible.");
            }
            else
            {
                Environment.FailFast("Mibemex has run out of memory. This can happen when querying large amounts of data or if the application hasn't been restarted in a while.");
            }
        }

        /// <summary>
        /// Mirrors the box's text into its tooltip, so text too long for the box can be read by
        /// hovering.
        /// </summary>
        private void txtSummary_TextChanged(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;

            toolTip1.SetToolTip(ctrl, ctrl.Text);
        }

        #region Resize Summary Boxes
        /// <summary>
        /// Clears the selection and hides the caret after a click, so the box shows neither after
        /// the user clicks into it.
        /// </summary>
        void txtSummary_MouseUp(object sender, MouseEventArgs e)
        {
                TextBox t = (TextBox)sender;
                t.SelectionLength = 0;

                HideCaret(t.Handle);
        }

        #endregion
        
        /// <summary>
        /// Pairs with ResumeGridSave: remembers the current isloading value in GridSaveStatus and
        /// forces isloading on. A second call before resuming overwrites the remembered value with
        /// true.
        /// </summary>
        public void SuspendGridSave()
        {
            GridSaveStatus = cls_VisitSummary.isloading;
            cls_VisitSummary.isloading = true;
        }
        /// <summary>
        /// With DoSave, clears isloading so SaveGridLayout(false) runs with it off. In every case
        /// it then restores the value saved by SuspendGridSave, even if the save throws. Without a
        /// prior suspend GridSaveStatus is null, and isloading ends up false.
        /// </summary>
        public void ResumeGridSave(bool DoSave = false)
        {
            try
            {
                if (DoSave)
                {
                    cls_VisitSummary.isloading = false;
                    cls_VisitSummary.SaveGridLayout(false);
                }
            }
            finally
            {
                cls_VisitSummary.isloading = GridSaveStatus.GetValueOrDefault();
                GridSaveStatus = null;
            }
        }

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose call, not on the finalizer
        /// path, then lets the base form release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
