/*
 * Declares a handler signature for a Yes button click: sender plus EventArgs.
 */
using System;

namespace Mibemex.Business.Patient
{
    public delegate void ButtonYesClick(object sender, EventArgs eventargs);
}
