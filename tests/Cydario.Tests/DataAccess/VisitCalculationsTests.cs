/*
 * Exercises VisitCalculations, which compares the provider's procedures and diagnoses with the
 * reviewer's on matching ordinals and totals their fees and RVUs. The constructors take either
 * loose lists, also filling two XML documents with one row per entry, or a visit master.
 * SetProcedure, SetDiagnoses and RemoveProcedure then rescore and raise PropertyChanged. In P and
 * D, provider true marks the provider's side and false the reviewer's, and ordinal -1 is the E/M
 * line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Calculations;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Xunit;

namespace Cydario.Tests.DataAccess
{
    public class VisitCalculationsTests
    {
        /// <summary>
        /// GetModifiers parses the same text that goes into modifier, so the raw text and
        /// lstModifiers agree. Fee and RVU are given as decimals for readable literals and stored
        /// as doubles.
        /// </summary>
        static clsVisitProceduresData P(bool provider, int ordinal, string code, string mods, decimal fee, decimal rvu, int units) =>
            new clsVisitProceduresData { Provider = provider, Ordinal = ordinal, Code = code, modifier = mods, lstModifiers = clsVisitProceduresData.GetModifiers(mods), dblFee = (double)fee, dblRVU = (double)rvu, Units = units };
        static clsVisitDiagnosisData D(bool provider, int ordinal, string code) => new clsVisitDiagnosisData { Provider = provider, Ordinal = ordinal, DiagnosisCode = code };

        [Fact]
        public void ProviderAgainstReviewerGivesAccuracyAndFeeRVUTotals()
        {
            // Provider modifiers 25 and 59 against reviewer 25 give 1 of 2. Provider diagnoses A
            // and B on ordinal 1 against reviewer B give 1 of 2, or 50 percent.
            var procs = new List<iBaseVisitProcedure> { P(true, -1, "99214", "", 100, 2.5m, 1), P(true, 1, "12345", "25,59", 20, 0.5m, 3),
                P(false, -1, "99213", "", 80, 2, 1), P(false, 1, "12345", "25", 20, 0.5m, 2) };
            var dxs = new List<iBaseVisitDiagnosis> { D(true, 1, "A"), D(true, 1, "B"), D(false, 1, "B") };
            // The two out documents get one row per procedure and per diagnosis: four and three
            // here.
            using (var vc = new VisitCalculations(procs, dxs, out XDocument procDoc, out XDocument dxDoc))
            {
                // The E/M line (-1) is not scored as a procedure; 12345 x3 against x2 is 2 of 3.
                Assert.Equal((2, 3, 1, 2, 1, 2), (vc.ProcedureAccurate, vc.ProcedureTotal, vc.ModAccurate, vc.ModTotal, vc.DxAccurate, vc.DxTotal));
                Assert.Equal(50d, vc.DxAccuratePercent, 6);
                // Fees are per unit times units: provider 100 + 20×3 = 160 and reviewer 80 + 20×2
                // = 120. The E/M lines differ by 100 − 80 = 20, and the rest by 60 − 40 = 20.
                Assert.Equal((160m, 120m, 40m, 20m, 20m), (vc.ProviderTotalFee, vc.UserTotalFee, vc.TotalFeeDiff, vc.EMFeeDiff, vc.OtherFeeDiff));
                // RVUs work the same way: 2.5 + 0.5×3 = 4.0 against 2 + 0.5×2 = 3.0.
                Assert.Equal(1.0m, vc.TotalRVUDiff);
                // With false, the totals shown match the E/M lines alone: fees 100 and 80, RVUs
                // 2.5 and 2.
                var fs = vc.GetFSTotals(false);
                Assert.Equal((100m, 80m, 2.5m, 2m), (fs.ProviderFee, fs.UserFee, fs.ProviderRVU, fs.UserRVU));
                Assert.Equal(4, procDoc.Root.Elements("row").Count());
                Assert.Equal(3, dxDoc.Root.Elements("row").Count());
            }
        }

        [Fact]
        public void VisitWideDiagnosesCompareTheDistinctCodesOfTheVisit()
        {
            var procs = new List<iBaseVisitProcedure> { P(true, 1, "12345", "", 0, 0, 1), P(false, 1, "12345", "", 0, 0, 1), P(false, 2, "23456", "", 0, 0, 1) };
            var dxs = new List<iBaseVisitDiagnosis> { D(true, 1, "A"), D(true, 1, "B"), D(false, 2, "B"), D(false, 1, "A"), D(false, 1, "C") };
            // The extra true scores diagnoses across the whole visit, ignoring ordinals. The
            // provider's distinct A and B against the reviewer's A, B and C give 2 matches out of
            // 3.
            using (var vc = new VisitCalculations(procs, dxs, out _, out _, true))
                Assert.Equal((2, 3), (vc.DxAccurate, vc.DxTotal));
        }

        [Fact]
        public void ChangingAProcedureRecalculatesAndNotifies()
        {
            // The same code with units 3 against 2 scores 2 of 3, and the fee gap is 20×1 = 20.
            var visit = new clsVisitMasterData { Procedures = { P(true, 1, "12345", "", 20, 1, 3), P(false, 1, "12345", "", 20, 1, 2) } };
            using (var vc = new VisitCalculations(visit))
            {
                Assert.Equal((2, 3, 20m), (vc.ProcedureAccurate, vc.ProcedureTotal, vc.TotalFeeDiff));
                var changed = new List<string>();
                vc.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                // Replacing the reviewer row on ordinal 1 with 3 units brings agreement: 3 of 3,
                // no fee gap, and a reviewer total of 20×3 = 60.
                vc.SetProcedure(P(false, 1, "12345", "", 20, 1, 3));
                Assert.Equal((3, 3, 0m, 60m), (vc.ProcedureAccurate, vc.ProcedureTotal, vc.TotalFeeDiff, vc.UserTotalFee));
                Assert.Contains("ProcedureAccurate", changed);
                Assert.Contains("TotalFeeDiff", changed);
            }
        }

        [Fact]
        public void AProcedureOnANewOrdinalCountsItsFeeAndDiagnosesAndTheEMLineIsNotScoredAlone()
        {
            var visit = new clsVisitMasterData { Procedures = { P(true, -1, "99214", "", 100, 2, 1), P(true, 1, "12345", "", 20, 1, 1) } };
            visit.Procedures[1].Diagnoses.Add(D(true, 1, "A"));
            // The E/M line is not scored alone, so only the provider's ordinal 1 counts, at 0 of 1
            // while the reviewer has no row there.
            using (var vc = new VisitCalculations(visit, true))
            {
                Assert.Equal((0, 1), (vc.ProcedureAccurate, vc.ProcedureTotal));
                var reviewer = P(false, 1, "12345", "", 20, 1, 1);
                reviewer.Diagnoses.Add(D(false, 1, "B"));
                // A reviewer procedure on a new ordinal adds its fee and its diagnosis B, which
                // misses the provider's A: 0 of 1.
                vc.SetProcedure(reviewer);
                Assert.Equal((20m, 1, 1, 0, 1), (vc.UserTotalFee, vc.ProcedureAccurate, vc.ProcedureTotal, vc.DxAccurate, vc.DxTotal));
                reviewer.Diagnoses[0] = D(false, 1, "A");
                // The diagnosis list was changed in place, so SetDiagnoses is what makes the match
                // count again.
                vc.SetDiagnoses(reviewer);
                Assert.Equal((1, 1), (vc.DxAccurate, vc.DxTotal));
                // Removing the reviewer row takes its fee back out of the total.
                vc.RemoveProcedure(reviewer);
                Assert.Equal(0m, vc.UserTotalFee);
            }
        }
    }
}
