/*
 * One procedure row of a visit, identified by its Provider flag and Ordinal, with code,
 * description, units, fee, RVU, a modifier list and its diagnoses. Setters raise prefixed events
 * only on a real change. The modifier and diagnosis helpers raise "VisitProcedures.modifier" or
 * "VisitProcedures.Diagnoses" themselves, some only when asked. FromXML turns stored table rows
 * into rows and puts each on the visit through AddReplaceProcedure; ToXElement writes a row back,
 * reversing the ordinal shift. Diagnoses added here take on the row's provider, ordinal and code,
 * which is how FromStored later finds them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.Procedures;

namespace Mibemex.DataAccess.Office.VisitProcedures
{
    /// <summary>
    /// One procedure line of a visit with its modifiers and diagnoses. Changes are reported through
    /// PropertyChanged with a "VisitProcedures." prefix, e.g. "VisitProcedures.Code".
    /// </summary>
    public class clsVisitProceduresData : iBaseVisitProcedure, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Code and Description start as "", and Units starts at 1.
        /// </summary>
        private string strCode = "";
        private string strDescription = "";
        private int intUnits = 1;
        private double dblFeeValue;
        private double dblRVUValue;

        public clsVisitProceduresData()
        {
        }

        public clsVisitProceduresData(bool provider, int ordinal, string visitID, bool singleProcedure)
        {
            Provider = provider;
            Ordinal = ordinal;
            VisitID = visitID;
            SingleProcedure = singleProcedure;
        }

        public string VisitID { get; set; }
        public bool Provider { get; set; }
        public int Ordinal { get; set; }
        public bool SingleProcedure { get; set; }

        public string Code
        {
            get { return strCode; }
            set { if (strCode != value) { strCode = value; OnPropertyChanged("Code"); } }
        }

        public string Description
        {
            get { return strDescription; }
            set { if (strDescription != value) { strDescription = value; OnPropertyChanged("Description"); } }
        }

        public int Units
        {
            get { return intUnits; }
            set { if (intUnits != value) { intUnits = value; OnPropertyChanged("Units"); } }
        }

        public double dblFee
        {
            get { return dblFeeValue; }
            set { if (dblFeeValue != value) { dblFeeValue = value; OnPropertyChanged("dblFee"); } }
        }

        public double dblRVU
        {
            get { return dblRVUValue; }
            set { if (dblRVUValue != value) { dblRVUValue = value; OnPropertyChanged("dblRVU"); } }
        }

        /// <summary>
        /// The explicit double-to-decimal cast throws OverflowException for NaN, infinity or values
        /// beyond decimal's range.
        /// </summary>
        public decimal fee => (decimal)dblFee;
        public decimal RVU => (decimal)dblRVU;

        /// <summary>
        /// The modifier text is derived from this list; replacing the list directly raises no
        /// event.
        /// </summary>
        public List<string> lstModifiers { get; set; } = new List<string>();

        /// <summary>The modifiers as one comma-separated text.</summary>
        public string modifier
        {
            get { return string.Join(",", lstModifiers); }
            // Always raises, even for the same text. Null gives an empty list, and "25; 59" is
            // stored as 25 and 59 and read back as "25,59".
            set { lstModifiers = GetModifiers(value); OnPropertyChanged("modifier"); }
        }

        public List<clsVisitDiagnosisData> Diagnoses { get; set; } = new List<clsVisitDiagnosisData>();

        public bool HasDiagnosis => Diagnoses.Count > 0;

        /// <summary>No code and no diagnoses.</summary>
        public bool IsBlank()
        {
            return string.IsNullOrEmpty(Code) && !HasDiagnosis;
        }

        /// <summary>Splits a stored modifier text ("25,59" or "25;59") into its modifiers.</summary>
        public static List<string> GetModifiers(string modifier)
        {
            // For " 25;;59 ,", empty pieces are dropped by the split and blank ones after Trim,
            // leaving "25" and "59".
            return (modifier ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(o => o.Trim()).Where(o => o.Length > 0).ToList();
        }

        public List<string> CopyModifierList()
        {
            return lstModifiers.ToList();
        }

        /// <summary>A new list of the diagnoses; with deepCopy the diagnoses are copied too.</summary>
        public List<clsVisitDiagnosisData> CopyDiagnosisList(bool deepCopy)
        {
            // Without deepCopy, the new list holds the same diagnosis objects, so changes to one
            // diagnosis show in both lists.
            return deepCopy ? Diagnoses.Select(o => new clsVisitDiagnosisData { VisitID = o.VisitID, Provider = o.Provider, Ordinal = o.Ordinal, ProcedureCode = o.ProcedureCode, DiagnosisCode = o.DiagnosisCode, DiagnosisDescription = o.DiagnosisDescription, Version = o.Version, DiagnosisOrdinal = o.DiagnosisOrdinal }).ToList() : Diagnoses.ToList();
        }

        /// <summary>The diagnoses ordered by diagnosis ordinal, then code.</summary>
        public List<clsVisitDiagnosisData> GetSortedDiagnoses()
        {
            return Diagnoses.OrderBy(o => o.DiagnosisOrdinal).ThenBy(o => o.DiagnosisCode).ToList();
        }

        public void AddModifier(string mod, bool notify)
        {
            // No duplicate or null check. With notify false, listeners see nothing until a later
            // notifying call.
            lstModifiers.Add(mod);
            if (notify) OnPropertyChanged("modifier");
        }

        public void AddModifiers(IEnumerable<string> mods, bool notify)
        {
            // Null and empty entries are skipped; duplicates are kept.
            lstModifiers.AddRange(mods.Where(o => !string.IsNullOrEmpty(o)));
            if (notify) OnPropertyChanged("modifier");
        }

        public void RemoveModifier(string mod)
        {
            // Removes the first equal entry only, and raises only when one was found.
            if (lstModifiers.Remove(mod)) OnPropertyChanged("modifier");
        }

        public void RemoveModifiers(IEnumerable<string> mods)
        {
            // ToList takes a snapshot, so mods may be lstModifiers itself. Each entry removes one
            // occurrence, and the event is raised even if nothing was removed.
            foreach (string mod in mods.ToList()) lstModifiers.Remove(mod);
            OnPropertyChanged("modifier");
        }

        /// <summary>Adds the diagnosis to this procedure's side, ordinal and code.</summary>
        public void AddDiagnosis(clsVisitDiagnosisData dx)
        {
            Attach(dx);
            OnPropertyChanged("Diagnoses");
        }

        public void AddDiagnosis(List<clsVisitDiagnosisData> dxs)
        {
            foreach (var dx in dxs) Attach(dx);
            OnPropertyChanged("Diagnoses");
        }

        /// <summary>
        /// Overwrites the diagnosis's provider, ordinal and procedure code. ProcedureCode holds the
        /// code at that moment; a later Code change does not update it. DiagnosisOrdinal is left as
        /// given.
        /// </summary>
        private void Attach(clsVisitDiagnosisData dx)
        {
            dx.Provider = Provider;
            dx.Ordinal = Ordinal;
            dx.ProcedureCode = Code;
            Diagnoses.Add(dx);
        }

        public void RemoveDiagnosis(clsVisitDiagnosisData dx)
        {
            if (Diagnoses.Remove(dx)) OnPropertyChanged("Diagnoses");
        }

        public void ClearDiagnosis()
        {
            Diagnoses.Clear();
            OnPropertyChanged("Diagnoses");
        }

        /// <summary>Puts first at firstIndex and second at secondIndex and exchanges their diagnosis ordinals.</summary>
        public void SwapDiagnosis(ref clsVisitDiagnosisData first, ref clsVisitDiagnosisData second, int firstIndex, int secondIndex)
        {
            // Both indexes must lie within Diagnoses, or the list throws
            // ArgumentOutOfRangeException. If first had ordinal 1 and second 2, afterwards first
            // has 2 and second 1.
            Diagnoses[firstIndex] = first;
            Diagnoses[secondIndex] = second;
            int ordinal = first.DiagnosisOrdinal;
            first.DiagnosisOrdinal = second.DiagnosisOrdinal;
            second.DiagnosisOrdinal = ordinal;
            OnPropertyChanged("Diagnoses");
        }

        /// <summary>
        /// The billed procedures of a stored procedure table (&lt;table&gt;&lt;row Ordinal ProcedureCode
        /// Modifier/&gt;&lt;/table&gt;), keyed by ordinal (a non-negative stored ordinal is one lower;
        /// -1 is the provider's E/M code). Each is put on the visit, the E/M row with its modifiers and
        /// the diagnoses the caller adds to it.
        /// </summary>
        public static Dictionary<int, clsVisitProceduresData> FromXML(Dictionary<string, clsProceduresData> procedureLookup, Dictionary<string, string> procedureDictionary, bool singleProcedure, XDocument doc, clsVisitMasterData visit)
        {
            var procedures = new Dictionary<int, clsVisitProceduresData>();
            foreach (XElement row in doc.Element("table").Elements("row"))
            {
                int ordinal = DataConversion.ToInteger(row.Attribute("Ordinal")?.Value);
                // Stored 0 becomes 1 and stored 3 becomes 4, while stored -1 stays -1 as the E/M
                // row.
                if (ordinal >= 0)
                {
                    ordinal += 1;
                }
                string code = row.Attribute("ProcedureCode")?.Value ?? "";
                // Every row read here is a provider row (Provider true).
                var procedure = new clsVisitProceduresData(true, ordinal, visit.VisitID, singleProcedure)
                {
                    Code = code,
                    modifier = row.Attribute("Modifier")?.Value
                };
                // Description stays "" when the code is not in procedureDictionary.
                if (procedureDictionary.TryGetValue(code, out string description))
                {
                    procedure.Description = description;
                }
                // If two rows share an ordinal, the later one wins, both in the result and on the
                // visit.
                procedures[ordinal] = procedure;
                // Replaces the visit's provider row with the same ordinal, such as the seeded E/M
                // row at -1, or adds it.
                visit.AddReplaceProcedure(procedure);
            }
            return procedures;
        }

        /// <summary>
        /// The row stored for the procedure: &lt;row Ordinal="" ProcedureCode="" Modifier=""/&gt;, with a
        /// non-negative ordinal stored one lower.
        /// </summary>
        public XElement ToXElement()
        {
            // Ordinal 4 is written as "3" and -1 as "-1". Modifiers are always joined with commas,
            // even if they were read with semicolons.
            return new XElement("row",
                new XAttribute("Ordinal", Ordinal >= 0 ? Ordinal - 1 : Ordinal),
                new XAttribute("ProcedureCode", Code ?? ""),
                new XAttribute("Modifier", modifier));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisitProcedures." + propertyName));
        }
    }
}
