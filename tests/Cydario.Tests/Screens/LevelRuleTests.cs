/*
 * Checks the level rules as plain functions: history levels from chief complaint, HPI, ROS and
 * PFSH counts, exam levels under 1995 and 1997 counting, AMA problem and data levels, and the code
 * calculator's pick. The calculator runs against a small code table built once in the static
 * constructor. There, 99213 and 99214 each have an older row with history and exam levels and a
 * newer row that leaves those null and adds minutes, so the visit date decides which rule applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydario.Decision;
using Cydario.Exam;
using Cydario.History;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Provided.CPTCodes;
using Xunit;

namespace Cydario.Tests.Screens
{
    /// <summary>The level rules of the History, Exam and Decision screens and the code calculator's choice.</summary>
    public class LevelRuleTests
    {
        /// <summary>
        /// The columns are: chief complaint documented, HPI count, ROS count, PFSH count, new
        /// patient, and the expected level from 0 to 4.
        /// </summary>
        [Theory]
        [InlineData(false, 3, 0, 0, false, 0)]  // no chief complaint
        [InlineData(true, 0, 10, 3, true, 0)]   // no HPI
        [InlineData(true, 2, 0, 0, false, 1)]   // brief HPI only: problem focused
        [InlineData(true, 2, 1, 0, false, 2)]   // + pertinent ROS: expanded
        [InlineData(true, 4, 2, 1, false, 3)]   // extended HPI, extended ROS, pertinent PFSH: detailed
        [InlineData(true, 4, 10, 2, false, 4)]  // complete ROS and PFSH (established): comprehensive
        [InlineData(true, 4, 10, 2, true, 3)]   // a new patient's complete PFSH needs all three areas
        [InlineData(true, 3, 10, 3, true, 2)]   // brief HPI caps below detailed
        public void HistoryLevel(bool cc, int hpi, int ros, int pfsh, bool isNew, int level)
        {
            Assert.Equal(level, ctrlHistory.HistoryLevel(cc, hpi, ros, pfsh, isNew));
        }

        [Fact]
        public void ExamLevels1995And1997()
        {
            // Bullet counts 0, 1, 2, 4, 5, 7, 8 map to levels 0, 1, 2, 2, 3, 3, 4, so the level
            // steps up at 1, 2, 5 and 8 bullets.
            Assert.Equal(new[] { 0, 1, 2, 2, 3, 3, 4 }, new[] { 0, 1, 2, 4, 5, 7, 8 }.Select(ctrlExam.Level1995));
            // Level1997 takes bullets per area. Two areas give 1, three areas of 2 give 2, six
            // give 3 and nine give 4, while an area with 10 next to one with 2 already reaches 3.
            Assert.Equal(1, ctrlExam.Level1997(new[] { 2, 3 }));
            Assert.Equal(2, ctrlExam.Level1997(new[] { 2, 2, 2 }));
            Assert.Equal(3, ctrlExam.Level1997(new[] { 2, 2, 2, 2, 2, 2 }));
            Assert.Equal(3, ctrlExam.Level1997(new[] { 10, 2 }));
            Assert.Equal(2, ctrlExam.Level1997(new[] { 12 }));          // 12 bullets in one area only
            Assert.Equal(4, ctrlExam.Level1997(new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2 }));
        }

        [Fact]
        public void AMAProblemAndDataLevels()
        {
            Assert.Equal(1, ctrlAMADecision.ProblemLevelOf(1, 0, 0, 0, 0, 0));
            Assert.Equal(2, ctrlAMADecision.ProblemLevelOf(2, 0, 0, 0, 0, 0));
            Assert.Equal(2, ctrlAMADecision.ProblemLevelOf(0, 1, 0, 0, 0, 0));
            Assert.Equal(3, ctrlAMADecision.ProblemLevelOf(0, 2, 0, 0, 0, 0));
            Assert.Equal(3, ctrlAMADecision.ProblemLevelOf(0, 0, 0, 1, 0, 0));
            Assert.Equal(4, ctrlAMADecision.ProblemLevelOf(0, 0, 0, 0, 0, 1));

            Assert.Equal(1, ctrlAMADecision.DataLevelOf(1, 0, 0, false, false, false));
            Assert.Equal(2, ctrlAMADecision.DataLevelOf(1, 1, 0, false, false, false));
            Assert.Equal(2, ctrlAMADecision.DataLevelOf(0, 0, 0, true, false, false));
            Assert.Equal(3, ctrlAMADecision.DataLevelOf(1, 1, 0, true, false, false));
            Assert.Equal(3, ctrlAMADecision.DataLevelOf(0, 0, 0, false, true, false));
            Assert.Equal(4, ctrlAMADecision.DataLevelOf(3, 0, 0, false, false, true));
            Assert.Equal(4, ctrlAMADecision.DataLevelOf(0, 0, 0, false, true, true));
        }

        static readonly DateTime Before2021 = new DateTime(2019, 5, 1), After2021 = new DateTime(2022, 5, 1);
        static readonly List<clsCPTCodeData> Codes = new List<clsCPTCodeData>();
        static readonly List<clsCPTCodeLevelsData> Levels = new List<clsCPTCodeLevelsData>();

        static LevelRuleTests()
        {
            // Adds a code row and a matching levels row with the same code, service and date
            // range; New and Established are always opposite here.
            void Add(string code, int service, bool isNew, int? h, int? e, int d, int minutes, DateTime begin, DateTime end)
            {
                Codes.Add(new clsCPTCodeData { Code = code, ServiceTypeID = service, New = isNew, Established = !isNew, BeginDate = begin, EndDate = end });
                Levels.Add(new clsCPTCodeLevelsData { Code = code, ServiceTypeID = service, HistoryLevel = h, ExamLevel = e, DecisionLevel = d, Minutes = minutes, BeginDate = begin, EndDate = end });
            }
            DateTime from = new DateTime(2000, 1, 1), to = new DateTime(2020, 12, 31), from21 = new DateTime(2021, 1, 1), ever = DateTime.MaxValue;
            Add("99203", 10001, true, 3, 3, 2, 30, from, to);
            Add("99204", 10001, true, 4, 4, 3, 45, from, to);
            Add("99212", 10002, false, 1, 1, 1, 10, from, to);
            Add("99213", 10002, false, 2, 2, 2, 15, from, to);
            Add("99214", 10002, false, 3, 3, 3, 25, from, to);
            // The newer established rows carry no history or exam level, only a decision level and
            // minutes.
            Add("99213", 10002, false, null, null, 2, 20, from21, ever);
            Add("99214", 10002, false, null, null, 3, 30, from21, ever);
            // G0402 gets a code row but no levels row, and its Established flag stays false.
            Codes.Add(new clsCPTCodeData { Code = "G0402", ServiceTypeID = 3010, New = true, BeginDate = from, EndDate = ever });
        }

        /// <summary>
        /// Minutes, time preference and the MDM requirement default to off, so most calls test the
        /// levels alone.
        /// </summary>
        static string Pick(int service, DateTime date, bool isNew, int h, int e, int d, int minutes = 0, bool byTime = false, bool requireMDM = false) =>
            clsCodeCalculator.PickCode(Codes, Levels, service, date, isNew, h, e, d, minutes, byTime, requireMDM);

        [Fact]
        public void CodeCalculatorRules()
        {
            // Established before 2021: two of three.
            Assert.Equal("99214", Pick(10002, Before2021, false, 3, 3, 1));
            // Levels 3, 3, 1 meet 99214's history and exam but not its decision. With requireMDM
            // the decision must be met as well, and only 99212 asks for decision 1.
            Assert.Equal("99212", Pick(10002, Before2021, false, 3, 3, 1, requireMDM: true));
            // New patient: all three.
            Assert.Equal("99203", Pick(10001, Before2021, true, 4, 4, 2));
            // History 4, exam 2, decision 4: 99203 needs exam 3, so no new-patient code meets all
            // three and the result is empty.
            Assert.Equal("", Pick(10001, Before2021, true, 4, 2, 4));
            // 2021 office codes: the decision alone, or time where the visit prefers it.
            Assert.Equal("99213", Pick(10002, After2021, false, 0, 0, 2));
            // Decision 1 meets no newer row, but 35 minutes reach 99214's 30 when the visit goes
            // by time.
            Assert.Equal("99214", Pick(10002, After2021, false, 0, 0, 1, 35, byTime: true));
            // 15 minutes fall short of 99213's 20, and decision 1 falls short of its 2, so nothing
            // is picked.
            Assert.Equal("", Pick(10002, After2021, false, 0, 0, 1, 15, byTime: true));
            // A service whose only code asks for no levels.
            Assert.Equal("G0402", Pick(3010, After2021, true, 0, 0, 0));
        }
    }
}
