/*
 * Binds one visit-history data object to a WinForms control and reports edits to the main form.
 * Assigning Data pushes the stored value into the control and subscribes to the object's
 * PropertyChanged. Each change notification is turned into an action code, a description and a
 * hash of the new value, and passed to frm_Main.handleElementChange before being re-raised to this
 * tag's own listeners. Owner, frm_Main and, where used, ElementName and HistoryType should be set
 * before Data.
 */
using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.VisitHistory;
using System.ComponentModel;
using Mibemex.DataAccess.Office;


namespace Cydario.History
{
    public class HistoryTag
    {
        public int ID;
        private Mibemex.DataAccess.Office.VisitHistory.clsVisitHistoryData _Data;
        public Control Owner;
        public frmMain frm_Main;
        public string HistoryType;
        public string ElementName;

        public clsVisitHistoryData Data
        {
            get { return _Data; }
            set 
            {
                // Unsubscribing the previous object stops it from still reporting changes through
                // this tag after it has been replaced.
                if (_Data != null)
                {
                    _Data.PropertyChanged -= new PropertyChangedEventHandler(value_PropertyChanged);
                }
                _Data = value;
                if (value != null)
                {
                    // Only CheckBox, ComboBox and ctrlHPI owners get the value; a checkbox is
                    // checked whenever the value is non-null.
                    if (Owner is CheckBox)
                    {
                        ((CheckBox)Owner).Checked = (value.HistoryElementValue != null);
                    }
                    else if (Owner is ComboBox)
                    {
                        ((ComboBox)Owner).SelectedItem = value.HistoryElementValue;
                    }
                             else if (Owner is ctrlHPI)
                    {
                        ((ctrlHPI)Owner).Value =  value.HistoryElementValue;
                    }

                    value.PropertyChanged +=new PropertyChangedEventHandler(value_PropertyChanged);
                }
            }
        }
        void value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This local shadows the field, so the object that raised the event is used, not
            // necessarily the current Data.
            clsVisitHistoryData _Data = (clsVisitHistoryData)sender;
            // Both stay -1 for an owner of any other type, which skips the report below.
            int intAction = -1, intNewValue = -1;
            string strDesc = "";
            if (Owner is CheckBox)
            {
                CheckBox chk = (CheckBox)Owner;
                // The hash is taken from the text "True" or "False", not from the data value.
                intNewValue = chk.Checked.ToString().GetHashCode();
                // Action 9 is reported when the box is checked and 10 when it is unchecked.
                intAction = 9;
                if (!chk.Checked)
                {
                    intAction = 10;
                }
                strDesc = chk.Text;
            }
            else if (Owner is ComboBox)
            {
                ComboBox cbo = (ComboBox)Owner;
                intAction = 3;
                if (cbo.Name == "cboChronicIllness")
                {
                    // Trace: a value of "3" is rewritten to "3+", giving the description "Chronic
                    // Diseases/Status: 3+"; "-1" is rewritten to an empty string.
                    string strVal = _Data.HistoryElementValue;
                    if (strVal == "3")
                    {
                        strVal = "3+";
                        _Data.HistoryElementValue = strVal;
                    }
                    else if (strVal == "-1")
                    {
                        strVal = "";
                        _Data.HistoryElementValue = strVal;
                    }
                    strDesc = "Chronic Diseases/Status: " + strVal;
                    intNewValue = strVal.GetHashCode();
                }
                else if (cbo.Name == "cboAddChiefComplaint")
                {
                    strDesc = "Chief Complaint: " + _Data.HistoryElementValue.Trim();
                    // The description comes from the data value, but the hash comes from the
                    // combo's trimmed text.
                    intNewValue = cbo.Text.Trim().GetHashCode();
                }
                else if (!string.IsNullOrEmpty(ElementName))
                {
                    string strVal = _Data.HistoryElementValue;
                    if (strVal == "4")
                    {
                        strVal = "4+";
                        _Data.HistoryElementValue = strVal;
                    }
                    else if (strVal == "-1")
                    {
                        strVal = "";
                        _Data.HistoryElementValue = strVal;
                    }
                    strDesc = ElementName;
                    intNewValue = strVal.GetHashCode();
                }
                else
                {
                    strDesc = _Data.HistoryElementValue;
                    intNewValue = cbo.Text.Trim().GetHashCode();
                }
            }
            else if (Owner is ctrlHPI)
            {
                intAction = 3;
                string strVal = ((ctrlHPI)Owner).Value;
                // Element 42 gets the same chronic-illness handling as cboChronicIllness.
                if (((ctrlHPI)Owner).ElementID == 42)
                {
                    if (strVal == "3")
                    {
                        strVal = "3+";
                        _Data.HistoryElementValue = strVal;
                    }
                    else if (strVal == "-1")
                    {
                        strVal = "";
                        _Data.HistoryElementValue = strVal;
                    }
                    strDesc = "Chronic Diseases/Status: " + strVal;
                }
                else
                {
                    if (strVal == "4")
                    {
                        strVal = "4+";
                        _Data.HistoryElementValue = strVal;
                    }
                    else if (strVal == "-1")
                    {
                        strVal = "";
                        _Data.HistoryElementValue = strVal;
                    }
                    strDesc = ElementName;
                }
                // The hash is taken after normalization, so "3" and "3+" hash the same here.
                intNewValue = strVal.GetHashCode();
            }
            
            // The change key is "ctrlHistory." plus the item ID, and the description is prefixed
            // with HistoryType and " - ".
            if (intAction > 0)
            {
                frm_Main.handleElementChange(Owner, "ctrlHistory." + _Data.HistoryItemID, HistoryType + " - " + strDesc, intAction, intNewValue);
            }
            // The original sender and arguments are forwarded after the main form has been told of
            // the change.
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
