/*
 * Keeps one provider-versus-reviewer comparison up to date. The constructor subscribes to both
 * sets and to Totals: a procedure update from either set recalculates all accuracy counts through
 * TriggerCalculations, and fee or RVU changes are re-raised under this class's matching Diff
 * names. The Diff values are computed on each read and are never stored, while the accuracy
 * results live in Totals and their notifications are forwarded. Dispose must be called to detach
 * these handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Mibemex.DataAccess.Office.Calculations
{
    /// <summary>
    /// Compares the provider set with the reviewer set: fee and RVU differences (provider minus
    /// reviewer) and the accuracy counts of procedures, modifiers and diagnoses, matched by ordinal.
    /// With visit-wide diagnosis the diagnoses are compared once, as the two sets' distinct codes.
    /// Any change in either set recalculates, unless the visit's calculations are paused.
    /// </summary>
    public class clsCalculationPair : clsNotifier, IDisposable
    {
        private readonly VisitCalculations Parent;
        private readonly clsCalculationProcedureSet ProviderSet, ReviewerSet;
        /// <summary>
        /// Stores the latest accuracy results, and the Totals_PropertyChanged handler attached in
        /// the constructor passes its change notifications on.
        /// </summary>
        private readonly CalculationTotals Totals = new CalculationTotals();

        public clsCalculationPair(VisitCalculations parent, clsCalculationProcedureSet provider, clsCalculationProcedureSet reviewer)
        {
            Parent = parent;
            ProviderSet = provider;
            ReviewerSet = reviewer;
            ProviderSet.OnProcedureUpdate += Set_OnProcedureUpdate;
            ReviewerSet.OnProcedureUpdate += Set_OnProcedureUpdate;
            ProviderSet.PropertyChanged += Set_PropertyChanged;
            ReviewerSet.PropertyChanged += Set_PropertyChanged;
            Totals.PropertyChanged += Totals_PropertyChanged;
        }

        /// <summary>
        /// Removes every handler the constructor attached, so the sets no longer call into this
        /// object or keep it reachable through their events.
        /// </summary>
        public void Dispose()
        {
            ProviderSet.OnProcedureUpdate -= Set_OnProcedureUpdate;
            ReviewerSet.OnProcedureUpdate -= Set_OnProcedureUpdate;
            ProviderSet.PropertyChanged -= Set_PropertyChanged;
            ReviewerSet.PropertyChanged -= Set_PropertyChanged;
            Totals.PropertyChanged -= Totals_PropertyChanged;
        }

        /// <summary>
        /// Computed from the two sets at read time; for example, a provider fee of 120 and a
        /// reviewer fee of 95 give 25, and a negative result means the reviewer side is higher.
        /// </summary>
        public decimal EMFeeDiff => ProviderSet.EMFee - ReviewerSet.EMFee;
        public decimal EMRVUDiff => ProviderSet.EMRVU - ReviewerSet.EMRVU;
        public decimal OtherFeeDiff => ProviderSet.OtherFee - ReviewerSet.OtherFee;
        public decimal OtherRVUDiff => ProviderSet.OtherRVU - ReviewerSet.OtherRVU;
        public decimal TotalFeeDiff => ProviderSet.TotalFee - ReviewerSet.TotalFee;
        public decimal TotalRVUDiff => ProviderSet.TotalRVU - ReviewerSet.TotalRVU;

        public int ProcedureAccurate => Totals.ProcedureAccurate;
        public int ProcedureTotal => Totals.ProcedureTotal;
        public double ProcedureAccuratePercent => Totals.ProcedureAccuratePercent;
        public int ModAccurate => Totals.ModAccurate;
        public int ModTotal => Totals.ModTotal;
        public double ModAccuratePercent => Totals.ModAccuratePercent;
        public int DxAccurate => Totals.DxAccurate;
        public int DxTotal => Totals.DxTotal;
        public double DxAccuratePercent => Totals.DxAccuratePercent;

        /// <summary>Recalculates now, unless the visit's calculations are paused.</summary>
        public void TriggerCalculations()
        {
            // While paused nothing is recalculated, and Totals keeps its previous values until a
            // later call runs.
            if (!Parent.CalculationPaused) CalculateAll();
        }

        /// <summary>Compares every ordinal held by either side and stores the counts and percents.</summary>
        public void CalculateAll()
        {
            bool visitWide = Parent.VisitWideDiagnosis;
            var sum = new AccuracyStats();
            // The loop starts at -1 and runs to the larger of the two highest ordinals, so ordinal
            // -1 is included and a procedure present on only one side is still reached.
            int max = Math.Max(ProviderSet.MaxProcedureOrdinal, ReviewerSet.MaxProcedureOrdinal);
            for (int ordinal = -1; ordinal <= max; ordinal++)
            {
                CalculationProcedure provider = ProviderSet.GetProcedure(ordinal);
                CalculationProcedure reviewer = ReviewerSet.GetProcedure(ordinal);
                // An ordinal missing from both sides adds nothing to any count.
                if (provider == null && reviewer == null) continue;
                // When only the reviewer has this ordinal, the reviewer's procedure is compared
                // against null, so it still contributes to the totals.
                AccuracyStats stats = provider != null ? provider.CompareWholeProcedure(reviewer, visitWide) : reviewer.CompareWholeProcedure(null, visitWide);
                sum.ProcedureTotal += stats.ProcedureTotal;
                sum.ProcedureAccurate += stats.ProcedureAccurate;
                sum.ModTotal += stats.ModTotal;
                sum.ModAccurate += stats.ModAccurate;
                // In visit-wide mode the per-procedure diagnosis counts are discarded and replaced
                // by the set-level comparison below.
                if (!visitWide)
                {
                    sum.DxTotal += stats.DxTotal;
                    sum.DxAccurate += stats.DxAccurate;
                }
            }
            if (visitWide)
            {
                var providerDx = ProviderSet.GetDistinctDiagnosisCodes();
                var reviewerDx = ReviewerSet.GetDistinctDiagnosisCodes();
                // For example, provider codes {A, B, C} and reviewer codes {B, C, D, E} give a
                // total of 4 and 2 accurate, which is 50 percent.
                sum.DxTotal = Math.Max(providerDx.Count, reviewerDx.Count);
                sum.DxAccurate = providerDx.Intersect(reviewerDx).Count();
            }
            // Results are written only after the full pass, so Totals never holds a partially
            // summed state.
            Totals.ProcedureTotal = sum.ProcedureTotal;
            Totals.ProcedureAccurate = sum.ProcedureAccurate;
            Totals.ProcedureAccuratePercent = Percent(sum.ProcedureAccurate, sum.ProcedureTotal);
            Totals.ModTotal = sum.ModTotal;
            Totals.ModAccurate = sum.ModAccurate;
            Totals.ModAccuratePercent = Percent(sum.ModAccurate, sum.ModTotal);
            Totals.DxTotal = sum.DxTotal;
            Totals.DxAccurate = sum.DxAccurate;
            Totals.DxAccuratePercent = Percent(sum.DxAccurate, sum.DxTotal);
        }

        /// <summary>0 to 100; 0 when there is nothing to count.</summary>
        private static double Percent(int accurate, int total)
        {
            // Multiplying by 100.0 keeps the division in floating point; 3 of 4 gives 75.0, and a
            // zero total returns 0 instead of dividing by zero.
            return total == 0 ? 0 : 100.0 * accurate / total;
        }

        /// <summary>
        /// The ordinal and flags are ignored, because any change recalculates the whole visit.
        /// </summary>
        private void Set_OnProcedureUpdate(int ordinal, ProcedureChanges changes)
        {
            TriggerCalculations();
        }

        private void Set_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "EMFee":
                case "EMRVU":
                case "OtherFee":
                case "OtherRVU":
                case "TotalFee":
                case "TotalRVU":
                    // For example, "TotalFee" becomes "TotalFeeDiff", the name of the matching
                    // property here; any other property name from the sets is ignored.
                    OnPropertyChanged(e.PropertyName + "Diff");
                    break;
            }
        }

        private void Totals_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are forwarded unchanged, so listeners bound to this class only see a match
            // when Totals uses the same property names as the forwarding properties above.
            OnPropertyChanged(e.PropertyName);
        }
    }
}
