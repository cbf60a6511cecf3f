/*
 * Keeps diagnosis display entries that are flagged valid and whose begin-to-end range covers one
 * chosen date.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Provided.DiagnosisCodes;

using System;
using System.Windows.Forms;
using System.IO.Compression;


using Mibemex.Dialog.DialogInfo;

using Mibemex.DataAccess.Office.VisitMaster;




namespace Cydario.End
{
    public partial class ctrlEnd : System.Windows.Forms.UserControl
    {
        private sealed class DiagnosisDateFilter
        {
            public DateTime Date;

            internal bool IsActiveOn(Mibemex.DataAccess.Provided.DiagnosisCodes.clsDiagnosisDisplay d)
            {
                // Both bounds are inclusive, so an entry whose BeginDate or EndDate equals Date
                // still counts as active.
                return d.BeginDate <= Date && d.EndDate >= Date && d.isValid;
            }
        }
    }
}
