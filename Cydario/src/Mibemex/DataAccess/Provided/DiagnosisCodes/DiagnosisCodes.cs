/*
 * Returns every diagnosis code, sorted by code and wrapped for display.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
    /// <summary>
    /// Reads the ICD diagnosis codes of the provided code sets.
    /// </summary>
    public class DiagnosisCodes
    {
        public List<clsDiagnosisDisplay> GetDiagnosisCodes()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // The dates are copied both into Data and onto the wrapper. Rows marked as not
                // valid are still returned, with isValid set to false.
                return ef_Provided.DiagnosisCodes.OrderBy(o => o.Code).ToList().Select(o => new clsDiagnosisDisplay
                {
                    Data = new clsDiagnosisCodesData { Code = o.Code, Description = o.Description, Version = o.Version, BeginDate = o.BeginDate, EndDate = o.EndDate },
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate,
                    isValid = o.IsValid
                }).ToList();
            }
        }
    }
}
