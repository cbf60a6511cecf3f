/*
 * Handles the patient control's responses to changes in the reviewer, payor, fee schedule and
 * place-of-service selections. Each choice is written into the current Visit and reported to the
 * main form through handleElementChange. Picking a different reviewer opens a login dialog. On
 * success it updates the main form's user, the visit's user and the stored login, and starts a
 * background user reload; on cancel it puts the combo back on the previous choice. IsLoading is
 * raised around every programmatic change of the reviewer combo so its own handler ignores those
 * changes.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        #region Visit Data Display Updates

        /// <summary>
        /// Relies on cboReviewer.Tag holding a map from user ID to that user's row in the combo,
        /// which every lookup below indexes.
        /// </summary>
        private void cboReviewer_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips events raised while the main form or this control is loading, and events
                // with no real user value.
                if (!frm_Main.isLoading && !IsLoading && cboReviewer.SelectedValue != null && !(cboReviewer.SelectedValue is DBNull))
                {
                    // The dictionary indexer throws if the current user has no row in the map; the
                    // catch below logs that and clears IsLoading.
                    DataRowView prevUser = ((Dictionary<string, DataRowView>)cboReviewer.Tag)[frm_Main.SelectedUser.UserID];

                    // Index 0 is treated as a non-user entry: choosing it goes to the else branch
                    // below, which reselects the current user's row.
                    if (((iLoginUser)cboReviewer.SelectedValue).UserID != Visit.GeneralUserID && cboReviewer.SelectedIndex > 0)
                    {
                        string userID = null;
                        // Only a Mibemex user is passed as the login override; any other user
                        // leaves userID null for the login dialog.
                        if (((iLoginUser)cboReviewer.SelectedValue).IsMibemexUser)
                            userID = ((iLoginUser)cboReviewer.SelectedValue).UserID;
                        iLoginUser prevIntUser = SelectedUser;
                        using (Cydario.User_Login.frmUserLogin login = new Cydario.User_Login.frmUserLogin(frm_Main, false, userID, frm_Main.SelectedUser, SelectedOffice, this))
                        {
                            // Unlock is subscribed only while the dialog is open; the removal
                            // further down works because delegates with the same target and method
                            // compare equal.
                            login.onUnlock += new EventHandler(Unlock);
                            if (login.ShowDialog(frm_Main) == DialogResult.OK)
                            {

                                // Set before any changes so that assigning SelectedItem below does
                                // not re-enter this handler.
                                IsLoading = true;
                                frm_Main.SelectedUser = login.LoggedInUser;
                               
                                // The visit gets the user picked in the combo, not
                                // login.LoggedInUser.
                                Visit.SetUser((iLoginUser)cboReviewer.SelectedValue);
                              
                                frm_Main.loginManager.SetLogin(frm_Main.SelectedUser, frm_Main.SelectedOffice.OfficeID);
                                // If a reload is already running, no second one is queued.
                                if (!bwUserReload.IsBusy)
                                    bwUserReload.RunWorkerAsync();
                                // Reused so the reselection below lands on the row of the user who
                                // actually logged in.
                                userID = frm_Main.SelectedUser.UserID;

                                // When a non-Mibemex user is replaced by a Mibemex user, the
                                // non-Mibemex user's row is dropped from both the user table and
                                // the tag map so the list does not keep it.
                                if (!prevIntUser.IsMibemexUser && SelectedUser.IsMibemexUser)
                                {
                                    Dictionary<string, DataRowView> tagData = (Dictionary<string, DataRowView>)cboReviewer.Tag;
                                    DataRowView prevExtRow;
                                    if (tagData.TryGetValue(prevIntUser.UserID, out prevExtRow))
                                    {
                                        dt_Users.Rows.Remove(prevExtRow.Row);
                                        tagData.Remove(prevIntUser.UserID);
                                        prevIntUser = null;
                                    }
                                }

                                cboReviewer.SelectedItem = ((Dictionary<string, DataRowView>)cboReviewer.Tag)[userID];
                                IsLoading = false;
                            }
                            else
                            {
                                // On cancel, falls back to the first item when the previous user
                                // had no row; otherwise it restores that row.
                                if (prevUser == null)
                                {
                                    IsLoading = true;
                                    cboReviewer.SelectedItem = cboReviewer.Items[0];
                                    IsLoading = false;
                                }
                                else
                                {
                                    IsLoading = true;
                                    cboReviewer.SelectedItem = prevUser;
                                    IsLoading = false;
                                }
                            }
                            login.onUnlock -= new EventHandler(Unlock);
                        }
                    }
                    else if (cboReviewer.SelectedIndex == 0)
                    {
                        IsLoading = true;
                        cboReviewer.SelectedItem = ((Dictionary<string, DataRowView>)cboReviewer.Tag)[frm_Main.SelectedUser.UserID];
                        IsLoading = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing IsLoading here keeps a failure part-way through from leaving this
                // handler suppressed.
                frmError.logException(ex);
                IsLoading = false;
            }
            finally
            {
                // Runs on every path, including the skipped ones, so the main form's button state
                // always reflects the current required data.
                frm_Main.SetButtonEnableState(ValidateRequiredData());
            }
        }

        /// <summary>
        /// Covers three cases: no selected item, a row whose value is DBNull (either the "new"
        /// management entry or an empty entry), or a real payor object.
        /// </summary>
        private void cboPayor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A locked control writes nothing to the visit and reports nothing.
            if (Locked) return;
            if (cboPayor.SelectedItem == null)
            {
                System.Console.WriteLine("Null");
                Visit.Payor = null;
                Visit.PayorID = "";
                frm_Main.handleElementChange(cboPayor, "ctrlPatient.Payor", "Payor", Convert.ToInt32(Mibemex.clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
            }
            else
            {
                if (cboPayor.SelectedValue is DBNull)
                {
                    System.Console.WriteLine("DBNull");
                    Visit.Payor = null;
                    Visit.PayorID = "";
                    // The "new" management entry opens the payor management screen instead of
                    // reporting a change.
                    if ((string)((DataRowView)cboPayor.SelectedItem)["PayorID"] == NEW_MANAGEMENT_ITEM_ID)
                    {
                        ShowManagement("Payor", true);
                    }
                    else
                    {
                        frm_Main.handleElementChange(cboPayor, "ctrlPatient.Payor", "Payor", Convert.ToInt32(Mibemex.clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
                    }
                }
                else
                {
                    System.Console.WriteLine("OldPayorID: {0}", Visit.PayorID);
                    Visit.Payor = (Mibemex.DataAccess.Office.Payors.clsPayorsData)cboPayor.SelectedValue;
                    Visit.PayorID = Visit.Payor.PayorID;
                    // A payor's default fee schedule is applied only when the visit has no fee
                    // schedule yet and the change is not part of loading or a payor reload, so an
                    // existing choice is never replaced.
                    if (Visit.Payor.DefaultFeeScheduleID != null && Visit.Final.FeeSchedule is null
                        && !IsLoading && !ReloadSettingPayor)
                    {
                        SetFeeScheduleInformation(Visit.Payor.DefaultFeeScheduleID, 0);
                    }
                    // The hash of the new PayorID is passed as the changed value.
                    frm_Main.handleElementChange(cboPayor, "ctrlPatient.Payor", "Payor", 3,
                        Visit.PayorID.GetHashCode());

                    System.Console.WriteLine("PayorID: {0}", Visit.PayorID);
                }
            }
        }
        /// <summary>
        /// Follows the payor handler's pattern, writing into Visit.Final and with no default-value
        /// logic.
        /// </summary>
        private void cboFeeSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked) return;
            if (cboFeeSchedule.SelectedItem == null)
            {
                Visit.Final.FeeSchedule = null;
                frm_Main.handleElementChange(cboFeeSchedule, "ctrlPatient.Feeschedule", "Fee Schedule", Convert.ToInt32(Mibemex.clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
            }
            else
            {
                if (cboFeeSchedule.SelectedValue is DBNull)
                {
                    Visit.Final.FeeSchedule = null;
                    if ((string)((DataRowView)cboFeeSchedule.SelectedItem)["FeeScheduleID"] == NEW_MANAGEMENT_ITEM_ID)
                    {
                        ShowManagement("Fee Schedule", true);
                    }
                    else
                    {
                        frm_Main.handleElementChange(cboFeeSchedule, "ctrlPatient.Feeschedule", "Fee Schedule", Convert.ToInt32(Mibemex.clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
                    }
                }
                else
                {
                    Visit.Final.FeeSchedule = (Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleWithoutXMLData)cboFeeSchedule.SelectedValue;
                    // The hash of the resulting FeeScheduleID is passed as the changed value.
                    frm_Main.handleElementChange(cboFeeSchedule, "ctrlPatient.Feeschedule", "Fee Schedule", 3, Visit.Final.FeeScheduleID.GetHashCode());
                }
            }
        }

        /// <summary>
        /// RVUFacility is stored as the inverse of the non-facility button, and the change is
        /// ignored while loading.
        /// </summary>
        private void rbtnNonFacility_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsLoading)
            {
                Visit.RVUFacility = !rbtnNonFacility.Checked;
                frm_Main.handleElementChange(rbtnNonFacility, "ctrlPatient.RVU", "Place of Service", 3, Visit.RVUFacility.ToString().GetHashCode());
            }
        }
        #endregion
        /// <summary>
        /// Reads a string as a yes/no flag, using only its first character unless that character is
        /// not a known letter or "0". For example, "Enabled" gives true, "no" gives false, "yes"
        /// gives false, and "0" gives false.
        /// </summary>
        private bool isTrue(string checkit)
        {
            // Needed because Substring(0, 1) would throw on an empty string.
            if (checkit == "")
                return false;

            switch (checkit.ToLower().Substring(0, 1))
            {
                case "t": return true;
                case "f": return false;
                case "e": return true;
                case "n": return false;
                case "0": return false;
                default:
                    // Other strings are parsed whole. For example, "10" gives 10 and so true, "-1"
                    // gives true, and "1abc" fails to parse and falls through to false.
                    int checkint = 0;
                    if (int.TryParse(checkit.ToLower(), out checkint))
                    {
                        return checkint != 0;
                    }
                    break;
            }
            return false;
        }
    }
}
