/*
 * Copies one activation's product, add-on flags and expiry dates into a DataRow whose columns must
 * have exactly the names written here.
 */
using System;
using System.Data;

namespace Cydario.Licensing
{
    public class ActivationDetails
    {
        public int ActivationID;
        public string SystemID;
        public string MibemexProduct;
        public bool HasCurve;
        public bool HasNote;
        public DateTime MibemexExpiration;
        public DateTime? InteliCurveExpiration;
        public DateTime? InteliNoteExpiration;

        public void FillDataRow(DataRow row) 
        {
            row["ActivationID"] = this.ActivationID;
            row["Mibemex Product"] = this.MibemexProduct;
            row["InteliCurve"] = this.HasCurve;
            row["InteliNote"] = this.HasNote;
            row["Mibemex Expiration"] = this.MibemexExpiration;
            // An absent InteliCurve or InteliNote date is written as DBNull, so the cell is empty
            // rather than holding a default date.
            row["InteliCurve Expiration"] = (object)this.InteliCurveExpiration ?? DBNull.Value;
            row["InteliNote Expiration"] = (object)this.InteliNoteExpiration ?? DBNull.Value;
            // The row keeps this object itself, which also carries SystemID, a field that has no
            // column of its own.
            row["Data"] = this;
        }
    }
}
