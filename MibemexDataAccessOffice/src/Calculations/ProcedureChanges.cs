/*
 * Bit flags for the changed parts of a procedure; they combine, e.g. Procedure | Diagnosis = 5,
 * All = 7.
 */
using System;

namespace Mibemex.DataAccess.Office.Calculations
{
    /// <summary>Which parts of a procedure changed.</summary>
    [Flags]
    public enum ProcedureChanges
    {
        None = 0,
        NoChange = None,
        Procedure = 1,
        Modifier = 2,
        Diagnosis = 4,
        All = Procedure | Modifier | Diagnosis
    }
}
