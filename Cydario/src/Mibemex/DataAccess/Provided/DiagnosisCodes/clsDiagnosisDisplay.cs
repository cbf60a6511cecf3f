/*
 * Wraps diagnosis data with its dates and validity, and derives display text from Data.
 */
using System;

namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
    /// <summary>
    /// A diagnosis code as offered in lists: code-first or description-first text.
    /// </summary>
    public class clsDiagnosisDisplay
    {
        public clsDiagnosisCodesData Data { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool isValid { get; set; }

        /// <summary>
        /// Data must be set before any of these are read. For code X1 with description Fever,
        /// CodeFirstUpper gives "X1 / FEVER" and DescriptionFirstDefault gives "Fever / X1".
        /// </summary>
        public string Code => Data.Code;
        public string CodeFirstDefault => Data.Code + " / " + Data.Description;
        public string CodeFirstUpper => CodeFirstDefault.ToUpper();
        public string DescriptionFirstDefault => Data.Description + " / " + Data.Code;
        public string DescriptionFirstUpper => DescriptionFirstDefault.ToUpper();
    }
}
