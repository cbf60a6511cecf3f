/*
 * Date picker whose Value can be null. isNull records the empty state, and SetEmpty shows it as a
 * blank custom format. internalChange marks changes made by the Value setter, so OnValueChanged
 * doesn't treat them as user edits. heldValue keeps the last accepted value, and ReadOnly uses it
 * to undo any change the user makes. Delete or Backspace empties the box; picking or closing the
 * drop-down fills it again.
 */
using System;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A date picker whose value can be empty. Null, or a date outside MinDate..MaxDate, shows as
    /// an empty box and reads back as null. Delete or Backspace empties it; picking a date fills
    /// it again. With ReadOnly set, the user's changes are undone.
    /// </summary>
    public class NullableDateTimePicker : DateTimePicker
    {
        private bool isNull;
        private bool internalChange;
        private DateTime? heldValue;

        public NullableDateTimePicker()
        {
            Format = DateTimePickerFormat.Short;
        }

        public bool ReadOnly { get; set; }

        public new DateTime? Value
        {
            get { return isNull ? (DateTime?)null : base.Value; }
            set
            {
                internalChange = true;
                try
                {
                    // Null and out-of-range dates both mean empty; the change event is raised only
                    // when the box wasn't empty already.
                    if (value == null || value.Value < MinDate || value.Value > MaxDate)
                    {
                        if (!isNull)
                        {
                            SetEmpty(true);
                            OnValueChanged(EventArgs.Empty);
                        }
                    }
                    else
                    {
                        bool wasNull = isNull;
                        SetEmpty(false);
                        // Assigning base.Value raises the change event itself. Re-showing the same
                        // date after an empty state needs it raised by hand.
                        if (base.Value != value.Value)
                        {
                            base.Value = value.Value;
                        }
                        else if (wasNull)
                        {
                            OnValueChanged(EventArgs.Empty);
                        }
                    }
                }
                finally
                {
                    internalChange = false;
                }
            }
        }

        private void SetEmpty(bool empty)
        {
            isNull = empty;
            if (empty)
            {
                Format = DateTimePickerFormat.Custom;
                // A single-space format shows an empty box while base.Value still holds a date.
                CustomFormat = " ";
            }
            else
            {
                Format = DateTimePickerFormat.Short;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (!internalChange)
            {
                // A user change while read-only is reverted through the Value setter; the early
                // return keeps the change from being announced.
                if (ReadOnly)
                {
                    DateTime? held = heldValue;
                    Value = held;
                    return;
                }
                if (isNull)
                {
                    // A date picked while the box was empty makes it show again.
                    SetEmpty(false);
                }
            }
            heldValue = Value;
            base.OnValueChanged(eventargs);
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            // Opening and closing the drop-down on an empty box fills it with the date it shows
            // and announces the change.
            if (isNull && !ReadOnly)
            {
                SetEmpty(false);
                heldValue = Value;
                base.OnValueChanged(EventArgs.Empty);
            }
            base.OnCloseUp(eventargs);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                Value = null;
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
