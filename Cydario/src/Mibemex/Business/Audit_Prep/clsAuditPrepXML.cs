using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.Procedures;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;

namespace Mibemex.Business.Audit_Prep
{
    /// <summary>
    /// The audit prep record being prepared: its ID, the audited document attached to it, and the
    /// modifiers and diagnoses that the legacy procedure rows add.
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

        /// <summary>The procedures' modifiers and diagnoses: &lt;row Ordinal="" Modifier=""/&gt; and &lt;row Ordinal="" DiagnosisCode=""/&gt;.</summary>
        private readonly XElement table = new XElement("table");

        /// <summary>Offers the modifiers in effect today and the office's own.</summary>
        public void LoadModifiers(ComboBox cboModifier)
        {
            cboModifier.Items.Clear();
            cboModifier.Items.AddRange(Cydario.frmMain.ModifierList(DateTime.Today, MibemexVariables.GetData<string>("OfficeID")).Skip(1).ToArray());
        }

        public void AddModifier(string procedureOrdinal, string modifier) => Add(procedureOrdinal, "Modifier", modifier);

        public void RemoveModifier(string procedureOrdinal, string modifier) => Remove(procedureOrdinal, "Modifier", modifier);

        public void AddDiagnosis(string procedureOrdinal, string diagnosisCode) => Add(procedureOrdinal, "DiagnosisCode", diagnosisCode);

        public void RemoveDiagnosis(string procedureOrdinal, string diagnosisCode) => Remove(procedureOrdinal, "DiagnosisCode", diagnosisCode);

        private void Add(string procedureOrdinal, string name, string value) => table.Add(new XElement("row", new XAttribute("Ordinal", procedureOrdinal), new XAttribute(name, value)));

        private void Remove(string procedureOrdinal, string name, string value) =>
            table.Elements("row").FirstOrDefault(o => (string)o.Attribute("Ordinal") == procedureOrdinal && (string)o.Attribute(name) == value)?.Remove();

        /// <summary>
        /// Offers in the text box the E/M codes (isEM) or the procedures in effect today, code first
        /// or, with option, description first.
        /// </summary>
        public void SetProcedureText(TextBox txtProcedure, bool option, bool isEM)
        {
            DateTime today = DateTime.Today;
            string[] codes = isEM
                ? new CPTCodes().GetCPTCodes().Where(o => o.BeginDate <= today && o.EndDate >= today).Select(o => o.Code).Distinct().ToArray()
                : new Procedures().GetProcedures().Where(o => o.BeginDate <= today && o.EndDate >= today).Select(o => option ? o.DescriptionFirstDefault : o.CodeFirstDefault).ToArray();
            var source = new AutoCompleteStringCollection();
            source.AddRange(codes);
            txtProcedure.AutoCompleteCustomSource = source;
            txtProcedure.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtProcedure.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }
}
