/*
 * Keeps a running picture of a visit's procedures keyed by ordinal, with their diagnosis codes and
 * their fee and RVU totals, and raises OnProcedureUpdate with a ProcedureChanges value when an
 * ordinal changes. Three dictionaries are kept in step: the procedures, a list of codes per
 * ordinal, and a count of how often each code appears across ordinals, from which the distinct
 * codes are read. Fee and RVU changes pass through AdjustFeeRVUValues as differences from the
 * stored procedure, with ordinal -1 feeding the EM parts and any other ordinal the Other parts.
 * CalculationTotals and AccuracyStats hold accuracy counts and percentages that this file only
 * stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IL = Mibemex;

namespace Mibemex.DataAccess.Office.Calculations
{
    /// <summary>
    /// Procedures and diagnoses may arrive in either order: a diagnosis for an unknown ordinal
    /// creates a procedure from it, and later procedure calls update or replace that entry.
    /// </summary>
    public class clsCalculationProcedureSet : IL.clsNotifier
    {
        public delegate void ProcedureUpdate(int ordinal, ProcedureChanges changes);
        public event ProcedureUpdate OnProcedureUpdate;

        /// <summary>
        /// Maps an ordinal to its procedure; depending on the method, the stored object is either
        /// replaced or edited in place.
        /// </summary>
        private Dictionary<int, CalculationProcedure> dictProcedures;
        /// <summary>
        /// Maps an ordinal to its codes; in some paths this list is separate from the procedure's
        /// own DiagnosisCodes, which is why removals touch both.
        /// </summary>
        private Dictionary<int, List<string>> dictDx;
        /// <summary>
        /// Maps a code to the number of times it appears across ordinals; the key is removed when
        /// its count would fall to zero.
        /// </summary>
        private Dictionary<string, int> dictDistinctDxCounts;

        /// <summary>
        /// Raised by InitializeProcedure and UpdateDiagnosisCollections; nothing in this class
        /// lowers it.
        /// </summary>
        public int MaxProcedureOrdinal;
        /// <summary>
        /// When true, each change to an EM or Other part recomputes and notifies the totals; when
        /// false, the totals are recomputed only when they are read.
        /// </summary>
        public bool doActiveFSTotalsCalculation;

        /// <summary>
        /// Parts of the totals: EM holds ordinal -1 and Other holds every other ordinal.
        /// </summary>
        private decimal _EMFee;
        private decimal _EMRVU;
        private decimal _OtherFee;
        private decimal _OtherRVU;
        private decimal _TotalFee;
        private decimal _TotalRVU;
        private bool _Provider;

        public decimal EMFee
        {
            get { return _EMFee; }
            private set {
                if (_EMFee != value)
                {
                    _EMFee = value;
                    // Totals are refreshed before this property's own notification, so EMFee
                    // listeners already see the new TotalFee.
                    SetTotalFee();
                    OnPropertyChanged("EMFee");
                }
            }
        }
        public decimal EMRVU
        {
            get { return _EMRVU; }
            private set
            {
                if (_EMRVU != value)
                {
                    _EMRVU = value;
                    SetTotalRVU();
                    OnPropertyChanged("EMRVU");
                }
            }
        }

        public decimal OtherFee
        {
            get { return _OtherFee; }
            private set
            {
                if (_OtherFee != value)
                {
                    _OtherFee = value;
                    SetTotalFee();
                    OnPropertyChanged("OtherFee");
                }
            }
        }
        public decimal OtherRVU
        {
            get { return _OtherRVU; }
            private set
            {
                if (_OtherRVU != value)
                {
                    _OtherRVU = value;
                    SetTotalRVU();
                    OnPropertyChanged("OtherRVU");
                }
            }
        }
        /// <summary>
        /// In passive mode the getter recomputes from the parts on every read and the setter stores
        /// without notifying; in active mode the setter goes through SetNotifyField.
        /// </summary>
        public decimal TotalFee
        {
            get
            {
                if (!doActiveFSTotalsCalculation) { SetTotalFee(true); }
                return _TotalFee;
            }
            set
            {
                if (doActiveFSTotalsCalculation)
                {
                    SetNotifyField(ref _TotalFee, value, "TotalFee");
                }
                else _TotalFee = value;
            }
        }


        private void SetTotalFee(bool force = false)
        {
            // Rounds to 2 places with Math.Round's default round-half-to-even rule: 10.005 becomes
            // 10.00 and 10.015 becomes 10.02. A forced call in passive mode goes through the
            // TotalFee setter, which then stores without notifying.
            if (doActiveFSTotalsCalculation || force) { TotalFee = Math.Round(EMFee + OtherFee, 2); }
         }
        public decimal TotalRVU
        {
            get {
                if (!doActiveFSTotalsCalculation) { SetTotalRVU(true); }
                return _TotalRVU;
            }
            set
            {
                if (doActiveFSTotalsCalculation) {
                    SetNotifyField(ref _TotalRVU, value, "TotalRVU");
                }
                else _TotalRVU = value;
            }
        }


        private void SetTotalRVU(bool force = false)
        {
            // Same as SetTotalFee but to 5 places; for example, 1.234565 becomes 1.23456.
            if (doActiveFSTotalsCalculation || force) { TotalRVU = Math.Round(EMRVU + OtherRVU, 5); }
        }
        public bool Provider { get => _Provider; }

        /// <summary>
        /// IsProvider is only stored for the Provider property; ActiveCalculation fixes how the
        /// totals are kept.
        /// </summary>
        public clsCalculationProcedureSet(bool IsProvider, bool ActiveCalculation)
        {
            _Provider = IsProvider;
            doActiveFSTotalsCalculation = ActiveCalculation;
            dictProcedures = new Dictionary<int, CalculationProcedure>();
            dictDx = new Dictionary<int, List<string>>();
            dictDistinctDxCounts = new Dictionary<string, int>();
        }

        /// <summary>
        /// Loads a procedure without raising OnProcedureUpdate. It stores the procedure, keeps a
        /// separate copy of its codes in dictDx, bumps each code's count, and adds its full Fee ×
        /// Units (Fee alone for ordinal -1) to the totals without subtracting any earlier entry for
        /// that ordinal.
        /// </summary>
        public void InitializeProcedure(CalculationProcedure proc)
        {
            var nDxCodes = new List<string>(proc.DiagnosisCodes);
            dictProcedures[proc.Ordinal] = proc;
            dictDx[proc.Ordinal] = nDxCodes;
            foreach (string code in nDxCodes)
            {
                int x;
                if (dictDistinctDxCounts.TryGetValue(code, out x))
                {
                    dictDistinctDxCounts[code] = x + 1;
                }
                else
                {
                    dictDistinctDxCounts[code] = 1;
                }
            }
            if (MaxProcedureOrdinal < proc.Ordinal) { MaxProcedureOrdinal = proc.Ordinal; }
            AdjustFeeRVUValues(proc.Provider, proc.Ordinal, proc.Fee, proc.RVU, proc.Units, null);
        }

        /// <summary>
        /// Reports what would change without storing anything; an unknown ordinal reports All.
        /// </summary>
        public ProcedureChanges CheckUpdatesNeeded(CalculationProcedure update)
        {
            CalculationProcedure old = GetProcedure(update.Ordinal);
            return CheckUpdatesNeeded(old, update);
        }
        private ProcedureChanges CheckUpdatesNeeded(CalculationProcedure old, CalculationProcedure update)
        {
            if (old != null) { return old.CheckUpdatesNeeded(update); }
            else { return ProcedureChanges.All; }
        }
        /// <summary>
        /// Replaces the procedure at proc's ordinal and raises one update with the detected
        /// changes; when diagnoses changed, RemoveProcedureDiagnoses raises its own Diagnosis
        /// update first.
        /// </summary>
        public void SetProcedure(CalculationProcedure proc)
        {
            CalculationProcedure old = GetProcedure(proc.Ordinal);
            ProcedureChanges changes;
            if (old != null)
            {
                changes = CheckUpdatesNeeded(old, proc);
                // handle Fee & RVU adjustments based on unit changes / removals
                SetProcedureUnitFeeRVU(proc, old);
                if ((changes != ProcedureChanges.NoChange) && (changes.HasFlag(ProcedureChanges.Diagnosis)))
                {
                    // The codes are copied before RemoveProcedureDiagnoses clears old's list, so
                    // they survive even when proc and old share that list.
                    List<string> nDxCodes = proc.DiagnosisCodes.ToList();
                    RemoveProcedureDiagnoses(old);
                    proc.DiagnosisCodes = nDxCodes;

                    // old is still the stored entry at this point, so this points its
                    // DiagnosisCodes at proc's list and adds each code back into dictDx and the
                    // counts.
                    UpdateDiagnosisCollections(proc);
                }
            }
            else
            {
                // we didn't have the procedure before, report all changes
                changes = ProcedureChanges.All;
                UpdateDiagnosisCollections(proc);
            }
            // set the new procedure's values
            dictProcedures[proc.Ordinal] = proc;
            OnProcedureUpdate?.Invoke(proc.Ordinal, changes);
        }

        /// <summary>
        /// Only the modifier list is copied into an existing entry. A new ordinal stores proc as it
        /// is, without adding its fee to the totals, and reports All.
        /// </summary>
        public void SetModifiers(CalculationProcedure proc)
        {
            // we are only checking for changes on the modifier list
            bool Trigger = false;
            CalculationProcedure current;
            if (dictProcedures.TryGetValue(proc.Ordinal, out current))
            {
                current.Modifiers = proc.Modifiers.ToList();
            }
            else
            {
                // well, we didn't have a procedure yet, so we need to initialize it
                dictProcedures[proc.Ordinal] = proc;
                Trigger = true;
            }
            if (Trigger)
            {
                OnProcedureUpdate?.Invoke(proc.Ordinal, ProcedureChanges.All);
            }
            else
            {
                OnProcedureUpdate?.Invoke(proc.Ordinal, ProcedureChanges.Modifier);
            }
        }

        /// <summary>
        /// Rebuilds one ordinal's codes by uncounting the old ones and then counting and storing
        /// proc's. For a new ordinal, UpdateDiagnosisCollections also stores proc and adds its fee.
        /// When a procedure already existed, two Diagnosis updates are raised.
        /// </summary>
        public void SetDiagnoses(CalculationProcedure proc)
        {
            // we are only checking for changes on the diagnosis code list
            List<string> nDxCodes = proc.DiagnosisCodes.ToList();
            RemoveProcedureDiagnoses(GetProcedure(proc.Ordinal));
            proc.DiagnosisCodes = nDxCodes;

            UpdateDiagnosisCollections(proc);
            OnProcedureUpdate?.Invoke(proc.Ordinal, ProcedureChanges.Diagnosis);
        }

        /// <summary>
        /// Removes one code from the procedure and from the lookups. All is reported only when the
        /// removal flips the procedure's IsBlank; an unknown ordinal reports Diagnosis.
        /// </summary>
        public void RemoveDiagnosis(IL.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            // it was part of a procedure, but we need to recalculate because things have changed
            bool wasBlank = true;
            CalculationProcedure cp;
            if (dictProcedures.TryGetValue(dx.Ordinal, out cp))
            {
                wasBlank = cp.IsBlank;
                // remove it from the list
                string match = cp.DiagnosisCodes.Find(d => d == dx.DiagnosisCode);
                if (match != null)
                {
                    cp.DiagnosisCodes.Remove(match);
                }
            }
            // remove it from the lookups
            RemoveDiagnosisFromLookups(dx);

            if (cp != null && wasBlank != cp.IsBlank)
            {
                OnProcedureUpdate?.Invoke(dx.Ordinal, ProcedureChanges.All);
            }
            else
            {
                OnProcedureUpdate?.Invoke(dx.Ordinal, ProcedureChanges.Diagnosis);
            }
        }
        /// <summary>
        /// Creates the ordinal's list, seeded with this code, only when none exists, and bumps the
        /// code's count in either case.
        /// </summary>
        private void AddDiagnosisToLookups(IL.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            List<string> listDx;
            dictDx.TryGetValue(dx.Ordinal, out listDx);
            if (listDx == null)
            {
                listDx = new List<string>();
                listDx.Add(dx.DiagnosisCode);
                dictDx[dx.Ordinal] = listDx;
            }
            int xCount;
            if (dictDistinctDxCounts.TryGetValue(dx.DiagnosisCode, out xCount))
            {
                dictDistinctDxCounts[dx.DiagnosisCode] = xCount + 1;
            }
            else
            {
                dictDistinctDxCounts[dx.DiagnosisCode] = 1;
            }
        }
        /// <summary>
        /// Removes one occurrence from the ordinal's list. A count of 2 becomes 1, while a count of
        /// 1 or less drops the code from the distinct set.
        /// </summary>
        private void RemoveDiagnosisFromLookups(IL.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            List<string> listDx;
            if (dictDx.TryGetValue(dx.Ordinal, out listDx))
            {
                listDx.Remove(dx.DiagnosisCode);
            }
            int xCount;
            if (dictDistinctDxCounts.TryGetValue(dx.DiagnosisCode, out xCount))
            {
                if (xCount <= 1)
                {
                    dictDistinctDxCounts.Remove(dx.DiagnosisCode);
                }
                else
                {
                    dictDistinctDxCounts[dx.DiagnosisCode] = xCount - 1;
                }
            }
        }
        /// <summary>
        /// For a known ordinal the code is appended, and All is reported only if the procedure was
        /// blank before. An unknown ordinal gets a new procedure built from dx and also reports
        /// All.
        /// </summary>
        public void AddDiagnosis(IL.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            bool wasBlank = true;
            // some procedures have come in already, need to set the new diagnosis into current Procedures
            CalculationProcedure cp;
            if (dictProcedures.TryGetValue(dx.Ordinal, out cp))
            {
                wasBlank = cp.IsBlank;
                cp.DiagnosisCodes.Add(dx.DiagnosisCode);
            }
            else
            {
                cp = new CalculationProcedure(dx);
                dictProcedures[dx.Ordinal] = cp;
            }
            AddDiagnosisToLookups(dx);

            if (wasBlank)
            {
                OnProcedureUpdate?.Invoke(dx.Ordinal, ProcedureChanges.All);
            }
            else
            {
                OnProcedureUpdate?.Invoke(dx.Ordinal, ProcedureChanges.Diagnosis);
            }
        }

        /// <summary>
        /// Takes the stored procedure's amount out of the totals, uncounts its codes, and raises
        /// All even when the ordinal was not stored.
        /// </summary>
        public void RemoveProcedure(CalculationProcedure proc)
        {
            CalculationProcedure old;
            if (dictProcedures.TryGetValue(proc.Ordinal, out old))
            {
                dictProcedures.Remove(proc.Ordinal);
                // With Fee 0 and Units 1 the difference is minus the old amount: an old Fee of 50
                // with 2 units gives 0 − 100 = −100 on OtherFee.
                AdjustFeeRVUValues(proc.Provider, proc.Ordinal, 0m, 0m, 1, old);
                if (old.DiagnosisCodes.Count > 0)
                {
                    RemoveProcedureDiagnoses(old);
                }
            }
            OnProcedureUpdate?.Invoke(proc.Ordinal, ProcedureChanges.All);
        }

        /// <summary>
        /// Clears the procedure's codes, drops its dictDx entry, decrements each code's count and
        /// raises a Diagnosis update; a null procedure does nothing.
        /// </summary>
        private void RemoveProcedureDiagnoses(CalculationProcedure proc)
        {
            if (proc != null)
            {
                List<string> old = proc.DiagnosisCodes.ToList();
                proc.DiagnosisCodes.Clear();
                dictDx.Remove(proc.Ordinal);
                if (old != null)
                {
                    foreach (string d in old)
                    {
                        int xCount;
                        if (dictDistinctDxCounts.TryGetValue(d, out xCount))
                        {
                            if (xCount <= 1)
                            {
                                dictDistinctDxCounts.Remove(d);
                            }
                            else
                            {
                                dictDistinctDxCounts[d] = xCount - 1;
                            }
                        }
                    }
                }
                OnProcedureUpdate?.Invoke(proc.Ordinal, ProcedureChanges.Diagnosis);
            }
        }

        /// <summary>
        /// Adds one diagnosis by creating a procedure from dx or appending the code, then appending
        /// the code to dictDx and bumping its count. A missing count starts from TryGetValue's
        /// default of 0, so a new code ends at 1.
        /// </summary>
        public void UpdateDiagnosisCollections(IL.DataAccess.Office.VisitDiagnosis.iBaseVisitDiagnosis dx)
        {
            if (dx.Ordinal > MaxProcedureOrdinal) { MaxProcedureOrdinal = dx.Ordinal; }
            CalculationProcedure cp;
            if (!dictProcedures.TryGetValue(dx.Ordinal, out cp))
            {
                cp = new CalculationProcedure(dx);
                dictProcedures[dx.Ordinal] = cp;
            }
            else
            {
                cp.DiagnosisCodes.Add(dx.DiagnosisCode);
            }
            List<string> listDx;
            if (dictDx.TryGetValue(dx.Ordinal, out listDx))
            {
                listDx.Add(dx.DiagnosisCode);
            }
            else
            {
                listDx = new List<string>();
                listDx.Add(dx.DiagnosisCode);
                dictDx[dx.Ordinal] = listDx;
            }
            int xCount;
            dictDistinctDxCounts.TryGetValue(dx.DiagnosisCode, out xCount);
            dictDistinctDxCounts[dx.DiagnosisCode] = xCount + 1;
        }
        /// <summary>
        /// An existing entry takes proc's list by reference, while a new ordinal stores proc and
        /// adds its fee through SetProcedureUnitFeeRVU. Each code is then appended to the ordinal's
        /// dictDx list and counted; codes already in that list are kept, which is why SetDiagnoses
        /// clears them first.
        /// </summary>
        public void UpdateDiagnosisCollections(CalculationProcedure proc)
        {
            if (proc.Ordinal > MaxProcedureOrdinal) { MaxProcedureOrdinal = proc.Ordinal; }
            //  if we were passed a procedure, we simply need to update the lookup collections
            CalculationProcedure cp;
            if (dictProcedures.TryGetValue(proc.Ordinal, out cp))
            {
                cp.DiagnosisCodes = proc.DiagnosisCodes;
            }
            else
            {
                cp = proc;
                SetProcedureUnitFeeRVU(cp);
                dictProcedures[proc.Ordinal] = cp;
            }
            List<string> listDx;
            if (!dictDx.TryGetValue(proc.Ordinal, out listDx))
            {
                listDx = new List<string>();
                dictDx[proc.Ordinal] = listDx;
            }
            foreach (string d in proc.DiagnosisCodes)
            {
                listDx.Add(d);
                int xCount;
                dictDistinctDxCounts.TryGetValue(d, out xCount);
                dictDistinctDxCounts[d] = xCount + 1;
            }
        }

        /// <summary>
        /// Totals are adjusted before any field is copied, because the difference is taken against
        /// current's old Fee, RVU and Units. A new ordinal stores proc itself, while an existing
        /// entry gets only Fee, RVU, Units and IsSingleProcedure copied in.
        /// </summary>
        public void SetProcedureUnitFeeRVU(CalculationProcedure proc, CalculationProcedure old = null)
        {
            if (proc != null)
            {
                CalculationProcedure current;
                if (old != null)
                {
                    current = old;
                }
                else
                {
                    current = GetProcedure(proc.Ordinal);
                }
                AdjustFeeRVUValues(proc.Provider, proc.Ordinal, proc.Fee, proc.RVU, proc.Units, current);
                if (current == null)
                {
                    current = proc;
                    dictProcedures[proc.Ordinal] = current;
                }
                else
                {
                    current.Fee = proc.Fee;
                    current.RVU = proc.RVU;
                    current.Units = proc.Units;
                    current.IsSingleProcedure = proc.IsSingleProcedure;
                }
            }
        }

        /// <summary>
        /// Adds the change between the new and old amounts to one pair of parts. Ordinal -1 means
        /// EM and ignores Units; any other ordinal uses Fee × Units. For example, an old Fee of 50
        /// × 2 units and a new Fee of 40 × 3 units add 120 − 100 = 20 to OtherFee. The property
        /// setters then refresh the totals in active mode.
        /// </summary>
        public void AdjustFeeRVUValues(bool Provider, int Ordinal, decimal Fee, decimal RVU, int Units, CalculationProcedure oldProc)
        {
            decimal feeAdjust;
            decimal rvuAdjust;
            if (oldProc != null)
            {
                if (Ordinal == -1)
                {
                    feeAdjust = Fee - oldProc.Fee;
                    rvuAdjust = RVU - oldProc.RVU;
                }
                else
                {
                    feeAdjust = (Fee * Units) - (oldProc.Fee * oldProc.Units);
                    rvuAdjust = (RVU * Units) - (oldProc.RVU * oldProc.Units);
                }
            }
            else
            {
                if (Ordinal == -1)
                {
                    feeAdjust = Fee;
                    rvuAdjust = RVU;
                }
                else
                {
                    feeAdjust = (Fee * Units);
                    rvuAdjust = (RVU * Units);
                }
            }
            if (Ordinal == -1)
            {
                EMFee += feeAdjust;
                EMRVU += rvuAdjust;
            }
            else
            {
                OtherFee += feeAdjust;
                OtherRVU += rvuAdjust;
            }
        }

        public CalculationProcedure GetProcedure(int ordinal)
        {
            CalculationProcedure added;
            if (dictProcedures.TryGetValue(ordinal, out added)) { return added; }
            else { return null; }
        }

        /// <summary>
        /// Returns only codes with a positive count, in dictionary order rather than sorted.
        /// </summary>
        public List<string> GetDistinctDiagnosisCodes()
        {
            return dictDistinctDxCounts.Where(o => o.Value > 0).Select(o => o.Key).ToList();
        }
    }
    /// <summary>
    /// Bindable accuracy counts and percentages whose setters go through SetNotifyField; nothing
    /// here derives a percentage from its counts.
    /// </summary>
    public class CalculationTotals : IL.clsNotifier
    {
        private int _ProcedureAccurate;
        private int _ProcedureTotal;
        private double _ProcedureAccuratePercent;
        private int _ModAccurate;
        private int _ModTotal;
        private double _ModAccuratePercent;
        private int _DxAccurate;
        private int _DxTotal;
        private double _DxAccuratePercent;

        public int ProcedureAccurate
        {
            get
            {
                return _ProcedureAccurate;
            }
            set
            {
                SetNotifyField(ref _ProcedureAccurate, value, "ProcedureAccurate");
            }
        }
        public int ProcedureTotal
        {
            get
            {
                return _ProcedureTotal;
            }
            set
            {
                SetNotifyField(ref _ProcedureTotal, value, "ProcedureTotal");
            }
        }
        public double ProcedureAccuratePercent
        {
            get
            {
                return _ProcedureAccuratePercent;
            }
            set
            {
                SetNotifyField(ref _ProcedureAccuratePercent, value, "ProcedureAccuratePercent");
            }
        }
        public int ModAccurate
        {
            get
            {
                return _ModAccurate;
            }
            set
            {
                SetNotifyField(ref _ModAccurate, value, "ModAccurate");
            }
        }
        public int ModTotal
        {
            get
            {
                return _ModTotal;
            }
            set
            {
                SetNotifyField(ref _ModTotal, value, "ModTotal");
            }
        }
        public double ModAccuratePercent
        {
            get
            {
                return _ModAccuratePercent;
            }
            set
            {
                SetNotifyField(ref _ModAccuratePercent, value, "ModAccuratePercent");
            }
        }
        public int DxAccurate
        {
            get
            {
                return _DxAccurate;
            }
            set
            {
                SetNotifyField(ref _DxAccurate, value, "DxAccurate");
            }
        }
        public int DxTotal
        {
            get
            {
                return _DxTotal;
            }
            set
            {
                SetNotifyField(ref _DxTotal, value, "DxTotal");
            }
        }
        public double DxAccuratePercent
        {
            get
            {
                return _DxAccuratePercent;
            }
            set
            {
                SetNotifyField(ref _DxAccuratePercent, value, "DxAccuratePercent");
            }
        }
    }
    /// <summary>
    /// Plain counters without notification, each starting at zero.
    /// </summary>
    public class AccuracyStats
    {
        public int ProcedureTotal = 0;
        public int ProcedureAccurate = 0;
        public int ModTotal = 0;
        public int ModAccurate = 0;
        public int DxTotal = 0;
        public int DxAccurate = 0;
    }
}
