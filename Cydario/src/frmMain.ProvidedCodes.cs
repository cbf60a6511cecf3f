using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.DataAccess.Provided.Procedures;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Cydario
{
    public partial class frmMain
    {
        /// <summary>
        /// Reads the provided code sets (after login and on an office change) and builds the lists
        /// the screens read for the current visit's date.
        /// </summary>
        private void LoadProvidedCodes()
        {
            MibemexVariables.SetData<IEnumerable<clsServiceTypesData>>("ServiceTypes", new ServiceTypes().GetServiceTypes());
            ProvidedDiagnoses = new DiagnosisCodes().GetDiagnosisCodes();
            ProvidedProcedures = new Procedures().GetProcedures();
            ProvidedCPT = new CPTCodes().GetCPTCodes();
            MibemexVariables.SetData("CPTCodes", ProvidedCPT);
            IsDxDescription = !Preferences.CodeFirstDX;
            _IsProcDescription = !Preferences.CodeFirstProc;
            FilterProvidedCodes();
        }

        /// <summary>
        /// Builds the code lists, lookups and modifiers in effect on the visit date (again when the
        /// visit date changes), and the visit fee schedule's fees for those codes.
        /// </summary>
        private void FilterProvidedCodes()
        {
            DateTime date = Visit.VisitDate;
            string[] emCodes = ProvidedCPT.Where(o => o.BeginDate <= date && o.EndDate >= date).Select(o => o.Code).Distinct().OrderBy(o => o).ToArray();
            foreach (AutoCompleteStringCollection source in new[] { _EMProviderSource, _EMReviewerSource })
            {
                // The leading empty entry lets the E/M code be left blank.
                source.Clear();
                source.Add("");
                source.AddRange(emCodes);
            }

            ProcedureDictionary.Clear();
            ProcedureLookup.Clear();
            var procedures = ProvidedProcedures.Where(o => o.BeginDate <= date && o.EndDate >= date).ToList();
            procedures.ForEach(o => ProcedureDictionary[o.Code] = o.Data.Description);
            FillCodeList(procedures, _IsProcDescription, o => o.Data, o => o.CodeFirstDefault, o => o.DescriptionFirstDefault, CodeFirstOther, DescriptionFirstOther, ProcedureLookup);
            // A procedure typed as its code alone is found too, as a diagnosis is.
            procedures.Where(o => !ProcedureLookup.ContainsKey(o.Code.ToUpper())).ToList().ForEach(o => ProcedureLookup.Add(o.Code.ToUpper(), o.Data));

            DiagnosisLookup.Clear();
            var diagnoses = ProvidedDiagnoses.Where(o => o.BeginDate <= date && o.EndDate >= date && o.isValid).ToList();
            FillCodeList(diagnoses, IsDxDescription, o => o.Data, o => o.CodeFirstDefault, o => o.DescriptionFirstDefault, CodeFirstDx, DescriptionFirstDx, DiagnosisLookup);
            // A saved visit's diagnoses are looked up by their code alone.
            diagnoses.Where(o => !DiagnosisLookup.ContainsKey(o.Code.ToUpper())).ToList().ForEach(o => DiagnosisLookup.Add(o.Code.ToUpper(), o.Data));
            // An audit prep's diagnoses by code and description, in the order its Save writes them.
            diagnoses.SelectMany(o => new[] { o.Code + " " + o.Data.Description, o.Data.Description + " " + o.Code }.Select(k => (key: k.ToUpper(), o.Data))).ToList().ForEach(o => { if (!DiagnosisLookup.ContainsKey(o.key)) DiagnosisLookup.Add(o.key, o.Data); });

            // The provided modifiers and the office's own, after an empty entry (no modifier).
            Modifiers = ModifierList(date, Visit.OfficeID);

            string feeScheduleID = Visit.Final?.FeeScheduleID;
            FeeSchedule = string.IsNullOrEmpty(feeScheduleID) ? null
                : new FeeSchedules().getFeesAndRVUs(emCodes.Concat(ProcedureDictionary.Keys), Modifiers, feeScheduleID);
        }

        /// <summary>The provided modifiers in effect on the date and the office's own, after an empty entry.</summary>
        internal static List<string> ModifierList(DateTime date, string officeID)
        {
            return new[] { "" }.Concat(new Mibemex.DataAccess.Provided.Modifiers.Modifiers().GetModifiers(date)
                .Union(new Mibemex.DataAccess.Office.Modifiers.Modifiers().GetModifierCodes(officeID)).OrderBy(o => o)).ToList();
        }

        /// <summary>
        /// Fills both autocomplete lists; the lookup is keyed by the upper-case text of the form in
        /// use and by that text up to and including its first '/' (the first item in order keeps it).
        /// </summary>
        private static void FillCodeList<T, TData>(List<T> items, bool descriptionFirst, Func<T, TData> data, Func<T, string> codeFirst, Func<T, string> descriptionFirstText,
            AutoCompleteStringCollection codeFirstList, AutoCompleteStringCollection descriptionFirstList, Dictionary<string, TData> lookup)
        {
            codeFirstList.Clear();
            descriptionFirstList.Clear();
            codeFirstList.AddRange(items.Select(codeFirst).ToArray());
            descriptionFirstList.AddRange(items.Select(descriptionFirstText).ToArray());
            foreach (T item in items)
            {
                string key = (descriptionFirst ? descriptionFirstText(item) : codeFirst(item)).ToUpper();
                lookup[key] = data(item);
                int index = key.IndexOf('/') + 1;
                if (index > 0 && !lookup.ContainsKey(key.Substring(0, index)))
                {
                    lookup.Add(key.Substring(0, index), data(item));
                }
            }
        }
    }
}
