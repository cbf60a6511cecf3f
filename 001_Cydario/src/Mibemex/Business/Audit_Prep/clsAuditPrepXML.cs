using Mibemex.DataAccess.Office.Document;
using System;
using System.Windows.Forms;

namespace Mibemex.Business.Audit_Prep
{
    /// <summary>
    /// The audit prep record being prepared: its ID and the audited document attached to it.
    /// </summary>
    public class clsAuditPrepXML
    {
        public clsAuditPrepXML()
        {
            auditPrepID = Guid.NewGuid().ToString("N");
        }

        public string auditPrepID { get; }

        public string auditedDocumentID { get; set; }

        public string SavedVisitsAuditedDocumentID { get; set; }

        public clsDocumentsData AuditedDocument { get; set; }

        public void LoadModifiers(ComboBox cboModifier)
        {
            throw new NotImplementedException("Audit Prep");
        }

        public void AddModifier(string procedureOrdinal, string modifier)
        {
            throw new NotImplementedException("Audit Prep");
        }

        public void RemoveModifier(string procedureOrdinal, string modifier)
        {
            throw new NotImplementedException("Audit Prep");
        }

        public void AddDiagnosis(string procedureOrdinal, string diagnosisCode)
        {
            throw new NotImplementedException("Audit Prep");
        }

        public void RemoveDiagnosis(string procedureOrdinal, string diagnosisCode)
        {
            throw new NotImplementedException("Audit Prep");
        }

        public void SetProcedureText(TextBox txtProcedure, bool option, bool isEM)
        {
            throw new NotImplementedException("Audit Prep");
        }
    }
}
