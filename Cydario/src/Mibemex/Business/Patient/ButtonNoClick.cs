/*
 * Declares a handler signature for a No button click: sender plus EventArgs.
 */
using System;

namespace Mibemex.Business.Patient
{
    public delegate void ButtonNoClick(object sender, EventArgs eventargs);
}
