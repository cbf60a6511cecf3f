using System;

namespace Cydario.Audit_Prep
{
    /// <summary>
    /// Triggered when combo's drop down is clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ComboClick(object sender, EventArgs e);

    /// <summary>
    /// Triggered when the associated Remove button is clicked 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventargs"></param>
    public delegate void RemoveClick(object sender, EventArgs eventargs);

    /// <summary>
    /// Triggered when the associated text box's text changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventargs"></param>
    public delegate void TextChange(object sender, EventArgs eventargs);
}
