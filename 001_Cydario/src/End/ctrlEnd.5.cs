using Mibemex.DataAccess.Admin;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.ERX;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.DataAccess.Provided.DispositionCodes;
using Mibemex.DataAccess.Provided.ProcedureCodes;
using Mibemex.DataAccess.Data;
using Mibemex.Exceptions;
using Mibemex.Utils;
using Mibemex.Validation;
using Mibemex.Variables;
using Mibemex.CodeResolvers;
using Mibemex.DocumentEditor.Visit;
using Mibemex.Provider.Fax;
using Mibemex.Utilities.Hash;
using Mibemex.ComponentLibraries;
using Mibemex.Wait;

using System;
using System.Windows.Forms;
using System.IO.Compression;


using Mibemex.Dialog.DialogInfo;
using Mibemex.Dialog.Messages;
using Mibemex.Dialog.Dispatcher;
using Mibemex.DataGrid.Predefined.DiagnosisCodes;

using Mibemex.Validation_Service;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Interfaces;
using Mibemex.ComponentLibraries.Chart;
using Mibemex.Visit;
using NHunspell;




namespace Cydario.End
{
    public partial class ctrlEnd : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds a single date and tests diagnosis display rows against it, for use as a predicate.
        /// </summary>
        private sealed class DiagnosisDateFilter
        {
            public DateTime Date;

            internal bool IsActiveOn(Mibemex.DataAccess.Provided.DiagnosisCodes.clsDiagnosisDisplay d)
            {
                // Both ends are inclusive, so a code is active on its begin and end dates. A code
                // flagged invalid is excluded whatever its dates.
                return d.BeginDate <= Date && d.EndDate >= Date && d.isValid;
            }
        }
    }
}
